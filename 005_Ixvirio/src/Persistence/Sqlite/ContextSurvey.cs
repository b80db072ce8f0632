/*
 * Stores surveys (headline and description) in the SQLite Survey table and records completion
 * times in a separate SurveysCompleted table. Save picks Insert or Update by whether Id is set.
 * The loaders build plain Survey objects rather than proxies, and each call opens and closes its
 * own connection from the shared connection string. The survey-check methods work as a pair:
 * SetLastSurveyTime appends a timestamp row, and GetLastSurveyTime derives the latest time from
 * all rows returned by GetAllSurveyDates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mono.Data.Sqlite;

using Ixvirio.Model;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
    public class ContextSurvey : IContextSurvey
    {
        #region Fields and Constructors
        private ISqliteConnection Connection;
        private IWatcher Watcher;

        /// <summary>
        /// Only connection is argument-checked. The watcher is used right after assignment, so it
        /// must also be non-null.
        /// </summary>
        internal ContextSurvey(ISqliteConnection connection, IWatcher watcher)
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
        /// Sets no properties, and nothing is written to the database here.
        /// </summary>
        public Survey New()
        {
            return new Survey();
        }

        public IEnumerable<Survey> Load()
        {
            List<Survey> items = new List<Survey>();
            var select = "SELECT Id, Headline, Description FROM Survey";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(select, connection))
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // A NULL Headline or Description becomes an empty string through
                            // Convert.ToString, while a NULL Id makes Convert.ToInt32 throw.
                            var item = new Survey()
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                Headline = Convert.ToString(r["Headline"]),
                                Description = Convert.ToString(r["Description"])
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
        /// Returns null when no survey has the given Id.
        /// </summary>
        public Survey Load(int Id)
        {
            Survey item = null;
            var select = "SELECT Id, Headline, Description FROM Survey WHERE Id = @Id;";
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
                            item = new Survey()
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                Headline = Convert.ToString(r["Headline"]),
                                Description = Convert.ToString(r["Description"])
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
        /// Returns the same object. A new survey gets its Id from Insert; an existing one is
        /// written back by Update without checking that the row still exists.
        /// </summary>
        public Survey Save(Survey item)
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

        public void DeleteAll()
        {
            string deleteSql = "DELETE FROM Survey";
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
        private Survey Insert(Survey item)
        {
            // The trailing SELECT last_insert_rowid() must run on this same connection, since
            // SQLite keeps that value per connection; its result becomes item.Id.
            var insert = "INSERT INTO Survey (Headline, Description) VALUES (@Headline, @Description); SELECT last_insert_rowid();";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(insert, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Headline", item.Headline));
                    cmd.Parameters.Add(new SqliteParameter("@Description", item.Description));
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }
            return item;
        }

        private Survey Update(Survey item)
        {
            var update = "UPDATE Survey SET Headline = @Headline, Description = @Description WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(update, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Headline", item.Headline));
                    cmd.Parameters.Add(new SqliteParameter("@Description", item.Description));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            return item;
        }

        #endregion

        #region For Survey Check

        /// <summary>
        /// Takes the maximum over all recorded times, so the result does not depend on insertion
        /// order. With stored times t1 earlier than t2, it returns t2 even if t1 was recorded last.
        /// With no rows it returns default(DateTime), which is DateTime.MinValue, so callers can
        /// compare against that to tell that no survey was completed.
        /// </summary>
        public DateTime GetLastSurveyTime()
        {
            var surveyDates = this.GetAllSurveyDates().ToList();

            return surveyDates.Count == 0 ? default(DateTime) : surveyDates.Max(date => date);
        }

        public IEnumerable<DateTime> GetAllSurveyDates()
        {
            List<DateTime> surveyDates = new List<DateTime>();

            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                // Rows come back newest first because of the ORDER BY. The list is filled
                // completely before the return, and the using blocks still close the reader and
                // connection on that return.
                using (var cmd = new SqliteCommand("SELECT SurveyDate FROM SurveysCompleted ORDER BY SurveyDate DESC", connection))
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read()) { surveyDates.Add(r.GetDateTime(0)); }

                        return surveyDates;
                    }
                }
            }
        }

        /// <summary>
        /// Appends a new row on every call instead of replacing a value, so the table keeps a full
        /// history. Passing a time earlier than one already stored adds a row but leaves the result
        /// of GetLastSurveyTime unchanged.
        /// </summary>
        public void SetLastSurveyTime(DateTime date)
        {
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand("INSERT INTO SurveysCompleted (SurveyDate) VALUES (@SurveyDate)", connection))
                {
                    cmd.Parameters.AddWithValue("@SurveyDate", date);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
