/*
 * Stores AssignedTask records in an SQLite table and mirrors them in a process-wide cache. Every
 * database operation opens its own SqliteConnection from the injected connection's connection
 * string and runs one parameterised statement. Load() reads the whole table, stores each row in
 * the cache and sets _completlyLoaded. Later Load() and Load(Timeframe) calls are answered from
 * the cache while that flag is true. The flag is reset by DeleteAll and by a cache clear of the
 * AssignedTask type. Save checks an item, then inserts or updates it depending on whether it
 * already has an Id, and refreshes the cache. Each row's Task object is attached by matching its
 * IdTask against TaskProvider.Load().
 */
using Ixvirio.DbWatcher;
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.Source.Persistence;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvirio.Persistence.Sqlite
{
    public class ContextAssignedTask : IContextAssignedTask, IAssignedTaskProvider, IUserUpdater
    {
        /// <summary>
        /// Shared singleton cache, so items stored here are seen by every other user of
        /// CacheManager. Subscribing to its CacheCleared event in the constructor means the
        /// singleton keeps a reference to this instance.
        /// </summary>
        private readonly ICacheManager _cache = CacheManager.Instance();
        /// <summary>
        /// Only its ConnectionString and IdAuthUser are read; no method here keeps a connection
        /// open between calls.
        /// </summary>
        private ISqliteConnection Connection;
        private ITaskProvider TaskProvider;
        private IWatcher Watcher;
        /// <summary>
        /// True only after Load() has read the whole table into the cache. While it is false, the
        /// cache may hold just the single items that Save stored, so it cannot be treated as
        /// complete.
        /// </summary>
        private bool _completlyLoaded;

        internal ContextAssignedTask(ISqliteConnection connection, ITaskProvider taskProvider, IWatcher watcher)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            if (taskProvider == null) throw new ArgumentNullException("taskProvider");
            Watcher = watcher;
            Connection = connection;
            TaskProvider = taskProvider;
            Watcher.SetStructure(this);
            // Lets a Clear<AssignedTask>() from any caller reset the loaded flag, so the next
            // Load() reads the table again instead of returning a stale or empty cache.
            _cache.CacheCleared += OnCacheCleared;
        }


        /// <summary>
        /// Moves every row in the table to newUserId, because there is no WHERE clause, and every
        /// cached item too.
        /// </summary>
        public void UpdateUser(int newUserId)
        {
            const string sql = "UPDATE AssignedTask SET IdUser = @IdUser";

            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();

                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.AddWithValue("@IdUser", newUserId);
                    cmd.ExecuteNonQuery();
                }
            }
            // The cached objects are changed in place, so the cache agrees with the table without
            // a reload and the loaded flag can stay set.
            foreach (AssignedTask item in _cache.GetAll<AssignedTask>())
                item.IdUser = newUserId;
        }

        /// <summary>
        /// Raised for clears of every cached type; only a clear of AssignedTask resets the flag,
        /// and other types leave it unchanged.
        /// </summary>
        private void OnCacheCleared(Type type)
        {
            if (type == typeof (AssignedTask))
            {
                _completlyLoaded = false;
            }
        }



        /// <summary>
        /// Restores rows with their own Id values instead of letting SQLite assign new ones. Each
        /// item gets its own connection. The cache is cleared at the end, which also resets the
        /// loaded flag, so Load() reads the restored rows.
        /// </summary>
        public void InsertBackup(AssignedTask[] items)
        {
            string sql = @"INSERT INTO AssignedTask (Id, IdTimeframe, IdTask, Sort, Begin, RealStart, RealEnd, DonePercent, IdUser) 
                             VALUES (@Id, @IdTimeframe, @IdTask, @Sort, @Begin, @RealStart, @RealEnd, @DonePercent, @IdUser); 
                             SELECT last_insert_rowid();";
            foreach (var item in items)
            {
                using (var connection = new SqliteConnection(Connection.ConnectionString))
                {
                    connection.Open();
                    using (var cmd = new SqliteCommand(sql, connection))
                    {
                        cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                        // Timeframe and Task must both be non-null here because their Id values
                        // are read directly. Unlike Save, there is no fallback to IdTimeframe.
                        cmd.Parameters.Add(new SqliteParameter("@IdTimeframe", item.Timeframe.Id));
                        cmd.Parameters.Add(new SqliteParameter("@IdTask", item.Task.Id));
                        cmd.Parameters.Add(new SqliteParameter("@Sort", item.Sort));
                        cmd.Parameters.Add(new SqliteParameter("@Begin", item.Begin));
                        cmd.Parameters.Add(new SqliteParameter("@RealStart", item.RealStart));
                        cmd.Parameters.Add(new SqliteParameter("@RealEnd", item.RealEnd));
                        cmd.Parameters.Add(new SqliteParameter("@DonePercent", item.DonePercent));
                        cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                        cmd.ExecuteNonQuery();
                    }
                    connection.Close();
                }
            }
            _cache.Clear<AssignedTask>();
        }

        public void DeleteAll()
        {
            // Removes every row with no filter, including rows that belong to other users or
            // timeframes.
            string sql = @"DELETE FROM AssignedTask;";


            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }

            // The flag is reset here directly, and again through OnCacheCleared when Clear runs;
            // either way, the next Load() queries the table.
            _completlyLoaded = false;
            _cache.Clear<AssignedTask>();
        }

        /// <summary>
        /// Nothing is written to the database here. The object is persisted by passing it to Save,
        /// and its IdUser is taken from the connection's authenticated user.
        /// </summary>
        public AssignedTask New(Timeframe timeframe, global::Ixvirio.Model.Task task)
        {
            return new AssignedTask(timeframe, task)
            {
                IdUser = Connection.IdAuthUser,
            };
        }

        public IEnumerable<AssignedTask> Load()
        {
            
            var cached = _cache.GetAll<AssignedTask>();

            // Both conditions are needed for the cache path. For example, an empty table makes
            // Load() set the flag while the cache stays empty, so every later call queries the
            // database again.
            if (_completlyLoaded && (cached != null && cached.Any()))
            {
                return cached;
            }
            // The task list is materialised once, so the lookup for each row scans memory instead
            // of calling the provider again.
            var tasks = TaskProvider.Load().ToList();
            var result = new List<AssignedTask>();
            const string sql = "SELECT IdTask, Id, Sort, RealStart, Begin, DonePercent, RealEnd, IdUser, IdTimeframe FROM AssignedTask";

            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();

                using (var cmd = new SqliteCommand(sql, connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var taskId = Convert.ToInt32(reader["IdTask"]);

                            var item = new AssignedTask
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Sort = Convert.ToInt32(reader["Sort"]),
                                Begin = Convert.ToDateTime(reader["Begin"]),
                            };

                            // RealStart, DonePercent, RealEnd and IdUser may be NULL in the table;
                            // for those, the item keeps whatever default its type gives.
                            var val = reader["RealStart"];
                            if (val != DBNull.Value)
                            {
                                item.RealStart = Convert.ToDateTime(val);
                            }
                            val = reader["DonePercent"];
                            if (val != DBNull.Value)
                            {
                                item.DonePercent = Convert.ToInt32(val);
                            }

                            val = reader["RealEnd"];
                            if (val != DBNull.Value)
                            {
                                item.RealEnd = Convert.ToDateTime(val);
                            }

                            val = reader["IdUser"];
                            if (val != null && val != DBNull.Value)
                            {
                                item.IdUser = Convert.ToInt32(val);
                            }

                            item.IdTimeframe = Convert.ToInt32(reader["IdTimeframe"]);
                            // A row whose IdTask matches no loaded task gets a null Task, and Save
                            // will reject that item until a Task is assigned.
                            item.Task = tasks.FirstOrDefault(task => task.Id == taskId);
                            result.Add(item);
                            // Each row is stored as it is read. Once the flag is set below, later
                            // Load() calls return these cached objects.
                            _cache.Store(item);
                        }
                    }
                }
                connection.Close();
            }
            // Set only after the reader has finished without an exception, so a failure partway
            // through leaves the flag false and the next call retries the full read.
            _completlyLoaded = true;
            return result;
        }

        public AssignedTask Load(int id)
        {
            // Cached items without an Id compare as -1, so unsaved items match no id except -1. A
            // cache hit skips the database entirely.
            var result = _cache.FirstOrDefault<AssignedTask>(x => (x.Id ?? -1) == id);

            if (result != null)
            {
                return result;
            }

            const string sql =
                "SELECT IdTask, Sort, RealStart, Begin, DonePercent, RealEnd, IdUser, IdTimeframe FROM AssignedTask WHERE Id = @Id";

            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                var cmd = new SqliteCommand(sql, connection);

                cmd.Parameters.AddWithValue("@Id", id);

                // When no row has this id, result is still the null from the cache lookup, so null
                // is returned.
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        result = new AssignedTask();
                        var taskId = Convert.ToInt32(reader["IdTask"]);
                        // Taken from the argument because this SELECT does not return the Id
                        // column.
                        result.Id = id;
                        result.Sort = Convert.ToInt32(reader["Sort"]);
                        result.Begin = Convert.ToDateTime(reader["Begin"]);

                        var val = reader["RealStart"];
                        if (val != DBNull.Value)
                        {
                            result.RealStart = Convert.ToDateTime(val);
                        }
                        val = reader["DonePercent"];
                        if (val != DBNull.Value)
                        {
                            result.DonePercent = Convert.ToInt32(val);
                        }

                        val = reader["RealEnd"];
                        if (val != DBNull.Value)
                        {
                            result.RealEnd = Convert.ToDateTime(val);
                        }

                        val = reader["IdUser"];
                        if (val != null && val != DBNull.Value)
                        {
                            result.IdUser = Convert.ToInt32(val);
                        }

                        // TaskProvider.Load() is called for this single lookup. The object built
                        // here is returned without being stored in the cache.
                        result.Task = TaskProvider.Load().FirstOrDefault(task => task.Id == taskId);
                        result.IdTimeframe = Convert.ToInt32(reader["IdTimeframe"]);
                    }
                }
            }
            return result;
        }

        public IEnumerable<AssignedTask> Load(Timeframe timeframe)
        {
            // The cache is trusted only after a full load; before that it may hold just some of
            // this timeframe's rows, stored one at a time by Save.
            if (_completlyLoaded)
            {
                var cached = _cache.Where<AssignedTask>(x => x.IdTimeframe == timeframe.Id);
                // An empty result falls through to the database, so a timeframe with no rows is
                // queried on every call.
                if (cached != null && cached.Any())
                {
                    return cached;
                }
            }
            var tasks = TaskProvider.Load();
            var result = new List<AssignedTask>();
            // IdTimeframe is not selected; the passed timeframe object is attached to each item
            // instead.
            const string sql =
                "SELECT IdTask, Id, Sort, RealStart, Begin, DonePercent, RealEnd, IdUser FROM AssignedTask WHERE IdTimeframe = @IdTimeframe";

            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();

                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdTimeframe", timeframe.Id));
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var taskId = Convert.ToInt32(reader["IdTask"]);

                            var item = new AssignedTask
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Sort = Convert.ToInt32(reader["Sort"]),
                                Begin = Convert.ToDateTime(reader["Begin"]),
                            };

                            var val = reader["RealStart"];
                            if (val != DBNull.Value)
                            {
                                item.RealStart = Convert.ToDateTime(val);
                            }
                            val = reader["DonePercent"];
                            if (val != DBNull.Value)
                            {
                                item.DonePercent = Convert.ToInt32(val);
                            }

                            val = reader["RealEnd"];
                            if (val != DBNull.Value)
                            {
                                item.RealEnd = Convert.ToDateTime(val);
                            }

                            val = reader["IdUser"];
                            if (val != null && val != DBNull.Value)
                            {
                                item.IdUser = Convert.ToInt32(val);
                            }

                            item.Task = tasks.FirstOrDefault(task => task.Id == taskId);
                            item.Timeframe = timeframe;
                            // Rows read by this query are returned without being added to the
                            // cache.
                            result.Add(item);
                        }
                    }
                }
                connection.Close();
            }
            return result;
        }

        public void Delete(Timeframe timeframe)
        {
            string sql = @"DELETE FROM AssignedTask WHERE IdTimeframe = @IdTimeframe";


            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdTimeframe", timeframe.Id));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }


            // remove from cache
            _cache?.Where<AssignedTask>(x => x.IdTimeframe == timeframe.Id)?.ToList().ForEach(_cache.Remove);

            // The timeframe's own Tasks list is replaced with an empty one so the in-memory object
            // agrees with the table once its rows are gone.
            timeframe.Tasks = new List<AssignedTask>();
        }

        public void Delete(AssignedTask item)
        {
            string sql = @"DELETE FROM AssignedTask WHERE Id= @Id";


            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }

            // The item is removed from the cache whether or not the DELETE matched a row.
            _cache.Remove(item);

        }

        public AssignedTask Save(AssignedTask item)
        {
            // A null item is rejected before any member is read, so the checks below can
            // dereference it.
            if (item == null) throw new ArgumentException("invalid type");

            // A Timeframe object takes precedence over IdTimeframe. For example, Timeframe.Id 3
            // with IdTimeframe 7 gives 3, while a null Timeframe with IdTimeframe 7 gives 7. A
            // Timeframe whose Id is null throws from .Value.
            int timeframeId = item.Timeframe != null ? item.Timeframe.Id.Value : item.IdTimeframe;

            // Zero is treated as "no timeframe", whether it came from IdTimeframe or from the
            // Timeframe object.
            if (timeframeId == 0)
            {
                throw new ArgumentException("AssignedTask.Timeframe is not set");
            }

            if (item.Task == null)
            {
                throw new ArgumentException("AssignedTask.Task is null");
            }

            // Written back before the write because Insert and Update bind @IdTimeframe from
            // IdTimeframe, not from the Timeframe object.
            item.IdTimeframe = timeframeId;

            // A null Id means the row does not exist yet. Update matches by Id, so an Id with no
            // row changes nothing in the table, but the item is still cached below.
            if (item.Id.HasValue)
            {
                Update(item);
            }
            else
            {
                Insert(item);
            }
            // Stored after the write, so an inserted item is cached with the Id that Insert
            // assigned.
            _cache.Store(item);
            return item;
        }

        /// <summary>
        /// Calling this directly skips Save's checks and cache update. IdTimeframe must already be
        /// set and Task must be non-null.
        /// </summary>
        public AssignedTask Insert(AssignedTask item)
        {
            string sql = @"INSERT INTO AssignedTask (IdTimeframe, IdTask, Sort, Begin, RealStart, RealEnd, DonePercent, IdUser) 
                             VALUES (@IdTimeframe, @IdTask, @Sort, @Begin, @RealStart, @RealEnd, @DonePercent, @IdUser); 
                             SELECT last_insert_rowid();";

            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdTimeframe", item.IdTimeframe));
                    cmd.Parameters.Add(new SqliteParameter("@IdTask", item.Task.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Sort", item.Sort));
                    cmd.Parameters.Add(new SqliteParameter("@Begin", item.Begin));
                    cmd.Parameters.Add(new SqliteParameter("@RealStart", item.RealStart));
                    cmd.Parameters.Add(new SqliteParameter("@RealEnd", item.RealEnd));
                    cmd.Parameters.Add(new SqliteParameter("@DonePercent", item.DonePercent));
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    // ExecuteScalar returns the value of the trailing SELECT last_insert_rowid(),
                    // which is the rowid SQLite assigned to the new row on this same connection.
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }

            return item;
        }

        /// <summary>
        /// Overwrites every column of the row with this Id from the item's current values, so any
        /// field left unset on the item is written as it stands.
        /// </summary>
        public AssignedTask Update(AssignedTask item)
        {
            string sql = @"UPDATE AssignedTask 
                                SET IdTimeframe = @IdTimeframe, IdTask = @IdTask, Sort = @Sort, Begin = @Begin, RealStart = @RealStart, RealEnd = @RealEnd, DonePercent = @DonePercent, IdUser = @IdUser
                             WHERE Id = @Id;";


            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@IdTimeframe", item.IdTimeframe));
                    cmd.Parameters.Add(new SqliteParameter("@IdTask", item.Task.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Sort", item.Sort));
                    cmd.Parameters.Add(new SqliteParameter("@Begin", item.Begin));
                    cmd.Parameters.Add(new SqliteParameter("@RealStart", item.RealStart));
                    cmd.Parameters.Add(new SqliteParameter("@RealEnd", item.RealEnd));
                    cmd.Parameters.Add(new SqliteParameter("@DonePercent", item.DonePercent));
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            return item;
        }

        private class AssignedTaskAdapter
        {
            public int Id { get; set; }
            public Task Task { get; set; }
        }
    }
}
