/*
 * Reads and writes AnswerRangeTypeDescription rows, the labels for single values of a range,
 * linked to the range by IdRangeType. Both loads go through one Read helper that takes the SQL and
 * an optional parameter. Save picks Insert or Update by whether the item has an Id. Each call
 * opens and disposes its own connection built from the shared connection string.
 */
using System;
using System.Collections.Generic;

using Mono.Data.Sqlite;

using Ixvirio.Model;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
    /// <summary>
    /// Persists the labels of the values of an answer range (AnswerRangeTypeDescription rows).
    /// </summary>
    public class ContextAnswerRangeTypeDescription : IContextAnswerRangeTypeDescription
    {
        #region Fields and Constructors
        /// <summary>
        /// Supplies only the connection string; no connection stays open between calls.
        /// </summary>
        private ISqliteConnection Connection;
        private IWatcher Watcher;

        /// <summary>
        /// connection is checked for null. The watcher is dereferenced on the last line, so it must
        /// not be null either.
        /// </summary>
        internal ContextAnswerRangeTypeDescription(ISqliteConnection connection, IWatcher watcher)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.Connection = connection;
            this.Watcher = watcher;
            this.Watcher.SetStructure(this);
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// Returns every label of every range in the order SQLite yields them, since the query has
        /// no ORDER BY.
        /// </summary>
        public IEnumerable<AnswerRangeTypeDescription> Load()
        {
            return Read("SELECT Id, IdRangeType, RangeValue, Bezeichnung FROM AnswerRangeTypeDescription", null);
        }

        /// <summary>
        /// Returns the labels of one range, ordered by their value.
        /// </summary>
        public IEnumerable<AnswerRangeTypeDescription> Load(int rangeTypeId)
        {
            // A range with no labels gives an empty list. Example: labels stored with RangeValue
            // 3, 1, 2 come back as 1, 2, 3.
            return Read("SELECT Id, IdRangeType, RangeValue, Bezeichnung FROM AnswerRangeTypeDescription WHERE IdRangeType = @IdRangeType ORDER BY RangeValue",
                        new SqliteParameter("@IdRangeType", rangeTypeId));
        }

        /// <summary>
        /// Null Id means insert, and the generated id is written back to the same item. Otherwise
        /// the row with that Id is updated.
        /// </summary>
        public AnswerRangeTypeDescription Save(AnswerRangeTypeDescription item)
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

        #endregion

        #region Internal Methods

        /// <summary>
        /// Shared by both loads. parameter is null for the unfiltered query and is added to the
        /// command only when given. A NULL in Id, IdRangeType or RangeValue makes Convert.ToInt32
        /// throw InvalidCastException. The whole result is copied into a list before the connection
        /// closes.
        /// </summary>
        private List<AnswerRangeTypeDescription> Read(string select, SqliteParameter parameter)
        {
            List<AnswerRangeTypeDescription> items = new List<AnswerRangeTypeDescription>();
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    if (parameter != null)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            var item = new AnswerRangeTypeDescription()
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                IdRangeType = Convert.ToInt32(r["IdRangeType"]),
                                RangeValue = Convert.ToInt32(r["RangeValue"]),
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

        private AnswerRangeTypeDescription Insert(AnswerRangeTypeDescription item)
        {
            // The INSERT and SELECT last_insert_rowid() must share this connection, because that
            // function returns the last row id inserted on the same connection. ExecuteScalar
            // hands back that id.
            var insert = "INSERT INTO AnswerRangeTypeDescription (IdRangeType, RangeValue, Bezeichnung) VALUES (@IdRangeType, @RangeValue, @Bezeichnung); SELECT last_insert_rowid();";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(insert, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdRangeType", item.IdRangeType));
                    cmd.Parameters.Add(new SqliteParameter("@RangeValue", item.RangeValue));
                    cmd.Parameters.Add(new SqliteParameter("@Bezeichnung", item.Bezeichnung));
                    // Convert.ToInt32 throws OverflowException if the row id is above
                    // int.MaxValue.
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Rewrites every column except Id, so changing IdRangeType moves a label to another range.
        /// An Id with no row changes nothing and raises no error.
        /// </summary>
        private AnswerRangeTypeDescription Update(AnswerRangeTypeDescription item)
        {
            var update = "UPDATE AnswerRangeTypeDescription SET IdRangeType = @IdRangeType, RangeValue = @RangeValue, Bezeichnung = @Bezeichnung WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(update, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@IdRangeType", item.IdRangeType));
                    cmd.Parameters.Add(new SqliteParameter("@RangeValue", item.RangeValue));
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
