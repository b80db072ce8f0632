/*
 * Reads and writes rows of the Aim table, turning each row into a ProxyAim with a section
 * provider. Every operation opens a fresh SqliteConnection from the shared descriptor's
 * ConnectionString, runs one command, and closes it, so no connection or transaction outlives a
 * call. Save chooses between an UPDATE and an INSERT by whether the aim already has an Id. On
 * construction the instance registers itself with the watcher, and Context calls UpdateUser and
 * Rollback on it through the interfaces it implements.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Ixvirio.DbWatcher;
using Ixvirio.Model;
using Ixvirio.Persistence.Sqlite.Proxy;
using Mono.Data.Sqlite;
using Ixvirio.Source.Android.Source.Persistence;
namespace Ixvirio.Persistence.Sqlite
{
    public class ContextAim : IContextAim,  IAimProvider, IUserUpdater
	{
        private ISqliteConnection Connection;
        private ISectionProvider SectionProvider;
        private IWatcher         Watcher;

        /// <summary>
        /// Only the connection is checked for null; the watcher is used at once, so it must not be
        /// null either.
        /// </summary>
        internal ContextAim(ISqliteConnection connection, ISectionProvider sectionProvider, IWatcher watcher)
        {
            if (connection == null) { throw new ArgumentNullException("connection"); }
            this.Watcher = watcher;
            this.Connection = connection;
            this.SectionProvider = sectionProvider;
            this.Watcher.SetStructure(this);
        }

        /// <summary>
        /// Removes every Aim row for all users, deleted or not.
        /// </summary>
        public void DeleteAll()
		{	const string sql = 
            @"
DELETE FROM Aim;
";
            using (SqliteConnection conn = new SqliteConnection(this.Connection.ConnectionString))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }	
		}
		
		/// <summary>
		/// Restores aims with their existing Id values, unlike Insert, which lets SQLite assign
		/// one. Each item is written on its own connection with no surrounding transaction, so a
		/// failure part way leaves the earlier items stored; every item needs a non-null Section.
		/// </summary>
		public void InsertBackup(Aim[] items)
		{
			const string sql = @"
INSERT INTO Aim (Id, IdUser, Title, Deleted, IdSection)
VALUES (@Id, @IdUser, @Title, @Deleted, @IdSection);
SELECT last_insert_rowid();
";	
			foreach(Aim item in items)
			{
				using (SqliteConnection conn = new SqliteConnection(this.Connection.ConnectionString))
				{
					conn.Open();
					using (SqliteCommand cmd = new SqliteCommand(sql, conn))
					{
						cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                        cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                        cmd.Parameters.Add(new SqliteParameter("@Title", item.Title));
                        cmd.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                        cmd.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
						cmd.ExecuteNonQuery();
					}
					conn.Close();
				}
			}
		}
		
		/// <summary>
		/// Builds an unsaved aim owned by the authenticated user; its Id stays null, so a later
		/// Save takes the insert path.
		/// </summary>
		public Aim New(Section section)
		{
			return new ProxyAim(SectionProvider){Section = section, IdUser = this.Connection.IdAuthUser};	
		}
		
		/// <summary>
		/// Returns every row, including those flagged Deleted and those of other users. Each aim
		/// gets a Section holding only the Id from IdSection, with the section provider handed to
		/// the proxy alongside.
		/// </summary>
		public IEnumerable<Aim> Load()
		{
			var list = new List<Aim>();
			const string sql = @"SELECT Id, Title, IdUser, Deleted, IdSection FROM Aim";
			using (SqliteConnection conn = new SqliteConnection(this.Connection.ConnectionString))
			{
				conn.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, conn))
				{
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
                            var item = new ProxyAim(SectionProvider);
							item.Id = Convert.ToInt32(reader["Id"]);
                            item.Title = Convert.ToString(reader["Title"]);
                            item.IdUser = Convert.ToInt32(reader["IdUser"]);
                            item.Deleted = Convert.ToBoolean(reader["Deleted"]);
                            item.Section = new Section{Id = Convert.ToInt32(reader["IdSection"])};
							list.Add(item);
						}
						reader.Close();
					}
				}
				conn.Close();
			}
			return list;	
		}
		
		/// <summary>
		/// Returns null when no row has the given Id; otherwise fills the proxy the same way as the
		/// list overload.
		/// </summary>
		public Aim Load(int Id)
		{
			ProxyAim item = null;
			const string sql = "SELECT * FROM Aim WHERE Id = @Id;";
			using (SqliteConnection conn = new SqliteConnection(this.Connection.ConnectionString))
			{
				conn.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, conn))
				{
					cmd.Parameters.Add(new SqliteParameter("@Id", Id));
					using (var reader = cmd.ExecuteReader())
					{
						if(reader.Read() && reader.HasRows)
                        {
							item = new ProxyAim(SectionProvider);
							item.Id = Convert.ToInt32(reader["Id"]);
                            item.Title = Convert.ToString(reader["Title"]);
                            item.IdUser = Convert.ToInt32(reader["IdUser"]);
                            item.Deleted = Convert.ToBoolean(reader["Deleted"]);
                            item.Section = new Section{Id = Convert.ToInt32(reader["IdSection"])};
                        }
						reader.Close();
					}
				}
				conn.Close();
			}
			return item;	
		}
		
		/// <summary>
		/// Example: an aim from New has no Id and is inserted, receiving the new row id; one
		/// returned by Load has an Id and is updated in place.
		/// </summary>
		public Aim Save(Aim item)
		{
			if (item == null) { throw new ArgumentNullException("item"); }
            if (item.Section == null) { throw new ArgumentNullException("item.Section"); }
            if (item.Id.HasValue) { item = this.Update(item); } else { item = this.Insert(item); }
			return item;
		}
		
		private Aim Insert(Aim item)
        {
            this.Load();
			const string sql = 
            @"
INSERT INTO Aim (IdUser, Title, Deleted, IdSection)
VALUES (@IdUser, @Title, @Deleted, @IdSection);
SELECT last_insert_rowid();
";	
			using (SqliteConnection conn = new SqliteConnection(this.Connection.ConnectionString))
			{
				conn.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, conn))
				{
					cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@Title", item.Title));
                    cmd.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                    cmd.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
					// ExecuteScalar returns the value of last_insert_rowid(), the key SQLite
					// assigned to the new row; it is converted to int and written back onto the
					// same object that is returned.
					item.Id = Convert.ToInt32(cmd.ExecuteScalar());
				}
				conn.Close();
			}
			return item;
		}
		
		/// <summary>
		/// If no row has this Id, the UPDATE changes nothing and no error is raised; the item is
		/// returned unchanged either way.
		/// </summary>
		private Aim Update(Aim item)
        {
			const string sql = 
            @"
UPDATE Aim
SET IdUser = @IdUser,
    Title = @Title,
    Deleted = @Deleted,
    IdSection = @IdSection
WHERE Id = @Id;
";
			using (SqliteConnection conn = new SqliteConnection(this.Connection.ConnectionString))
			{
				conn.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, conn))
				{
					cmd.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    cmd.Parameters.Add(new SqliteParameter("@Title", item.Title));
                    cmd.Parameters.Add(new SqliteParameter("@Deleted", item.Deleted));
                    cmd.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
					cmd.ExecuteNonQuery();
				}
				conn.Close();
			}
			return item;
		}

        /// <summary>
        /// Context.Dispose calls this when the aim context exists.
        /// </summary>
        public void Rollback()
        {
        }

        /// <summary>
        /// The statement has no WHERE clause, so every Aim row is reassigned to newUserId;
        /// Context.UpdateUserId reaches this through IUserUpdater.
        /// </summary>
        public void UpdateUser(int newUserId)
        {
            const string sql = @"
UPDATE Aim
SET IdUser = @IdUser
";

            using (SqliteConnection conn = new SqliteConnection(Connection.ConnectionString))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, conn))
                {
                    cmd.Parameters.Add(new SqliteParameter("@IdUser", newUserId));
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
