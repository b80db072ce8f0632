/*
 * Stores and reads week templates in the SQLite WeekTemplate table, opening a new connection from
 * the shared connection string for each query. Rows read are mapped into proxy objects made by
 * New, and full loads and saves are put into the shared cache. A flag records whether a full load
 * has happened, and only then are cache lookups used instead of the database; emptying the table
 * or a cache clear of WeekTemplate resets it. When no active template exists, LoadActive rebuilds
 * the table with one active "Default" template, points every timeframe template at it, and retries
 * once.
 */
using System;
using System.Collections.Generic;
using Ixvirio.DbWatcher;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.Source.Persistence;
using Ixvirio.Model;
using Ixvirio.Persistence.Sqlite.Proxy;

namespace Ixvirio.Persistence.Sqlite
{
    public class ContextWeekTemplate: IContextWeekTemplate, IWeekTemplateProvider, IUserUpdater
    {
        private readonly ISqliteConnection _connection;
        private readonly IWatcher _watcher;
        private readonly ICacheManager _cache = CacheManager.Instance();

        private readonly ITimeframeTemplateProvider _timeframeTemplateProvider;

        /// <summary>
        /// Becomes true only after Load() has read every row. While it is false, Load, Load(id) and
        /// LoadActive always query the database. DeleteAll and OnCacheCleared set it back to false.
        /// </summary>
        private bool _completlyLoaded;

        internal ContextWeekTemplate(ISqliteConnection connection, IWatcher watcher, ITimeframeTemplateProvider timeframeTemplateProvider)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (watcher == null)
                throw new ArgumentNullException("watcher");

            if (timeframeTemplateProvider == null)
                throw new ArgumentNullException("timeframeTemplateProvider");

            _watcher = watcher;
            _connection = connection;
            _timeframeTemplateProvider = timeframeTemplateProvider;

            _watcher.SetStructure(this);

            _cache.CacheCleared += OnCacheCleared;
            _cache.Disable<WeekTemplate>();
        }

        #region Implementation of IUserUpdater

        public void UpdateUser(int newUserId)
        {
        }

        /// <summary>
        /// The type is compared exactly, so a clear of ProxyWeekTemplate or any other type leaves
        /// the flag set.
        /// </summary>
        private void OnCacheCleared(Type type)
        {
            if (type == typeof (WeekTemplate))
                _completlyLoaded = false;
        }

        #endregion

        /// <summary>
        /// The cache and the flag are reset after the delete so that later loads read the now empty
        /// table instead of stale cached templates.
        /// </summary>
        public void DeleteAll()
        {
            const string query = "DELETE FROM WeekTemplate";

            using (var conn = new Mono.Data.Sqlite.SqliteConnection(_connection.ConnectionString))
            {
                conn.Open();

                using (var cmd = new Mono.Data.Sqlite.SqliteCommand(query, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }

            _completlyLoaded = false;
            _cache.Clear<WeekTemplate>();
        }

        /// <summary>
        /// The cached path needs both the flag and at least one cached WeekTemplate. After a full
        /// load of an empty table the cache holds nothing, so every later call queries the database
        /// again.
        /// </summary>
        public IEnumerable<WeekTemplate> Load()
        {
            if (_completlyLoaded && _cache.Any<WeekTemplate>())
                return _cache.GetAll<WeekTemplate>();

            var output = new List<WeekTemplate>();
            const string query = "SELECT Id, Name, IsActive FROM WeekTemplate";

            using (var conn = new Mono.Data.Sqlite.SqliteConnection(_connection.ConnectionString))
            {
                conn.Open();

                using (var cmd = new Mono.Data.Sqlite.SqliteCommand(query, conn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var template = Read(reader);
                            _cache.Store(template);
                            output.Add(template);
                        }
                    }
                }
            }

            // Set only once the reader loop has finished. If the query throws, the flag keeps its
            // earlier value.
            _completlyLoaded = true;

            return output;
        }

        /// <summary>
        /// A row found here is neither cached nor counted toward a full load. Returns null when no
        /// row has this Id.
        /// </summary>
        public WeekTemplate Load(int id)
        {
            if (_completlyLoaded && _cache.Any<WeekTemplate>(x => x.Id == id))
                return _cache.FirstOrDefault<WeekTemplate>(x => x.Id == id);
                

            const string query = "SELECT Id, Name, IsActive FROM WeekTemplate WHERE Id = @Id";

            using (var conn = new Mono.Data.Sqlite.SqliteConnection(_connection.ConnectionString))
            {
                conn.Open();

                using (var cmd = new Mono.Data.Sqlite.SqliteCommand(query, conn))
                {
                    cmd.Parameters.AddWithValue("@Id", id);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            return Read(reader);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Read builds its results through this method, so every template loaded from the table is
        /// a ProxyWeekTemplate wired to the timeframe template provider.
        /// </summary>
        public WeekTemplate New()
        {
            return new ProxyWeekTemplate(_timeframeTemplateProvider);
        }

        public void Rollback()
        {
        }

        /// <summary>
        /// A null Id means a new row: Insert assigns the Id from last_insert_rowid. Any other Id is
        /// updated by key. The result is cached either way, even if the update matched no row.
        /// </summary>
        public WeekTemplate Save(WeekTemplate item)
        {
            WeekTemplate result;

            if (item.Id.HasValue)
                result = Update(item);
            else
                result = Insert(item);

            _cache.Store(result);

            return result;
        }

        /// <summary>
        /// Id is converted through its string form. Version is not read from a column; it is the
        /// current time at the moment of reading.
        /// </summary>
        private WeekTemplate Read(Mono.Data.Sqlite.SqliteDataReader reader)
        {
            WeekTemplate output = New();

            output.Id = Convert.ToInt32(reader["Id"].ToString());
            output.Name = reader["Name"].ToString();
            output.IsActive = Convert.ToBoolean(reader["IsActive"]);
            output.Version = DateTime.Now;

            return output;
        }

        /// <summary>
        /// Both statements run in one command on one connection, so ExecuteScalar returns the rowid
        /// from the SELECT. The passed object is changed and returned; nothing is cached here.
        /// </summary>
        private WeekTemplate Insert(WeekTemplate template)
        {
            const string query = @"INSERT INTO WeekTemplate (Name, IsActive) VALUES (@Name, @IsActive);
                          SELECT last_insert_rowid();";

            using (var conn = new Mono.Data.Sqlite.SqliteConnection(_connection.ConnectionString))
            {
                conn.Open();

                using (var cmd = new Mono.Data.Sqlite.SqliteCommand(query, conn))
                {
                    cmd.Parameters.AddWithValue("@Name", template.Name);
                    cmd.Parameters.AddWithValue("@IsActive", template.IsActive);

                    template.Id = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }
            }

            return template;
        }

        private WeekTemplate Update(WeekTemplate template)
        {
            const string query = "UPDATE WeekTemplate SET Name = @Name, IsActive = @IsActive WHERE Id = @Id";

            using (var conn = new Mono.Data.Sqlite.SqliteConnection(_connection.ConnectionString))
            {
                conn.Open();

                using (var cmd = new Mono.Data.Sqlite.SqliteCommand(query, conn))
                {
                    cmd.Parameters.AddWithValue("@Name", template.Name);
                    cmd.Parameters.AddWithValue("@IsActive", template.IsActive);
                    cmd.Parameters.AddWithValue("@Id", template.Id);

                    cmd.ExecuteNonQuery();
                }
            }

            return template;
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so every TimeframeTemplate row is moved to the new
        /// Default template. Both timeframe template caches are then cleared so that objects with
        /// the old WeekTemplateId are not served. The Default template itself is a plain
        /// WeekTemplate and is not cached.
        /// </summary>
        public void FixIssues()
        {
            DeleteAll();

            WeekTemplate template = new WeekTemplate();
            template.Name = "Default";
            template.IsActive = true;
            template = Insert(template);

            const string query = "UPDATE TimeframeTemplate SET WeekTemplateId = @WeekTemplateId";
            using (var conn = new Mono.Data.Sqlite.SqliteConnection(_connection.ConnectionString))
            {
                conn.Open();

                using (var cmd = new Mono.Data.Sqlite.SqliteCommand(query, conn))
                {
                    cmd.Parameters.AddWithValue("@WeekTemplateId", template.Id);

                    cmd.ExecuteNonQuery();
                }
            }

            _cache.Clear<TimeframeTemplate>();
            _cache.Clear<ProxyTimeframeTemplate>();
        }

        public WeekTemplate LoadActive()
        {
            return LoadActive(false);
        }

        /// <summary>
        /// The cache is used only after a full load and when some cached template is active. If
        /// several rows are active, the first row the database returns is used. Example: with no
        /// active row, the first call runs FixIssues and then LoadActive(true), which reads the new
        /// Default row.
        /// </summary>
        public WeekTemplate LoadActive(bool secondTry)
        {
            if (_completlyLoaded)
            {
                if (_cache.Any<WeekTemplate>(x => x.IsActive))
                    return _cache.FirstOrDefault<WeekTemplate>(x => x.IsActive);
            }

            const string query = "SELECT Id, Name, IsActive FROM WeekTemplate WHERE IsActive = @IsActive";

            using (var conn = new Mono.Data.Sqlite.SqliteConnection(_connection.ConnectionString))
            {
                conn.Open();

                using (var cmd = new Mono.Data.Sqlite.SqliteCommand(query, conn))
                {
                    cmd.Parameters.AddWithValue("@IsActive", true);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            return Read(reader);
                    }
                }
            }

            // The flag limits the repair to one attempt. If the second query still finds nothing,
            // null is returned instead of recursing again.
            if (!secondTry)
            {
                FixIssues();
                return LoadActive(true);
            }

            return null;
        }
    }
}
