/*
 * Stores Change records in an SQLite table named Change and reads them back. Creating the object
 * makes sure the table exists. It also adds a Version column when an older table lacks it, so
 * loading and saving can assume that column is there. Every operation opens its own short-lived
 * connection from the wrapped connection string instead of sharing one. Save picks Insert or
 * Update by whether the item already has an Id, and Insert writes the generated Id back onto the
 * item.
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
	public class ContextChange
    {
        /// <summary>
        /// Used only for its ConnectionString; each method builds a fresh SqliteConnection from it.
        /// </summary>
        private ISqliteConnection Connection;

        internal ContextChange(ISqliteConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            Connection = connection;

            // Runs in the constructor so that the table and its Version column exist before any
            // Load or Save call.
            InitChangeTable();
        }

        private void InitChangeTable() 
        {
			// ExistsTable probes with a query and treats any exception as a missing table.
			if (!ExistsTable())
			{
                CreateTable();
			}

		    // Added in Version 1.2
		    PatchVersionBug();
        }

        /// <summary>
        /// Baut die Tabelle auf
        /// $ Id PRIMARY KEY, Description VARCHAR(200), ChangeTyp INTEGER, Tabelle VARCHAR(100), Column VARCHAR(100), ColumnTyp VARCHAR(100), Done bool )
        /// </summary>
        private void CreateTable() 
        {
            var command = new StringBuilder();

            // The created table has no Version column; PatchVersionBug adds it right after,
            // because InitChangeTable calls it unconditionally.
            command.Append("create table if not exists 'Change' ( ");
            command.Append("'Id' integer primary key autoincrement not null , ");
            command.Append("'Description' varchar(200) , ");
            command.Append("'ChangeTyp' integer , ");
            command.Append("'Tabelle' varchar(100) , ");
            command.Append("'Column' varchar(100), ");
            command.Append("'ColumnTyp' varchar(100) , ");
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

        /// <summary>
        /// Fügt noch das Version Feld hinzu
        /// </summary>
        private void PatchVersionBug()
        {
            // Test ob version schon existiert

            var sql = "SELECT version FROM Change;";

            // Selecting the column fails when it does not exist, and only that failure leads to
            // the ALTER TABLE below; on success nothing changes.
            try
            {
                ExecNonQuery(sql);
            }
            catch
            {
                // neues spalte hinzufügen
                try
                {
                    // Patch
                    sql = "ALTER TABLE Change ADD COLUMN Version integer;";
                    // Adds the column, then sets Version to 1 on the row with Id 1; other existing
                    // rows keep a NULL Version, which Load reads as 0. Errors inside this patch
                    // are swallowed.
                    ExecNonQuery(sql);
                    sql = "UPDATE Change SET Version = 1 WHERE Id = 1;";
                    ExecNonQuery(sql);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Прверяет наличие таблицы Change
        /// </summary>
        private bool ExistsTable()
        {
            // Any exception from the query makes this return false, not just a missing table;
            // CreateTable uses 'if not exists', so a false result on an existing table leaves it
            // untouched.
            try
            {
                var sql = "SELECT * FROM Change;";
                ExecNonQuery(sql);
                return true;
            }
            catch 
            { 
            }
			return false;
        }

        /// <summary>
        /// Reads all rows into a list before returning, so the connection is already closed when
        /// the caller iterates.
        /// </summary>
        public IEnumerable<Change> Load()
        {
            var liste = new List<Change>();

            var sql = "SELECT * FROM Change";

            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = new Change();

                            // The stored column names differ from the properties: Table is read
                            // from Tabelle and Typ from ChangeTyp.
                            item.Id = Convert.ToInt32(reader["Id"]);
                            item.Description = Convert.ToString(reader["Description"]);
                            item.Typ = (ChangeTyp)Convert.ToInt32(reader["ChangeTyp"]);
                            item.Table = Convert.ToString(reader["Tabelle"]);
                            item.Column = Convert.ToString(reader["Column"]);
                            item.ColumnTyp = Convert.ToString(reader["ColumnTyp"]);

                            // Version Changes
                            var version = reader["Version"];
                            // Version and Done can be NULL in stored rows; then the item keeps the
                            // defaults 0 and false.
                            if (version != null && version != System.DBNull.Value)
                            {
                                item.Version = Convert.ToInt32(reader["Version"]);
                            }

							// Done
							var done = reader["Done"];
							if (done != null && done != System.DBNull.Value)
							{
								item.Done = Convert.ToBoolean(done);
							}

                            liste.Add(item);
                        }
                    }
                }
                connection.Close();
            }

            return liste;
        }

        /// <summary>
        /// Loads every row and filters in memory; First throws InvalidOperationException when no
        /// row has this Id.
        /// </summary>
        public Change Load(int Id)
        {
            return Load().Where(x =>  x.Id == Id).First();
        }

        public Change Save(Change item)
        {
            if (item == null)
            {
                throw new ArgumentException("invalid type");
            }

            // A null Id means the item was never stored; after Insert it carries the new row id,
            // so saving it again updates that row.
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
        /// Speichert die Change in die Datenbank
        /// </summary>
        private Change Insert(Change item) {

            // The insert and last_insert_rowid() run as one command on the same connection, so
            // ExecuteScalar returns the Id just generated, which is then stored on the item.
            var sql = "INSERT INTO Change (Description, ChangeTyp, Tabelle, Column, ColumnTyp, Version) VALUES (@Description, @ChangeTyp, @Tabelle, @Column, @ColumnTyp, @Version); SELECT last_insert_rowid();";
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Description", item.Description));
                    cmd.Parameters.Add(new SqliteParameter("@ChangeTyp", (int)item.Typ));
                    cmd.Parameters.Add(new SqliteParameter("@Tabelle", item.Table));
                    cmd.Parameters.Add(new SqliteParameter("@Column", item.Column));
                    cmd.Parameters.Add(new SqliteParameter("@ColumnTyp", item.ColumnTyp));
                    cmd.Parameters.Add(new SqliteParameter("@Version", item.Version));
                    cmd.Parameters.Add(new SqliteParameter("@Done", item.Done));

                    var index = cmd.ExecuteScalar();
                    item.Id = Convert.ToInt32(index);
                }
                connection.Close();
            }

            return item;
        }

        /// <summary>
        /// Aktualisiert die Change in die Datenbank
        /// </summary>
        private Change Update(Change item)
        {
            // Overwrites all listed columns of the row matching item.Id; if no row has that Id,
            // nothing changes and no error is raised.
            var sql = "UPDATE Change SET Description = @Description, ChangeTyp = @ChangeTyp, Tabelle = @Tabelle, Column = @Column, ColumnTyp = @ColumnTyp, Version = @Version, Done = @Done WHERE Id = @Id;";
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Description", item.Description));
                    cmd.Parameters.Add(new SqliteParameter("@ChangeTyp", (int)item.Typ));
                    cmd.Parameters.Add(new SqliteParameter("@Tabelle", item.Table));
                    cmd.Parameters.Add(new SqliteParameter("@Column", item.Column));
                    cmd.Parameters.Add(new SqliteParameter("@ColumnTyp", item.ColumnTyp));
                    cmd.Parameters.Add(new SqliteParameter("@Version", item.Version));
                    cmd.Parameters.Add(new SqliteParameter("@Done", item.Done));
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));

                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }

            return item;
        }

        /// <summary>
        /// Abfrage, die kein Resultat erwartet.
        /// </summary>
        private void ExecNonQuery(string sql)
        {
            // Opens a separate connection per call; ExistsTable and PatchVersionBug rely on
            // exceptions propagating from here to detect a missing table or column.
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
        }
    }
}
