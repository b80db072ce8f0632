/*
 * Persists Instruction records in an SQLite table named Instruction and creates the table on
 * construction if it is absent. The Values and Additional dictionaries are stored as text through
 * Instruction's conversion methods and parsed back on Load, so loaded values come back as strings.
 * Each call opens its own connection. Save inserts items without an Id and updates those that have
 * one.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Linq;

using Ixvirio.Persistence.Sqlite;

namespace Ixvirio.DbWatcher
{
    public class ContextInstruction
    {
        /// <summary>
        /// Only its ConnectionString is used.
        /// </summary>
        private ISqliteConnection Connection;

        internal ContextInstruction(ISqliteConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            Connection = connection;

            // The 'create table if not exists' statement makes repeated construction harmless.
            CreateTable();
        }

        private void CreateTable()
        {
            var command = new StringBuilder();

            command.Append("create table if not exists 'Instruction' ( ");
            command.Append("'Id' integer primary key autoincrement not null , ");
            command.Append("'Type' integer , ");
            command.Append("'Tabelle' varchar(100) , ");
            command.Append("'CommitValues' text , ");
            command.Append("'Additional' text , ");
            // Version is a double here, unlike the integer Version of the Change table, so an
            // instruction can carry a version such as 2.5 between whole numbers.
            command.Append("'Version' double, ");
            command.Append("'Done' bool ");
            command.Append(")");

            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand
                    (command.ToString(), connection))
                {
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        public IEnumerable<Instruction> Load()
        {
            var liste = new List<Instruction>();

            var sql = "SELECT * FROM Instruction";

            // Every row is read into a list before the connection closes.
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = new Instruction();

                            item.Id = Convert.ToInt32(reader["Id"]);
                            item.Done = Convert.ToBoolean(reader["Done"]);
                            item.Table = Convert.ToString(reader["Tabelle"]);
                            item.Version = Convert.ToDouble(reader["Version"]);
                            item.Type = (InstructionType)Convert.ToInt32(reader["Type"]);
                            // CommitValues holds the 'key:value;' text from ConvertValues; parsing
                            // returns string values, or null for empty ones, so the original value
                            // types are not kept.
                            item.Values = Instruction.ConvertValues(Convert.ToString(reader["CommitValues"]));
                            // ConvertAdditional keeps values as strings and does not turn empty
                            // ones into null, unlike ConvertValues.
                            item.Additional = Instruction.ConvertAdditional(Convert.ToString(reader["Additional"]));
      
                            liste.Add(item);
                        }
                    }
                }
                connection.Close();
            }

            return liste;
        }

        public Instruction Load(int Id)
        {
            // Loads all rows and filters in memory; First throws InvalidOperationException if the
            // Id is absent.
            return Load().Where(x => x.Id == Id).First();
        }

        public Instruction Save(Instruction item)
        {
            if (item == null)
            {
                throw new ArgumentException("invalid type");
            }

            // Insert assigns the generated Id to the item, so a second Save of the same object
            // becomes an Update.
            if (item.Id != null)
            {
                item = Update(item);
            }
            else
            {
                item = Insert(item);
            }

            return item;
        }

        /// <summary>
        /// Speichert die Instruction in die Datenbank
        /// </summary>
        private Instruction Insert(Instruction item)
        {
            // last_insert_rowid() in the same command returns the new row's Id through
            // ExecuteScalar.
            var sql = "INSERT INTO Instruction (Type, Tabelle, CommitValues, Version, Additional, Done) VALUES (@Type, @Tabelle, @CommitValues, @Version, @Additional, @Done); SELECT last_insert_rowid();";
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Type", item.Type));
                    cmd.Parameters.Add(new SqliteParameter("@Done", item.Done));
                    cmd.Parameters.Add(new SqliteParameter("@Tabelle", item.Table));
                    cmd.Parameters.Add(new SqliteParameter("@CommitValues", Instruction.ConvertValues(item.Values)));
                    // Additional is written with the Keywords overload of ConvertValues, which
                    // stores each key as its integer value so ConvertAdditional can parse it back.
                    cmd.Parameters.Add(new SqliteParameter("@Additional", Instruction.ConvertValues(item.Additional)));
                    cmd.Parameters.Add(new SqliteParameter("@Version", item.Version));

                    var index = cmd.ExecuteScalar();
                    item.Id = Convert.ToInt32(index);
                }
                connection.Close();
            }

            return item;
        }

        /// <summary>
        /// Aktualisiert die Instruction in die Datenbank
        /// </summary>
        private Instruction Update(Instruction item)
        {
            // Rewrites every listed column of the row with this Id; InstructionHandler.SetDone
            // relies on this to persist Done = true.
            var sql = "UPDATE Instruction SET Type = @Type, Tabelle = @Tabelle, CommitValues = @CommitValues, Additional = @Additional, Version = @Version, Done = @Done WHERE Id = @Id;";
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Type", item.Type));
                    cmd.Parameters.Add(new SqliteParameter("@Done", item.Done));
                    cmd.Parameters.Add(new SqliteParameter("@Tabelle", item.Table));
                    cmd.Parameters.Add(new SqliteParameter("@CommitValues", Instruction.ConvertValues(item.Values)));
                    cmd.Parameters.Add(new SqliteParameter("@Additional", Instruction.ConvertValues(item.Additional)));
                    cmd.Parameters.Add(new SqliteParameter("@Version", item.Version));
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));

                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }

            return item;
        }
    }
}
