/*
 * Stores Barrier rows in a SQLite table and rebuilds them as model objects, opening a separate
 * connection from the shared connection string for every call. Reads resolve each row's IdSection
 * through the section provider, so a loaded Barrier carries a full Section object, while writes
 * store only Section.Id. Save picks Insert or Update from whether Id has a value, and Insert
 * copies the row id SQLite assigned back onto the item. DeleteAll followed by InsertBackup can
 * replace the table's contents with a given set while keeping the ids each item already has.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using Ixvirio.Model;

namespace Ixvirio.Persistence.Sqlite
{
    public class ContextBarrier : IContextBarrier, IBarrierProvider, Ixvirio.Source.Android.Source.Persistence.IUserUpdater
    {
        /// <summary>
        /// Supplies the connection string for each call and the authenticated user id used by New;
        /// no connection is held open between calls.
        /// </summary>
        private ISqliteConnection Connection;
        /// <summary>
        /// Used by both Load overloads to turn a stored IdSection into a Section, so each loaded
        /// row costs one extra provider lookup.
        /// </summary>
        private ISectionProvider SectionProvider;
        private Ixvirio.DbWatcher.IWatcher Watcher;

        /// <summary>
        /// Throws ArgumentNullException for a null connection or sectionProvider; the instance
        /// registers itself with the watcher through SetStructure before returning.
        /// </summary>
        internal ContextBarrier(ISqliteConnection connection, ISectionProvider sectionProvider, Ixvirio.DbWatcher.IWatcher watcher)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (sectionProvider == null)
                throw new ArgumentNullException("sectionProvider");

            this.Watcher = watcher;
            this.Connection = connection;
            this.SectionProvider = sectionProvider;
            this.Watcher.SetStructure(this);
        }
        public void UpdateUser(int newUserId)
        {
            // The statement has no WHERE clause, so every row in the table, deleted or not, is
            // reassigned to newUserId.
            var sql = "UPDATE Barrier SET IdUser = @IdUser";

            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    cmd.Parameters.AddWithValue("@IdUser", newUserId);
                    cmd.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// Writes each item with its existing Id instead of letting SQLite assign one. Each item
        /// uses its own connection and is written on its own, so an exception part way through
        /// leaves the earlier items in the table; an empty array writes nothing.
        /// </summary>
        public void InsertBackup(Ixvirio.Model.Barrier[] items)
        {

            var sql = "INSERT INTO Barrier (Id, IdUser, IdSection, Text, Deleted, Solution) VALUES (@Id, @IdUser, @IdSection, @Text, @Deleted, @Solution); SELECT last_insert_rowid();";

            foreach (var item in items)
            {
                using (var c = new SqliteConnection(Connection.ConnectionString))
                {
                    c.Open();
                    using (var cmd = new SqliteCommand(sql, c))
                    {
                        cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                        cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                        // item.Section must be non-null here, as this method does not check it the
                        // way Save does.
                        cmd.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                        cmd.Parameters.Add(new SqliteParameter("@Text", item.Text));
                        cmd.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                        cmd.Parameters.Add(new SqliteParameter("@Solution", item.Solution));

                        cmd.ExecuteNonQuery();

                    }
                    c.Close();
                }
            }
        }
        /// <summary>
        /// Removes every row, including rows marked Deleted; nothing is cached here, so later Load
        /// calls simply see an empty table.
        /// </summary>
        public void DeleteAll()
        {
            var sql = "DELETE FROM Barrier;";
            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    cmd.ExecuteNonQuery();

                }
                c.Close();
            }
        }

        /// <summary>
        /// Returns a fully built list rather than a lazy sequence, so the connection is closed
        /// before the caller enumerates it. Rows come in whatever order SQLite returns, as the
        /// query has no ORDER BY.
        /// </summary>
        public IEnumerable<Ixvirio.Model.Barrier> Load()
        {
            var result = new List<Ixvirio.Model.Barrier>();

            var sql = "SELECT * FROM Barrier";

            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = new Ixvirio.Model.Barrier();
                            item.Id = Convert.ToInt32(reader["Id"]);
                            item.Deleted = Convert.ToBoolean(reader["Deleted"]);
                            item.Text = Convert.ToString(reader["Text"]);
                            item.Solution = Convert.ToString(reader["Solution"]);
                            // One SectionProvider.Load call per row; whatever that provider
                            // returns for the id is stored as the Section.
                            item.Section = this.SectionProvider.Load(Convert.ToInt32(reader["IdSection"]));

                            // A NULL IdUser leaves item.IdUser at its default, because
                            // Convert.ToInt32 would throw on DBNull.Value.
                            var idUser = reader["IdUser"];
                            if (idUser != null && idUser != DBNull.Value)
                                item.IdUser =Convert.ToInt32(idUser);

                            result.Add(item);
                        }
                    }

                }
                c.Close();
            }

            return result;
        }


        /// <summary>
        /// Returns null when no row has the given Id; otherwise the first matching row is mapped
        /// with the same column handling as Load().
        /// </summary>
        public Ixvirio.Model.Barrier Load(int Id)
        {
            Ixvirio.Model.Barrier result = null;

            var sql = "SELECT * FROM Barrier WHERE Id = @Id;";

            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", Id));
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Read() already returns false on an empty result, so a missing Id skips
                        // the block and result stays null.
                        if (reader.Read() && reader.HasRows)
                        {
                            result = new Ixvirio.Model.Barrier();
                            result.Id = Convert.ToInt32(reader["Id"]);
                            result.Deleted = Convert.ToBoolean(reader["Deleted"]);
                            result.Text = Convert.ToString(reader["Text"]);
                            result.Solution = Convert.ToString(reader["Solution"]);
                            result.Section = this.SectionProvider.Load(Convert.ToInt32(reader["IdSection"]));
                            var idUser = reader["IdUser"];
                            if (idUser != null && idUser != DBNull.Value)
                                result.IdUser = Convert.ToInt32(idUser);
                        }
                    }

                }
                c.Close();
            }

            return result;
        }

        /// <summary>
        /// Rejects a null item or a null Section (the latter reported as "Barrier.Section"), then
        /// sends an item with an Id to Update and one without to Insert. The returned object is the
        /// same instance that was passed in.
        /// </summary>
        public Ixvirio.Model.Barrier Save(Ixvirio.Model.Barrier item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (item.Section == null)
                throw new ArgumentNullException("Barrier.Section");

            if (item.Id.HasValue)
                item = Update(item);
            else
                item = Insert(item);
            return item;
        }

        private Ixvirio.Model.Barrier Insert(Ixvirio.Model.Barrier item)
        {
            // The trailing SELECT last_insert_rowid() runs on the same connection, so
            // ExecuteScalar returns the id SQLite just assigned; for example if it assigns 42,
            // item.Id becomes 42 and a later Save of this item goes to Update.
            var sql = "INSERT INTO Barrier (IdUser, IdSection, Text, Deleted, Solution) VALUES (@IdUser, @IdSection, @Text, @Deleted, @Solution); SELECT last_insert_rowid();";

            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Text", item.Text));
                    cmd.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                    cmd.Parameters.Add(new SqliteParameter("@Solution", item.Solution));

                    item.Id =  Convert.ToInt32(cmd.ExecuteScalar());
                }
                c.Close();
            }
            return item;
        }

        private Ixvirio.Model.Barrier Update(Ixvirio.Model.Barrier item)
        {
            // Overwrites every stored column of the row with this Id; if no row matches, nothing
            // changes, no error is raised and the item is returned unchanged.
            var sql = "UPDATE Barrier SET IdUser = @IdUser, IdSection = @IdSection, Text = @Text, Solution = @Solution, Deleted = @Deleted WHERE Id = @Id;";

            using (var c = new SqliteConnection(Connection.ConnectionString))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                    cmd.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                    cmd.Parameters.Add(new SqliteParameter("@Text", item.Text));
                    cmd.Parameters.Add(new SqliteParameter("@Solution", item.Solution));
                    cmd.ExecuteNonQuery();
                }
                c.Close();
            }
            return item;
        }


        /// <summary>
        /// Only IdUser is set, taken from the connection's authenticated user; Section must still
        /// be assigned before Save, which rejects a null Section.
        /// </summary>
        public Ixvirio.Model.Barrier New()
        {
            return new Barrier() { IdUser = this.Connection.IdAuthUser };
        }
    }
}
