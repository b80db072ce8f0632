/*
 * Reads and writes Question rows, turning the Survey and AnswerType foreign-key columns into
 * objects from their own contexts on load and storing only their ids on save. The full Load
 * fetches all surveys and answer types before it touches the Question table, then matches them in
 * memory. Load by id collects the two ids first and fetches each related row afterwards. Save
 * routes to Insert or Update by whether Id is null, and each operation uses its own short-lived
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mono.Data.Sqlite;

using Ixvirio.Model;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
    /// <summary>
    /// Persists Question rows. The Survey and AnswerType columns hold the ids of those rows, and
    /// loads fill in both objects from their contexts.
    /// </summary>
    public class ContextQuestion : IContextQuestion
    {
        #region Fields and Constructors
        /// <summary>
        /// Only its ConnectionString is read; each method builds a new connection from it.
        /// </summary>
        private ISqliteConnection Connection;
        private IContextSurvey SurveyContext;
        private IContextAnswerType AnswerTypeContext;
        private IWatcher Watcher;

        /// <summary>
        /// Only connection is null-checked. The watcher is dereferenced on the last line, and the
        /// two other contexts are stored unchecked and used by the loads.
        /// </summary>
        internal ContextQuestion(ISqliteConnection connection, IContextSurvey surveyContext, IContextAnswerType answerTypeContext, IWatcher watcher)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.Connection = connection;
            this.SurveyContext = surveyContext;
            this.AnswerTypeContext = answerTypeContext;
            this.Watcher = watcher;
            this.Watcher.SetStructure(this);
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// Surveys and answer types are loaded once for all rows and matched by id.
        /// </summary>
        public IEnumerable<Question> Load()
        {
            // Both lists are read in full before the Question connection opens, so the related
            // loads never run while this reader is active.
            var surveys = SurveyContext.Load().ToList();
            var answerTypes = AnswerTypeContext.Load().ToList();

            List<Question> items = new List<Question>();
            var select = "SELECT Id, Survey, AnswerType, Sort, Text FROM Question";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // Id and Sort go through Convert.ToInt32, which throws
                            // InvalidCastException on NULL. Survey and AnswerType are checked for
                            // DBNull below and may be empty.
                            var item = new Question()
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                Sort = Convert.ToInt32(r["Sort"]),
                                Text = Convert.ToString(r["Text"])
                            };
                            if (r["Survey"] != DBNull.Value)
                            {
                                // The predicate reads r["Survey"] for each candidate, so it must
                                // run while the reader still sits on this row. An id with no
                                // loaded survey leaves Survey null, as a NULL column does.
                                item.Survey = surveys.Find(x => x.Id == Convert.ToInt32(r["Survey"]));
                            }
                            if (r["AnswerType"] != DBNull.Value)
                            {
                                // As with Survey, an unknown or NULL AnswerType id leaves
                                // AnswerType null.
                                item.AnswerType = answerTypes.Find(x => x.Id == Convert.ToInt32(r["AnswerType"]));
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
        /// Returns null when no row matches. In that case both ids stay null, so the assignments
        /// below are skipped and the null item is never dereferenced.
        /// </summary>
        public Question Load(int Id)
        {
            Question item = null;
            // These carry the foreign keys out of the reader. Null means the column was NULL or no
            // row was found.
            int? surveyId = null;
            int? answerTypeId = null;
            var select = "SELECT Id, Survey, AnswerType, Sort, Text FROM Question WHERE Id = @Id;";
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
                            item = new Question()
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                Sort = Convert.ToInt32(r["Sort"]),
                                Text = Convert.ToString(r["Text"])
                            };
                            if (r["Survey"] != DBNull.Value)
                            {
                                surveyId = Convert.ToInt32(r["Survey"]);
                            }
                            if (r["AnswerType"] != DBNull.Value)
                            {
                                answerTypeId = Convert.ToInt32(r["AnswerType"]);
                            }
                        }
                        r.Close();
                    }
                }
                connection.Close();
            }

            // The related rows are read after this connection is closed.
            if (surveyId.HasValue)
            {
                // Each related object costs one extra query here, unlike the bulk in-memory
                // matching in Load().
                item.Survey = SurveyContext.Load(surveyId.Value);
            }
            if (answerTypeId.HasValue)
            {
                item.AnswerType = AnswerTypeContext.Load(answerTypeId.Value);
            }
            return item;
        }

        /// <summary>
        /// Null Id means insert, and the generated id is written back to the same item. Otherwise
        /// the row with that Id is updated. Survey and AnswerType must already be saved; only
        /// their ids are stored.
        /// </summary>
        public Question Save(Question item)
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
        /// Deletes every Question row in one statement. Surveys and answer types sit in other
        /// tables that this SQL does not name.
        /// </summary>
        public void DeleteAll()
        {
            string delete = "DELETE FROM Question";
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

        private Question Insert(Question item)
        {
            // INSERT and SELECT last_insert_rowid() share one command, so the id comes from the
            // same connection that inserted the row. ExecuteScalar returns that id.
            var insert = "INSERT INTO Question (Survey, AnswerType, Sort, Text) VALUES (@Survey, @AnswerType, @Sort, @Text); SELECT last_insert_rowid();";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(insert, connection))
                {
                    // A null Survey passes null instead of an id. So does a Survey that is not yet
                    // saved, because its Id is still null.
                    cmd.Parameters.Add(new SqliteParameter("@Survey", item.Survey == null ? null : item.Survey.Id));
                    cmd.Parameters.Add(new SqliteParameter("@AnswerType", item.AnswerType == null ? null : item.AnswerType.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Sort", item.Sort));
                    cmd.Parameters.Add(new SqliteParameter("@Text", item.Text));
                    // Convert.ToInt32 throws OverflowException if the row id is above
                    // int.MaxValue.
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }
            return item;
        }

        private Question Update(Question item)
        {
            // Rewrites all four columns of the row with item.Id, so setting Survey or AnswerType
            // to null on the object passes null for that column too. A missing row updates zero
            // rows without error.
            var update = "UPDATE Question SET Survey = @Survey, AnswerType = @AnswerType, Sort = @Sort, Text = @Text WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(update, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Survey", item.Survey == null ? null : item.Survey.Id));
                    cmd.Parameters.Add(new SqliteParameter("@AnswerType", item.AnswerType == null ? null : item.AnswerType.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Sort", item.Sort));
                    cmd.Parameters.Add(new SqliteParameter("@Text", item.Text));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            return item;
        }

        #endregion
    }
}
