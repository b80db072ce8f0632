/*
 * Stores and reads Task rows in a SQLite Task table and keeps them in a shared cache that is
 * obtained from CacheManager.Instance(). Each operation opens its own connection from
 * Connection.ConnectionString and closes it when done. A full Load fills the cache and sets a
 * flag, so later loads are answered from the cache. The cache's CacheCleared event for Task resets
 * that flag, and the next load then reads from the table again. Save sends items without an Id to
 * Insert and items with an Id to Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using Ixvirio.Model;
using System.Data;
using Ixvirio.DbWatcher;
using Ixvirio.Persistence.Sqlite.Proxy;

using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.Source.Persistence;

namespace Ixvirio.Persistence.Sqlite
{
    public class ContextTask : IContextTask, ITaskProvider, IUserUpdater
    {
        private ISqliteConnection Connection { get; set; }
        private ISectionProvider SectionProvider { get; set; }
        private IWatcher Watcher { get; set; }

        /// <summary>
        /// Tells whether the cache holds every Task row. Only the parameterless full load sets it.
        /// OnCacheCleared resets it when Task entries are dropped.
        /// </summary>
        private bool _completlyLoaded = false;

        private readonly ICacheManager _cache = CacheManager.Instance();

        /// <summary>
        /// All three dependencies are required and are checked before any state is set. The watcher
        /// receives this instance. The handler stays subscribed to the shared cache for as long as
        /// the cache lives.
        /// </summary>
        internal ContextTask(ISqliteConnection connection, ISectionProvider sectionProvider, IWatcher watcher)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (sectionProvider == null)
                throw new ArgumentNullException("sectionProvider");

            if (watcher == null)
                throw new ArgumentNullException("watcher");

            this.Watcher = watcher;
            Connection = connection;
            SectionProvider = sectionProvider;
            Watcher.SetStructure(this);
            _cache.CacheCleared += OnCacheCleared;
        }

        /// <summary>
        /// Reassigns every task in the table to newUserId, not only the current user's tasks, and
        /// every cached task.
        /// </summary>
        public void UpdateUser(int newUserId)
        {
            string query = @"UPDATE Task SET IdUser = @IdUser";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                {
                    command.Parameters.AddWithValue("@IdUser", newUserId);
                    command.ExecuteNonQuery();
                }
            }
            // The cached objects are changed in place after the SQL runs, so loads served from the
            // cache show the new user without reading the table again.
            foreach (Task item in _cache.GetAll<Task>())
                item.IdUser = newUserId;
        }

        /// <summary>
        /// Other entity types share the same cache, so only a clear for Task marks this store as
        /// not fully loaded.
        /// </summary>
        private void OnCacheCleared(Type type)
        {
            if (type == typeof(Task))
                _completlyLoaded = false;
        }

        /// <summary>
        /// Unlike Insert, this writes the item's own Id and Sort values instead of letting SQLite
        /// assign the Id and computing the next Sort.
        /// </summary>
        public void InsertBackup(Task[] items)
        {
            string query = @"INSERT INTO Task (Id, IdSection, IdUser, Text, Notice, Recurring, IsInUse, Deleted, Sort) 
                             VALUES (@Id, @IdSection, @IdUser, @Text, @Notice, @Recurring, @IsInUse, @Deleted, @Sort); 
                             SELECT last_insert_rowid();";

            // Each row uses its own connection and there is no transaction. If one insert throws,
            // the rows inserted before it stay in the table, and the cache clear and reload below
            // do not run.
            foreach (Task item in items)
            {
                using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
                {
                    sqliteConnection.Open();

                    using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                    {
                        command.Parameters.Add(new SqliteParameter("@Id", item.Id));
                        // item.Section must not be null here. Save checks this, but this method
                        // does not.
                        command.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                        command.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                        command.Parameters.Add(new SqliteParameter("@Text", item.Text));
                        command.Parameters.Add(new SqliteParameter("@Notice", item.Notice));
                        command.Parameters.Add(new SqliteParameter("@Recurring", item.Recurring));
                        command.Parameters.Add(new SqliteParameter("@IsInUse", item.IsInUse));
                        command.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                        command.Parameters.Add(new SqliteParameter("@Sort", item.Sort));

                        command.ExecuteNonQuery();
                    }
                    sqliteConnection.Close();
                }
            }
            // Reloads after the restore; the cache is cleared first, so the restored rows are read
            // even after a full load.
            _cache.Clear<Task>();
            Load();
        }

        /// <summary>
        /// Empties the table and the cache; clearing the cache also resets the loaded flag.
        /// </summary>
        public void DeleteAll()
        {
            string query = @"DELETE FROM Task;";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                {
                    command.ExecuteNonQuery();
                }
                sqliteConnection.Close();
            }
            _cache.Clear<Task>();
        }

        public Task New()
        {
            // The new task has no Id, so Save will insert it. Its owner is the authenticated user
            // of the connection.
            return new ProxyTask(this.SectionProvider) { IdUser = Connection.IdAuthUser };
        }

        public Task New(Task item)
        {
            // Every field except Id is copied, so saving the copy inserts a new row. Insert then
            // overwrites the copied Sort with the next free value for the section.
            return new ProxyTask(this.SectionProvider) {
                Deleted = item.Deleted,
                IdUser = item.IdUser,
                IsInUse = item.IsInUse,
                Notice = item.Notice,
                Recurring = item.Recurring,
                Section = item.Section,
                Sort = item.Sort,
                Text = item.Text
            };
        }

        public IEnumerable<Task> Load()
        {
            return Load(false);
        }

        /// <summary>
        /// onlyLatest does not affect the result. Every path returns the cached or queried set of
        /// all tasks.
        /// </summary>
        public IEnumerable<Task> Load(bool onlyLatest)
        {
            IEnumerable<Task> result;

            // A cache result is used only when it has at least one element. If the table was
            // loaded but the cache is now empty, the table is queried again.
            if (_completlyLoaded)
            {
                result = _cache.GetAll<Task>();
                if (result != null && result.Any())
                    return result;
            }

            List<Task> items = new List<Task>();

            string query = "SELECT Id, IdUser, IsInUse, Recurring, IdSection, Notice, Text, Deleted, Sort FROM Task";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                using (SqliteDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        // Each row becomes a ProxyTask built with the section provider. Its
                        // Section is a new Section object that carries only the IdSection value.
                        ProxyTask item = new ProxyTask(SectionProvider);
                        item.Id = Convert.ToInt32(reader["Id"]);
                        item.IdUser = Convert.ToInt32(reader["IdUser"]);
                        item.Notice = Convert.ToString(reader["Notice"]);
                        item.Text = Convert.ToString(reader["Text"]);
                        item.IsInUse = Convert.ToBoolean(reader["IsInUse"]);
                        item.Recurring = Convert.ToBoolean(reader["Recurring"]);
                        item.Deleted = Convert.ToBoolean(reader["Deleted"]);
                        item.Section = new Section() { Id = Convert.ToInt32(reader["IdSection"]) };
                        // A NULL Sort column leaves Sort at whatever value the new ProxyTask
                        // already has.
                        var value = reader["Sort"];
                        if (value != DBNull.Value)
                            item.Sort = Convert.ToInt32(value);

                        // Storing each row during the read replaces stale cache entries. Because
                        // of this, the fully-loaded flag can be set afterwards.
                        _cache.Store<Task>(item);
                        items.Add(item);
                    }

                sqliteConnection.Close();
            }

            _completlyLoaded = true;

            return items;
        }

        /// <summary>
        /// This goes through the full load, so the first lookup may read the whole table. It
        /// returns null when no task has that Id.
        /// </summary>
        public Task Load(int Id)
        {
            return Load().FirstOrDefault(x => x.Id == Id);
        }

        /// <summary>
        /// This fills the cache but never sets the fully-loaded flag. Only a full load lets later
        /// calls filter the cache instead of querying.
        /// </summary>
        public IEnumerable<Task> Load(Section section)
        {
            List<Task> items = new List<Task>();

            if (_completlyLoaded)
            {
                // When the table is fully loaded, tasks are filtered by section Id from the cache.
                // If the section has no cached tasks, the list is empty and the SQL query below
                // still runs.
                items = _cache.Where<Task>(x => x.Section.Id == section.Id)?.ToList() ?? new List<Task>();
                if (items != null && items.Any())
                    return items;
            }

            // The table is queried when the cache is not known to be complete. The query is
            // limited to rows with the given section Id.
            string query = "SELECT Id, IdUser, IsInUse, Recurring, IdSection, Notice, Text, Deleted, Sort FROM Task WHERE IdSection = @IdSection";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                {
                    command.Parameters.Add(new SqliteParameter("@IdSection", section.Id));

                    using (SqliteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                        {
                            ProxyTask item = new ProxyTask(SectionProvider);
                            item.Id = Convert.ToInt32(reader["Id"]);
                            item.IdUser = Convert.ToInt32(reader["IdUser"]);
                            item.Notice = Convert.ToString(reader["Notice"]);
                            item.Text = Convert.ToString(reader["Text"]);
                            item.IsInUse = Convert.ToBoolean(reader["IsInUse"]);
                            item.Recurring = Convert.ToBoolean(reader["Recurring"]);
                            item.Deleted = Convert.ToBoolean(reader["Deleted"]);
                            item.Section = new Section() { Id = Convert.ToInt32(reader["IdSection"]) };
                            var value = reader["Sort"];
                            if(value != DBNull.Value)
                                item.Sort = Convert.ToInt32(value);
                            
                            _cache.Store<Task>(item);
                            items.Add(item);
                        }

                }

                sqliteConnection.Close();
            }

            return items;
        }
        /// <summary>
        /// A null item or a null Section is rejected before any SQL runs. Insert and Update both
        /// read item.Section.Id.
        /// </summary>
        public Task Save(Task item)
        {
            if (item == null)
                throw new ArgumentException("invalid type");

            if (item.Section == null)
                throw new ArgumentException("Task.Section is null");

            // A present Id means the row already exists and is updated. A missing Id means the row
            // is inserted and gets an Id from SQLite.
            if (item.Id.HasValue)
                item = Update(item);
            else
                item = Insert(item);

            // The result is stored in the cache whichever branch ran.
            _cache.Store<Task>(item);

            return item;
        }

        private Task Insert(Task item)
        {
            // The new task goes after the highest Sort in its section. For example, if existing
            // Sort values are 0, 1 and 4, last.Sort is 4 and the new Sort is 5. An empty section
            // gives 0. This lookup may read the section from the table and cache what it finds.
            Task last = Load(item.Section)?.OrderBy(x => x.Sort).LastOrDefault();
            item.Sort = last == null ? 0 : last.Sort + 1;

            // The trailing SELECT returns the row id that this same connection just generated.
            // ExecuteScalar reads that id, and it becomes the task's Id.
            string query = @"INSERT INTO Task (IdSection, IdUser, Text, Notice, Recurring, IsInUse, Deleted, Sort) 
                             VALUES (@IdSection, @IdUser, @Text, @Notice, @Recurring, @IsInUse, @Deleted, @Sort); 
                             SELECT last_insert_rowid();";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                {
                    command.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                    command.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    command.Parameters.Add(new SqliteParameter("@Text", item.Text));
                    command.Parameters.Add(new SqliteParameter("@Notice", item.Notice));
                    command.Parameters.Add(new SqliteParameter("@Recurring", item.Recurring));
                    command.Parameters.Add(new SqliteParameter("@IsInUse", item.IsInUse));
                    command.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                    command.Parameters.Add(new SqliteParameter("@Sort", item.Sort));

                    // The Id is assigned before caching, so the cache entry can be found by Id.
                    item.Id = Convert.ToInt32(command.ExecuteScalar());
                }
                sqliteConnection.Close();
            }

            _cache.Store<Task>(item);

            return item;
        }

        private Task Update(Task item)
        {
            // Every column except Id is written from the item, including Sort. A task can
            // therefore move to another section or change owner while keeping its order value.
            string query = @"UPDATE Task 
                                SET IdSection = @IdSection, 
									IdUser = @IdUser, 
									Text = @Text, 
									Notice = @Notice, 
									Recurring = @Recurring,
									IsInUse = @IsInUse,
									Deleted = @Deleted,
									Sort = @Sort
                             WHERE Id = @Id;";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                {
                    command.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    command.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                    command.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    command.Parameters.Add(new SqliteParameter("@Text", item.Text));
                    command.Parameters.Add(new SqliteParameter("@Notice", item.Notice));
                    command.Parameters.Add(new SqliteParameter("@Recurring", item.Recurring));
                    command.Parameters.Add(new SqliteParameter("@IsInUse", item.IsInUse));
                    command.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                    command.Parameters.Add(new SqliteParameter("@Sort", item.Sort));


                    command.ExecuteNonQuery();
                }
                sqliteConnection.Close();
            }

            // The item is stored even if no row matched the Id, because the affected-row count is
            // not checked.
            _cache.Store<Task>(item);

            return item;
        }

        public void Rollback()
        {
        }

        /// <summary>
        /// A template without an Id returns an empty list and sends no query.
        /// </summary>
        public IEnumerable<Task> Load(TimeframeTemplate timeframeTemplate)
        {
            List<Task> tasks = new List<Task>();

            // Templates that have not been saved cannot have link rows, so they return nothing.
            if (!timeframeTemplate.Id.HasValue)
                return tasks;

            // The WHERE filter on ttt.TemplateId removes rows where the join found no match. Only
            // tasks linked to the template are returned.
            string query = @"
            SELECT t.Id, t.IdUser, t.IsInUse, t.Recurring, t.IdSection, t.Notice, t.Text, t.Deleted, t.Sort 
                FROM Task t 
            LEFT JOIN TimeframeTemplateTasks ttt 
                ON t.Id = ttt.TaskId 
            WHERE ttt.TemplateId = @TemplateId";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(query, sqliteConnection))
                {
                    command.Parameters.AddWithValue("@TemplateId", timeframeTemplate.Id);

                    using (SqliteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                        {
                            // Rows are built the same way as in the other loads, but they are not
                            // stored in the cache.
                            ProxyTask item = new ProxyTask(SectionProvider);
                            item.Id = Convert.ToInt32(reader["Id"]);
                            item.IdUser = Convert.ToInt32(reader["IdUser"]);
                            item.Notice = Convert.ToString(reader["Notice"]);
                            item.Text = Convert.ToString(reader["Text"]);
                            item.IsInUse = Convert.ToBoolean(reader["IsInUse"]);
                            item.Recurring = Convert.ToBoolean(reader["Recurring"]);
                            item.Deleted = Convert.ToBoolean(reader["Deleted"]);
                            item.Section = new Section() { Id = Convert.ToInt32(reader["IdSection"]) };
                            var value = reader["Sort"];
                            if (value != DBNull.Value)
                                item.Sort = Convert.ToInt32(value);

                            tasks.Add(item);
                        }

                }
            }
            return tasks;
        }
    }
}
