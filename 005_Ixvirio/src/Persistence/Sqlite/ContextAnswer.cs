/*
 * Maps rows of the SQLite Answer table to Answer objects and back, and can reassign the owning
 * user of all stored answers at once. Every public method opens its own short-lived
 * SqliteConnection from the shared connection string, so calls share no connection or transaction.
 * Save chooses between the private Insert and Update by whether the answer already has an Id. Both
 * loaders return ProxyAnswer instances that carry only the question's id plus the question
 * context. New only builds an unsaved object, and nothing reaches the table until Save is called.
 */
using System;
using System.Collections.Generic;

using Mono.Data.Sqlite;

using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;
using Ixvirio.Persistence.Sqlite.Proxy;
using Ixvirio.DbWatcher;


namespace Ixvirio.Persistence.Sqlite
{
    public class ContextAnswer : IContextAnswer, IAnswerProvider, IUserUpdater
    {
        #region Fields and Constructors
        /// <summary>
        /// Supplies the connection string and the id of the authenticated user; this class reads
        /// both but opens and closes its connections itself.
        /// </summary>
        private ISqliteConnection Connection;
        private IContextQuestion QuestionContext;
        private IWatcher Watcher;

        /// <summary>
        /// Only connection gets an argument check. The watcher is dereferenced immediately, so it
        /// must also be non-null, while questionContext is stored unchecked.
        /// </summary>
        internal ContextAnswer(ISqliteConnection connection, IContextQuestion questionContext, IWatcher watcher)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.Watcher = watcher;
            this.Connection = connection;
            this.QuestionContext = questionContext;
            this.Watcher.SetStructure(this);
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// Builds an in-memory answer tied to the question and stamped with the current
        /// authenticated user's id. Id and Created are left for Save to handle, and nothing is
        /// written to the database.
        /// </summary>
        public Answer New(Question question)
        {
            if (question == null)
            {
                throw new ArgumentNullException("question");
            }
            return new Answer()
            {
                Question = question,
                IdUser = Connection.IdAuthUser
            };
        }

        public void UpdateUser(int newUserId)
        {
            // The statement has no WHERE clause, so every row in Answer gets the new owner. If the
            // table holds answers of users 1 and 2, UpdateUser(5) leaves all of them with IdUser
            // 5.
            var updateQuery = "UPDATE Answer SET IdUser = @IdUser";
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(updateQuery, connection))
                {
                    cmd.Parameters.AddWithValue("@IdUser", newUserId);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public IEnumerable<Answer> Load()
        {
            List<Answer> items = new List<Answer>();
            var select = "SELECT Id, IdUser, Question, AnswerText, AnswerNum, Created, LastRelevantChange FROM Answer";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // The question is kept as its id together with the question context,
                            // not as a loaded Question. Id, IdUser, Question, Created and
                            // LastRelevantChange are converted without a NULL check, so a NULL in
                            // any of them makes Convert throw. A NULL AnswerText becomes an empty
                            // string through Convert.ToString.
                            var item = new ProxyAnswer(QuestionContext)
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                IdUser = Convert.ToInt32(r["IdUser"]),
                                QuestionId = Convert.ToInt32(r["Question"]),
                                AnswerText = Convert.ToString(r["AnswerText"]),
                                Created = Convert.ToDateTime(r["Created"]),
                                LastRelevantChange = Convert.ToDateTime(r["LastRelevantChange"])
                            };
                            // AnswerNum is optional: a NULL column leaves the property at its
                            // default instead of failing the conversion.
                            if(r["AnswerNum"] != System.DBNull.Value)
                            {
                                item.AnswerNum = Convert.ToInt32(r["AnswerNum"]);
                            }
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
        /// Returns null when no row has the given Id. Unlike Load(), a NULL AnswerText is left
        /// unset here rather than turned into an empty string.
        /// </summary>
        public Answer Load(int Id)
        {
            ProxyAnswer item = null;
            var select = "SELECT Id, IdUser, Question, AnswerText, AnswerNum, Created, LastRelevantChange FROM Answer WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", Id));
                    using (var r = cmd.ExecuteReader())
                    {
                        if (r.Read() && r.HasRows)
                        {
                            item = new ProxyAnswer(QuestionContext)
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                IdUser = Convert.ToInt32(r["IdUser"]),
                                QuestionId = Convert.ToInt32(r["Question"]),
                                Created = Convert.ToDateTime(r["Created"]),
                                LastRelevantChange = Convert.ToDateTime(r["LastRelevantChange"])
                            };
                            if(r["AnswerText"] != System.DBNull.Value)
                            {
                                item.AnswerText = Convert.ToString(r["AnswerText"]);
                            }
                            if(r["AnswerNum"] != System.DBNull.Value)
                            {
                                item.AnswerNum = Convert.ToInt32(r["AnswerNum"]);
                            }
                        }
                        r.Close();
                    }
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Returns the same object it was given, after Insert or Update has modified it. A null
        /// item, or an item without a Question, throws before any database access, because both
        /// save paths read item.Question.Id.
        /// </summary>
        public Answer Save(Answer item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item.Question == null)
            {
                throw new ArgumentNullException("item.Question");
            }
            if (item.Id != null)
            {
                item = Update(item);
            }
            else
            {
                // Created is stamped only on the first insert, in local time; updates write back
                // whatever Created the object already holds.
                item.Created = DateTime.Now;
                item = Insert(item);
            }
            return item;
        }

        /// <summary>
        /// Removes the rows whose Id matches item.Id. The object itself is not changed, so its Id
        /// stays set after the delete.
        /// </summary>
        public void Delete(Answer item)
        {
            var delete = "DELETE FROM Answer WHERE Id = @Id";
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(delete, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Each delete runs on its own connection and commits separately, so an exception part-way
        /// through leaves the earlier answers deleted.
        /// </summary>
        public void Delete(IEnumerable<Answer> items)
        {
            foreach (Answer item in items)
            {
                this.Delete(item);
            }
        }

        public void DeleteAll()
        {
            string deleteSql = "DELETE FROM Answer";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(deleteSql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Internal Save Methods
        private Answer Insert(Answer item)
        {
            // The trailing SELECT last_insert_rowid() runs on the same connection as the INSERT,
            // which is required because SQLite tracks that value per connection. ExecuteScalar
            // returns it as the new row's id.
            var insert = "INSERT INTO Answer (IdUser, Question, AnswerText, AnswerNum, Created, LastRelevantChange) VALUES (@IdUser, @Question, @AnswerText, @AnswerNum, @Created, @LastRelevantChange); SELECT last_insert_rowid();";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(insert, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@Question", item.Question.Id));
                    cmd.Parameters.Add(new SqliteParameter("@AnswerText", item.AnswerText));
                    cmd.Parameters.Add(new SqliteParameter("@AnswerNum", item.AnswerNum));
                    cmd.Parameters.Add(new SqliteParameter("@Created", item.Created));
                    // LastRelevantChange is written as the current time but not copied back to the
                    // item, so the returned object keeps its earlier value.
                    cmd.Parameters.Add(new SqliteParameter("@LastRelevantChange", DateTime.Now));
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Overwrites every column of the row with the item's values, including Created. The
        /// affected-row count is not checked, so an Id missing from the table writes nothing and
        /// still returns the item unchanged.
        /// </summary>
        private Answer Update(Answer item)
        {
            var update = "UPDATE Answer SET IdUser = @IdUser, Question = @Question, AnswerText = @AnswerText, AnswerNum = @AnswerNum, Created = @Created, LastRelevantChange = @LastRelevantChange WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(update, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@Question", item.Question.Id));
                    cmd.Parameters.Add(new SqliteParameter("@AnswerText", item.AnswerText));
                    cmd.Parameters.Add(new SqliteParameter("@AnswerNum", item.AnswerNum));
                    cmd.Parameters.Add(new SqliteParameter("@Created", item.Created));
                    cmd.Parameters.Add(new SqliteParameter("@LastRelevantChange", DateTime.Now));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            return item;
        }
        #endregion
    }
}
