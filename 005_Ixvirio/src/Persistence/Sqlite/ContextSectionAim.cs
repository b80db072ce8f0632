/*
 * Reads and writes section aims together with their per-day items, which live in a separate
 * SectionAimItem table linked by IdSectionAim. Loads read aims and items in separate queries,
 * attach each item to its aim, and set the item's Parent back. Save writes the aim first so it has
 * an Id, then SaveDays deletes the aim's stored items and reinserts Days on one connection. Delete
 * and WipeData remove items before aims, and UpdateUser moves the stored aims to another user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mono.Data.Sqlite;

using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
    /// <summary>
    /// Persists SectionAim rows and their SectionAimItem rows (the Days of an aim). PlannedTime is
    /// stored in ticks.
    /// </summary>
    public class ContextSectionAim : IContextSectionAim, IUserUpdater
    {
        #region Fields and Constructors
        /// <summary>
        /// Supplies the connection string for every query and, in NewSectionAim, the IdAuthUser of
        /// the current user.
        /// </summary>
        private ISqliteConnection Connection;
        private IWatcher Watcher;

        /// <summary>
        /// Only connection is checked for null. The watcher is dereferenced on the last line, so it
        /// must be non-null too.
        /// </summary>
        internal ContextSectionAim(ISqliteConnection connection, IWatcher watcher)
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
        /// Creates an unsaved aim of the current user (Id stays null, so Save inserts it).
        /// </summary>
        public SectionAim NewSectionAim(string profileName, DayOfWeek dayOfWeek)
        {
            // IdUser is copied from the connection at this moment. A later UpdateUser changes only
            // stored rows, not this unsaved object.
            return new SectionAim()
            {
                IdUser = Connection.IdAuthUser,
                ProfileName = profileName,
                DayOfWeek = dayOfWeek
            };
        }

        /// <summary>
        /// The item belongs to the aim whose Days list holds it when that aim is saved.
        /// </summary>
        public SectionAimItem NewSectionAimItem()
        {
            return new SectionAimItem();
        }

        /// <summary>
        /// There is no WHERE clause, so every aim moves to newUserId.
        /// </summary>
        public void UpdateUser(int newUserId)
        {
            // The statement touches SectionAim only. SectionAimItem rows are linked through
            // IdSectionAim and stay as they are.
            ExecuteNonQuery("UPDATE SectionAim SET IdUser = @IdUser", new SqliteParameter("@IdUser", newUserId));
        }

        /// <summary>
        /// Two queries load all aims and all items, and each aim then takes the items keyed with
        /// its Id. Items whose IdSectionAim matches no aim are dropped. The matching scans every
        /// item once per aim, so the work grows as aims times items.
        /// </summary>
        public IEnumerable<SectionAim> Load()
        {
            var items = ReadSectionAims("SELECT Id, IdUser, ProfileName, DayOfWeek FROM SectionAim", null);
            var days = ReadSectionAimItems("SELECT Id, IdSectionAim, IdSection, DayOfWeek, PlannedTime FROM SectionAimItem", null);
            foreach (var item in items)
            {
                // item.Id.Value cannot fail here, because ReadSectionAims always sets Id from the
                // row.
                item.Days = days.Where(x => x.Key == item.Id.Value).Select(x => x.Value).ToList();
                item.Days.ForEach(x => x.Parent = item);
            }
            return items;
        }

        /// <summary>
        /// Returns null when no aim has that Id, and the items are then not queried at all.
        /// </summary>
        public SectionAim Load(int Id)
        {
            var item = ReadSectionAims("SELECT Id, IdUser, ProfileName, DayOfWeek FROM SectionAim WHERE Id = @Id", new SqliteParameter("@Id", Id)).FirstOrDefault();
            if (item != null)
            {
                // The SQL already filters by aim, so the key of each pair is discarded and only
                // the items are kept.
                item.Days = ReadSectionAimItems("SELECT Id, IdSectionAim, IdSection, DayOfWeek, PlannedTime FROM SectionAimItem WHERE IdSectionAim = @IdSectionAim",
                                                new SqliteParameter("@IdSectionAim", Id)).Select(x => x.Value).ToList();
                item.Days.ForEach(x => x.Parent = item);
            }
            return item;
        }

        /// <summary>
        /// A new aim has nothing stored, so only a saved one is deleted.
        /// </summary>
        public void Delete(SectionAim item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item.Id.HasValue)
            {
                Delete(item.Id.Value);
            }
        }

        /// <summary>
        /// Deletes the aim and its items.
        /// </summary>
        public void Delete(int Id)
        {
            // Both statements share the one @Id parameter on one command. Items are deleted first,
            // so no item row is left pointing at a removed aim. An Id with no rows deletes nothing
            // and raises no error.
            ExecuteNonQuery("DELETE FROM SectionAimItem WHERE IdSectionAim = @Id; DELETE FROM SectionAim WHERE Id = @Id;", new SqliteParameter("@Id", Id));
        }

        public void WipeData()
        {
            // Empties both tables for every user, items before aims; no parameter is needed.
            ExecuteNonQuery("DELETE FROM SectionAimItem; DELETE FROM SectionAim;", null);
        }

        /// <summary>
        /// Null Id means insert, and the generated id is written back to the same item. Otherwise
        /// the row with that Id is updated. The stored items of the aim are then replaced by Days,
        /// and each item gets its new Id.
        /// </summary>
        public SectionAim Save(SectionAim item)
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
            // Runs after Insert or Update so that item.Id is set for the items' IdSectionAim. Days
            // must not be null, because SaveDays iterates it.
            SaveDays(item);
            return item;
        }

        #endregion

        #region Internal Methods

        private List<SectionAim> ReadSectionAims(string select, SqliteParameter parameter)
        {
            List<SectionAim> items = new List<SectionAim>();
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
                            // DayOfWeek is stored as the enum's integer, 0 for Sunday up to 6 for
                            // Saturday. The cast accepts any integer without checking; for
                            // example, a stored 3 becomes Wednesday.
                            var item = new SectionAim()
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                ProfileName = Convert.ToString(r["ProfileName"]),
                                DayOfWeek = (DayOfWeek)Convert.ToInt32(r["DayOfWeek"])
                            };
                            // A NULL IdUser leaves the property at the value a new SectionAim
                            // starts with.
                            if (r["IdUser"] != DBNull.Value)
                            {
                                item.IdUser = Convert.ToInt32(r["IdUser"]);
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
        /// Returns each item with the id of its aim as the key.
        /// </summary>
        private List<KeyValuePair<int, SectionAimItem>> ReadSectionAimItems(string select, SqliteParameter parameter)
        {
            // Each pair keeps the aim id next to its item, so Load() can group all items read in
            // one query.
            var items = new List<KeyValuePair<int, SectionAimItem>>();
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
                            // PlannedTime is stored in ticks of 100 ns. For 08:30 that is 8.5 h ×
                            // 36,000,000,000 ticks per hour = 306,000,000,000, too large for an
                            // int, which is why Convert.ToInt64 reads it.
                            var item = new SectionAimItem()
                            {
                                Id = Convert.ToInt32(r["Id"]),
                                SectionId = Convert.ToInt32(r["IdSection"]),
                                DayOfWeek = (DayOfWeek)Convert.ToInt32(r["DayOfWeek"]),
                                PlannedTime = TimeSpan.FromTicks(Convert.ToInt64(r["PlannedTime"]))
                            };
                            items.Add(new KeyValuePair<int, SectionAimItem>(Convert.ToInt32(r["IdSectionAim"]), item));
                        }
                        r.Close();
                    }
                }
                connection.Close();
            }
            return items;
        }

        private SectionAim Insert(SectionAim item)
        {
            // last_insert_rowid() in the same command returns the id of this insert on this
            // connection, and ExecuteScalar yields it. Convert.ToInt32 throws OverflowException
            // above int.MaxValue.
            var insert = "INSERT INTO SectionAim (IdUser, ProfileName, DayOfWeek) VALUES (@IdUser, @ProfileName, @DayOfWeek); SELECT last_insert_rowid();";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(insert, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@ProfileName", item.ProfileName));
                    // Stores the enum as its integer, which matches the cast back in
                    // ReadSectionAims.
                    cmd.Parameters.Add(new SqliteParameter("@DayOfWeek", (int)item.DayOfWeek));
                    item.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Rewrites the user, profile name and day of the row with item.Id. The aim's items are
        /// handled separately by SaveDays.
        /// </summary>
        private SectionAim Update(SectionAim item)
        {
            var update = "UPDATE SectionAim SET IdUser = @IdUser, ProfileName = @ProfileName, DayOfWeek = @DayOfWeek WHERE Id = @Id;";
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(update, connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@ProfileName", item.ProfileName));
                    cmd.Parameters.Add(new SqliteParameter("@DayOfWeek", (int)item.DayOfWeek));
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Deletes the stored items of the aim, then inserts every item of Days under the aim's Id.
        /// </summary>
        private void SaveDays(SectionAim item)
        {
            // The delete and all inserts share this one connection, so each last_insert_rowid()
            // reads back the row that this connection just inserted.
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                // Every stored item of the aim is removed first, so an empty Days list leaves the
                // aim with no items. Items still in Days are reinserted and receive new Ids on
                // each save.
                using (var cmd = new SqliteCommand("DELETE FROM SectionAimItem WHERE IdSectionAim = @IdSectionAim", connection))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdSectionAim", item.Id));
                    cmd.ExecuteNonQuery();
                }
                foreach (var day in item.Days)
                {
                    var insert = "INSERT INTO SectionAimItem (IdSectionAim, IdSection, DayOfWeek, PlannedTime) VALUES (@IdSectionAim, @IdSection, @DayOfWeek, @PlannedTime); SELECT last_insert_rowid();";
                    using (var cmd = new SqliteCommand(insert, connection))
                    {
                        cmd.Parameters.Add(new SqliteParameter("@IdSectionAim", item.Id));
                        cmd.Parameters.Add(new SqliteParameter("@IdSection", day.SectionId));
                        cmd.Parameters.Add(new SqliteParameter("@DayOfWeek", (int)day.DayOfWeek));
                        cmd.Parameters.Add(new SqliteParameter("@PlannedTime", day.PlannedTime.Ticks));
                        // Overwrites any Id the item had before, since its old row was deleted
                        // above.
                        day.Id = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    // Parent is set even on items that already pointed to this aim, so every item
                    // in Days ends up linked to the saved object.
                    day.Parent = item;
                }
                connection.Close();
            }
        }

        /// <summary>
        /// Shared by UpdateUser, Delete and WipeData. parameter may be null when the SQL needs
        /// none. The using block disposes the connection, which closes it.
        /// </summary>
        private void ExecuteNonQuery(string sql, SqliteParameter parameter)
        {
            using (var connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(sql, connection))
                {
                    if (parameter != null)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
