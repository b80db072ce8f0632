/*
 * Reads and writes AnswerRangeType rows in SQLite. Each call opens its own connection from the
 * shared connection string and disposes it before returning. Both loads build ProxyAnswerRangeType
 * objects and hand each one the description context. The save path writes only the range's own
 * columns, through Insert or Update. Save picks between those two by whether the item already has
 * an Id, and Insert reports the new row id back on the same object.
 */
using System;
using System.Collections.Generic;

using Mono.Data.Sqlite;

using Ixvirio.Model;
using Ixvirio.Persistence.Sqlite.Proxy;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
    /// <summary>
    /// Persists AnswerRangeType rows. Loaded ranges are proxies that read their value labels from
    /// the description context on first use.
    /// </summary>
    public class ContextAnswerRangeType : IContextAnswerRangeType
    {
        #region Fields and Constructors
        /// <summary>
        /// Only its ConnectionString is used here. Every method opens a fresh SqliteConnection with
        /// it instead of keeping one connection open.
        /// </summary>
        private ISqliteConnection Connection;
        private IContextAnswerRangeTypeDescription DescriptionContext;
        private IWatcher Watcher;

        /// <summary>
        /// Only connection is checked for null. The watcher is dereferenced on the last line, so it
        /// must not be null either. descriptionContext is stored as given and passed to every
        /// loaded proxy.
        /// </summary>
        internal ContextAnswerRangeType(ISqliteConnection connection, IContextAnswerRangeTypeDescription descriptionContext, IWatcher watcher)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.Connection = connection;
            this.DescriptionContext = descriptionContext;
            this.Watcher = watcher;
            this.Watcher.SetStructure(this);
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// Returns every row as a proxy, and an empty table yields an empty list. The list is
        /// filled completely before the connection closes, so callers can enumerate it after the
        /// database is released.
        /// </summary>
        public IEnumerable<AnswerRangeType> Load()
        {
            List<AnswerRangeType> items = new List<AnswerRangeType>();
            var select = "SELECT Id, Min, Max, Bezeichnung FROM AnswerRangeType";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // Convert.ToInt32 throws InvalidCastException on a NULL Id, Min or
                            // Max, so those columns must hold values.
                            var item = new ProxyAnswerRangeType(DescriptionContext)
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                Min = Convert.ToInt32(r["Min"]),
                                Max = Convert.ToInt32(r["Max"]),
                                Bezeichnung = Convert.ToString(r["Bezeichnung"])
                            };
                            items.Add(item);
                        }
                        r.Close();
                    }
                }
                connection.Close();
            }
            return items;
        }

        /// <summary>
        /// Returns null when no row has that Id.
        /// </summary>
        public AnswerRangeType Load(int Id)
        {
            AnswerRangeType item = null;
            var select = "SELECT Id, Min, Max, Bezeichnung FROM AnswerRangeType WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", Id));
                    using (var r = cmd.ExecuteReader())
                    {
                        if (r.Read())
                        {
                            item = new ProxyAnswerRangeType(DescriptionContext)
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                Min = Convert.ToInt32(r["Min"]),
                                Max = Convert.ToInt32(r["Max"]),
                                Bezeichnung = Convert.ToString(r["Bezeichnung"])
                            };
                        }
                        r.Close();
                    }
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Null Id means insert, and the generated id is written back to the same item. Otherwise
        /// the row with that Id is updated. The descriptions are saved through their own context.
        /// </summary>
        public AnswerRangeType Save(AnswerRangeType item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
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
        /// Removes every AnswerRangeType row in one statement. The SQL names no other table, so the
        /// description rows of those ranges are not deleted by it. The using block closes the
        /// connection.
        /// </summary>
        public void DeleteAll()
        {
            string delete = "DELETE FROM AnswerRangeType";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(delete, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Internal Save Methods

        private AnswerRangeType Insert(AnswerRangeType item)
        {
            // Both statements run on one command and one connection, because last_insert_rowid()
            // reports the last insert made on that connection. ExecuteScalar returns the first
            // value of the first result, which is the row id from the SELECT.
            var insert = "INSERT INTO AnswerRangeType (Min, Max, Bezeichnung) VALUES (@Min, @Max, @Bezeichnung); SELECT last_insert_rowid();";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(insert, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Min", item.Min));
                    cmd.Parameters.Add(new SqliteParameter("@Max", item.Max));
                    cmd.Parameters.Add(new SqliteParameter("@Bezeichnung", item.Bezeichnung));
                    // The row id is a 64-bit SQLite integer, so Convert.ToInt32 throws
                    // OverflowException if it is above int.MaxValue (2,147,483,647).
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Overwrites Min, Max and Bezeichnung of the row with item.Id. If no such row exists, the
        /// UPDATE changes zero rows, raises no error, and the item comes back unchanged.
        /// </summary>
        private AnswerRangeType Update(AnswerRangeType item)
        {
            var update = "UPDATE AnswerRangeType SET Min = @Min, Max = @Max, Bezeichnung = @Bezeichnung WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(update, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Min", item.Min));
                    cmd.Parameters.Add(new SqliteParameter("@Max", item.Max));
                    cmd.Parameters.Add(new SqliteParameter("@Bezeichnung", item.Bezeichnung));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            return item;
        }

        #endregion
    }
}
