/*
 * Stores and reads aim evaluations in the SQLite table AimEvaluation. Each row links a user, a
 * daily evaluation and an aim to a compliance value. Every method opens its own SqliteConnection
 * from the shared connection's string and disposes it before returning, so no connection is held
 * between calls. Rows that are read become ProxyAimEvaluation objects holding only the daily and
 * aim ids, plus the two providers. Save checks the item and then goes to Update or Insert
 * depending on whether it already has an Id. Nothing is cached here.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Ixvirio.Model;
using Ixvirio.Persistence;
using Ixvirio.Source.Android.Source.Persistence;
using Ixvirio.Persistence.Sqlite.Proxy;
using Mono.Data.Sqlite;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
	public class ContextAimEvaluation : IContextAimEvaluation
	{
		#region Singleton Part
		
		internal ContextAimEvaluation (ISqliteConnection connection, IAimProvider aimProvider, IDailyEvaluationProvider dailyProvider, IWatcher watcher) 
		{
			if (connection == null)
				throw new ArgumentNullException ("connection");
			this.Watcher = watcher;
			this.Connection = connection;
			this.AimProvider = aimProvider;
			this.DailyProvider = dailyProvider;
			// This runs after all fields are assigned, so the watcher gets a fully set-up
			// instance.
			Watcher.SetStructure(this);
		}

		#endregion

		#region IUserUpdater Members
		
		/// <summary>
		/// Updates the user.
		/// </summary>
		/// <param name="newUserId">New user id.</param>
		public void UpdateUser (int newUserId)
		{
			// There is no WHERE clause, so every AimEvaluation row is reassigned to newUserId,
			// whoever owned it before.
			var sql = "UPDATE AimEvaluation SET IdUser = @IdUser";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {			
					command.Parameters.AddWithValue ("@IdUser", newUserId);
					command.ExecuteNonQuery ();
				}
			}
		}
		
		#endregion

		// static to lock over all threads
		private static object locked = new Object ();
		/// <summary>
		/// Supplies the connection string that each method opens a fresh connection with, and the
		/// IdAuthUser used by New.
		/// </summary>
		private ISqliteConnection Connection;
		private IAimProvider AimProvider;
		private IDailyEvaluationProvider DailyProvider;
		private IWatcher Watcher;
		
		#region IAimEvaluationProvider Members
		
		/// <summary>
		/// Deletes all.
		/// </summary>
		public void DeleteAll ()
		{
			var sql = "DELETE FROM AimEvaluation;";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.ExecuteNonQuery ();
				}
				conn.Close ();
			}
		}

		#endregion
		
		#region IContextAimEvaluation Members
		
		/// <summary>
		/// Creates a new unsaved AimEvaluation instance for a specified DailyEvaluation instance
		/// </summary>
		/// <param name='daily'>
		/// DailyEvaluation instance to clone from
		/// </param>
		/// <returns>
		/// New AimEvaluation instance
		/// </returns>
		public AimEvaluation New (DailyEvaluation daily)
		{
			// The new item has no Id and no Aim yet. Save rejects it until Aim is set, and then
			// takes the Insert path.
			return new AimEvaluation {
				Daily = daily,
				IdUser = this.Connection.IdAuthUser
			};
		}
		
		/// <summary>
		/// Loads all items
		/// </summary>
		/// <returns>
		/// Loaded items
		/// </returns>
		public IEnumerable<AimEvaluation> Load ()
		{
			var items = new List<AimEvaluation>();

			var sql = "SELECT Id, IdUser, IdDaily, IdAim, Compliance FROM AimEvaluation";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					using (var reader = command.ExecuteReader()) {
						while (reader.Read()) {
							// Only the ids of the daily evaluation and the aim are read from the
							// row. The proxy is given the two providers alongside those ids.
							var entry = new ProxyAimEvaluation(this.DailyProvider, this.AimProvider) {
								Id = Convert.ToInt32 (reader ["Id"]),
								AimId = Convert.ToInt32 (reader ["IdAim"]),
								IdUser = Convert.ToInt32 (reader ["IdUser"]),
								DailyId =  Convert.ToInt32 (reader ["IdDaily"]),
								Compliance = Convert.ToInt32 (reader ["Compliance"])
							};
						
							items.Add (entry);
						}
					}
				}
				conn.Close ();
			}
			
			return items;
		}
		
		/// <summary>
		/// Loads the specified Id.
		/// </summary>
		/// <returns>
		/// Loaded item
		/// </returns>
		/// <param name='Id'>
		/// Item ID
		/// </param>
		public AimEvaluation Load (int Id)
		{
			ProxyAimEvaluation entry = null;

			// The query selects every column, but only the five named below are read into the
			// entry.
			var sql = "SELECT * FROM AimEvaluation WHERE Id = @Id;";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.Add (new SqliteParameter ("@Id", Id));
					using (var reader = command.ExecuteReader()) {
						// When no row has this Id, Read returns false, entry stays null and the
						// method returns null.
						if (reader.Read() && reader.HasRows) {
							entry = new ProxyAimEvaluation(this.DailyProvider, this.AimProvider) {
								Id = Convert.ToInt32 (reader ["Id"]),
								AimId = Convert.ToInt32 (reader ["IdAim"]),
								IdUser = Convert.ToInt32 (reader ["IdUser"]),
								DailyId =  Convert.ToInt32 (reader ["IdDaily"]),
								Compliance = Convert.ToInt32 (reader ["Compliance"])
							};
						}
					}
				}
				conn.Close ();
			}
			
			return entry;
		}
		
		/// <summary>
		/// Saves the specified item.
		/// </summary>
		/// <returns>
		/// The saved instance
		/// </returns>
		/// <param name='item'>
		/// Item to save
		/// </param>
		public AimEvaluation Save (AimEvaluation item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
				
			if (item.Aim == null)
				throw new ArgumentNullException("item.Aim");
				
			if (item.Daily == null)
				throw new ArgumentNullException("item.Daily");
				
			// An Id that matches no row makes the UPDATE change nothing without an error, and the
			// item comes back unchanged.
			if (item.Id.HasValue) {
				item = Update (item);
			} else {
				item = Insert (item);
			}
		
			return item;
		}

		#endregion
		
		#region CRUD Implementation

		private AimEvaluation Insert(AimEvaluation item)
		{
			// Both statements run on one connection and one command, so ExecuteScalar returns the
			// rowid created by this INSERT.
			var sql = "INSERT INTO AimEvaluation (IdUser, IdDaily, IdAim, Compliance) VALUES (@IdUser, @IdDaily, @IdAim, @Compliance); SELECT last_insert_rowid();";
			
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.Add (new SqliteParameter ("@IdUser", item.IdUser));
					// The ids come from the attached Daily and Aim objects, which Save has already
					// checked are not null.
					command.Parameters.Add (new SqliteParameter ("@IdDaily", item.Daily.Id));
					command.Parameters.Add (new SqliteParameter ("@IdAim", item.Aim.Id));
					command.Parameters.Add (new SqliteParameter ("@Compliance", item.Compliance));
					// The new Id is written into the caller's object, so the item Save returns is
					// the same instance it was passed.
					item.Id = Convert.ToInt32 (command.ExecuteScalar ());
				}
				conn.Close ();
			}
		
			return item;
		}
		
		private AimEvaluation Update(AimEvaluation item)
		{
			// Every column except Id is overwritten from the item, including IdUser, so a changed
			// owner on the object is persisted too.
			var sql = "UPDATE AimEvaluation SET IdUser = @IdUser, IdDaily = @IdDaily, IdAim = @IdAim, Compliance = @Compliance WHERE Id = @Id;"; 

			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.Add (new SqliteParameter ("@Id", item.Id));
					command.Parameters.Add (new SqliteParameter ("@IdUser", item.IdUser));
					command.Parameters.Add (new SqliteParameter ("@IdDaily", item.Daily.Id));
					command.Parameters.Add (new SqliteParameter ("@IdAim", item.Aim.Id));
					command.Parameters.Add (new SqliteParameter ("@Compliance", item.Compliance));
					command.ExecuteNonQuery ();
				}
				conn.Close ();
			}
		
			return item;
		}
		#endregion
	}
}
