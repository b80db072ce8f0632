/*
 * Persists answer types in the SQLite AnswerType table, where a type of kind Range also references
 * a range type by id. The two New overloads split creation by kind: the one-argument form refuses
 * Range, and the two-argument form accepts only Range. Save enforces that a Range type carries a
 * range type, then picks Insert or Update by whether Id is set. The loaders return ProxyAnswerType
 * objects holding just RangeTypeId together with the range-type context. Each method opens and
 * closes its own connection from the shared connection string.
 */
using System;
using System.Collections.Generic;

using Mono.Data.Sqlite;

using Ixvirio.Model;
using Ixvirio.Persistence.Sqlite.Proxy;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
    public class ContextAnswerType : IContextAnswerType
    {
        #region Fields and Constructors
        private ISqliteConnection Connection;
        private IContextAnswerRangeType AnswerTypeRangeContext;
        private IWatcher Watcher;

        /// <summary>
        /// As in the other contexts, only connection is argument-checked. The watcher must also be
        /// non-null because SetStructure is called on it immediately.
        /// </summary>
        internal ContextAnswerType(ISqliteConnection connection, IContextAnswerRangeType answerTypeRangeContext, IWatcher watcher)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.Watcher = watcher;
            this.Connection = connection;
            this.AnswerTypeRangeContext = answerTypeRangeContext;
            this.Watcher.SetStructure(this);
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// Throws ArgumentException for Range, so a Range type can only be created through the
        /// overload that takes its range type.
        /// </summary>
        public AnswerType New(AnswerType.Types type)
        {
            if (type == AnswerType.Types.Range)
            {
                throw new ArgumentException("Call New(Type, Range);");
            }
            return new AnswerType()
            {
                Type = type
            };
        }

        /// <summary>
        /// Only Range is accepted. The rangeType argument itself is not checked, so a null passes
        /// here but is later rejected by Save.
        /// </summary>
        public AnswerType New(AnswerType.Types type, AnswerRangeType rangeType)
        {
            if (type != AnswerType.Types.Range)
            {
                throw new ArgumentException("Call New(Type);");
            }
            return new AnswerType()
            {
                Type = type,
                RangeType = rangeType
            };
        }

        public IEnumerable<AnswerType> Load()
        {
            List<AnswerType> items = new List<AnswerType>();
            var select = "SELECT Id, Type, Bezeichnung, RangeType FROM AnswerType";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // The two branches differ only in RangeTypeId: it is set when the
                            // column is non-NULL and otherwise left at its default. The Type
                            // column is cast to the enum without validation, so any stored integer
                            // is accepted. A NULL Bezeichnung becomes an empty string.
                            if(r["RangeType"] != System.DBNull.Value)
                            {
                                var answer = new ProxyAnswerType(AnswerTypeRangeContext)
                                {
                                    Id = Convert.ToInt32(r["Id"]),
                                    Type = (AnswerType.Types)Convert.ToInt32(r["Type"]),
                                    Bezeichnung = Convert.ToString(r["Bezeichnung"]),
                                    RangeTypeId = Convert.ToInt32(r["RangeType"])
                                };
                                items.Add(answer);
                            }
                            else
                            {
                                var answer = new ProxyAnswerType(AnswerTypeRangeContext)
                                {
                                    Id = Convert.ToInt32(r["Id"]),
                                    Type = (AnswerType.Types)Convert.ToInt32(r["Type"]),
                                    Bezeichnung = Convert.ToString(r["Bezeichnung"])
                                };
                                items.Add(answer);
                            }
                        }
                        r.Close();
                    }
                }
                connection.Close();
            }
            return items;
        }

        /// <summary>
        /// Returns null when no row matches the Id. The same NULL handling as in Load() applies,
        /// and RangeTypeId is filled in afterwards only when the column has a value.
        /// </summary>
        public AnswerType Load(int Id)
        {
            AnswerType item = null;
            var select = "SELECT Id, Type, Bezeichnung, RangeType FROM AnswerType WHERE Id = @Id;";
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
                            if(r.HasRows)
                            {
                                item = new ProxyAnswerType(AnswerTypeRangeContext)
                                {
                                    Id = Convert.ToInt32(r["Id"]),
                                    Type = (AnswerType.Types)Convert.ToInt32(r["Type"]),
                                    Bezeichnung = Convert.ToString(r["Bezeichnung"])
                                };
                                // The cast is needed because item is declared as AnswerType; at
                                // this point it always holds the ProxyAnswerType just created.
                                if(r["RangeType"] != System.DBNull.Value)
                                {
                                    ((ProxyAnswerType)item).RangeTypeId = Convert.ToInt32(r["RangeType"]);
                                }
                            }
                            r.Close();
                        }
                    }
                }
                connection.Close();
            }
            return item;
        }

        public AnswerType Save(AnswerType item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // The rule is checked in one direction only. A non-Range type that carries a RangeType
            // is still saved with that id, because Insert and Update write RangeType whenever it
            // is set.
            if(item.Type == AnswerType.Types.Range && item.RangeType == null)
            {
                throw new ArgumentNullException("item.RangeType");
            }
            if(item.Id != null)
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
        /// Removes every answer type in one statement.
        /// </summary>
        public void DeleteAll()
        {
            string delete = "DELETE FROM AnswerType";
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

        private AnswerType Insert(AnswerType item)
        {
            // last_insert_rowid is read on the same connection as the INSERT, so ExecuteScalar
            // yields the new row's id, which is then written back into item.Id.
            var insert = "INSERT INTO AnswerType (Type, Bezeichnung, RangeType) VALUES (@Type, @Bezeichnung, @RangeType); SELECT last_insert_rowid();";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(insert, connection))
                {
                    // The enum is stored as its integer value, matching the integer cast used when
                    // loading.
                    cmd.Parameters.Add(new SqliteParameter("@Type", (int)item.Type));
                    cmd.Parameters.Add(new SqliteParameter("@Bezeichnung", item.Bezeichnung));
                    // A missing RangeType is written as NULL, which the loaders read back as no
                    // RangeTypeId.
                    cmd.Parameters.Add(new SqliteParameter("@RangeType", item.RangeType == null ? null : item.RangeType.Id));
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// The affected-row count is not checked; if no row has item.Id, nothing is written and the
        /// item is returned as given.
        /// </summary>
        private AnswerType Update(AnswerType item)
        {
            var update = "UPDATE AnswerType SET Type = @Type, Bezeichnung = @Bezeichnung, RangeType = @RangeType WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(update, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Type", (int)item.Type));
                    cmd.Parameters.Add(new SqliteParameter("@Bezeichnung", item.Bezeichnung));
                    cmd.Parameters.Add(new SqliteParameter("@RangeType", item.RangeType == null ? null : item.RangeType.Id));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            return item;
        }
        #endregion
    }
}
