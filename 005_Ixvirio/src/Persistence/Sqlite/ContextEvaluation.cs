using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.Source.Persistence;
using Ixvirio.Persistence.Sqlite.Proxy;
using Mono.Data.Sqlite;
using Ixvirio.DbWatcher;

namespace Ixvirio.Persistence.Sqlite
{
	/// <summary>
	/// Persists Evaluation rows to SQLite and keeps loaded or saved items in the shared cache.
	/// Every method opens its own connection from the connection string, so calls do not share a
	/// transaction.
	/// </summary>
	public class ContextEvaluation : IContextEvaluation
	{
		#region Singleton Part

		/// <summary>
		/// The watcher is dereferenced without a null check, so a null watcher fails here with a
		/// NullReferenceException. Subscribing to CacheCleared keeps the "fully loaded" flag in
		/// step with the cache.
		/// </summary>
		internal ContextEvaluation (ISqliteConnection connection, ITimeframeProvider timeframeProvider, IWatcher watcher) 
		{
			if (connection == null)
				throw new ArgumentNullException ("connection");
			this.Watcher = watcher;
			this.Connection = connection;
			this.TimeframeProvider = timeframeProvider;
			Watcher.SetStructure(this);
			_cache.CacheCleared += OnCacheCleared;
		}

		#endregion

		#region IUserUpdater Members

		/// <summary>
		/// Updates the user.
		/// </summary>
		/// <param name="newUserId">New user id.</param>
		public void UpdateUser (int newUserId)
		{
			// There is no WHERE clause, so every Evaluation row is reassigned to the new user,
			// whoever owned it before. Cached items get the new IdUser too, so a later Save keeps it.
			var sql = "UPDATE Evaluation SET IdUser = @IdUser";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {			
					command.Parameters.AddWithValue ("@IdUser", newUserId);
					command.ExecuteNonQuery ();
				}
			}
			foreach (var item in this._cache.GetAll<Evaluation>())
				item.IdUser = newUserId;
		}

		#endregion

		// static to lock over all threads
		private static object locked = new Object ();
		private ISqliteConnection Connection;
		private ITimeframeProvider TimeframeProvider;
		private readonly ICacheManager _cache = CacheManager.Instance ();
		private IWatcher Watcher;

		/// <summary>
		/// Handles the cache cleared event.
		/// </summary>
		/// <param name="type">Type.</param>
		private void OnCacheCleared (Type type)
		{
			// Only a clear of the Evaluation type resets the flag, so the next Load goes back to
			// the database instead of trusting an emptied cache.
			if (type == typeof(Evaluation)) {
				this._completlyLoaded = false;
			}
		}

		#region IEvaluationProvider Members

		/// <summary>
		/// Deletes the specified item.
		/// </summary>
		/// <param name='item'>
		/// Item object to delete.
		/// </param>
		public void Delete (Timeframe item)
		{
			// This matches on the timeframe, not the evaluation Id, so every evaluation of that
			// timeframe is removed, from the table and from the cache.
			var sql = "DELETE FROM Evaluation WHERE TimeframeId = @TimeframeId;";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.Add (new SqliteParameter ("@TimeframeId", item.Id));
					command.ExecuteNonQuery ();
				}
				conn.Close ();
			}
			foreach (var evaluation in this._cache.Where<Evaluation>(x => x.Timeframe?.Id == item.Id))
				this._cache.Remove (evaluation);
		}

		/// <summary>
		/// Deletes all.
		/// </summary>
		public void DeleteAll ()
		{
			// Clearing the cached evaluations also resets the fully-loaded flag (OnCacheCleared).
			var sql = "DELETE FROM Evaluation;";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.ExecuteNonQuery ();
				}
				conn.Close ();
			}
			this._cache.Clear<Evaluation> ();
		}

		/// <summary>
		/// Inserts the backup.
		/// </summary>
		/// <param name='items'>
		/// Items.
		/// </param>
		public void InsertBackup (Evaluation[] items)
		{
			// Ids are inserted explicitly to keep the backup's keys. An Id already in the table
			// makes the insert fail. Duration and LastRelevantChange are not written. Each item
			// opens a new connection and there is no transaction, so a failure partway leaves the
			// earlier rows inserted.
			var sql = "INSERT INTO Evaluation (Id, IdUser, TimeframeId, IsDone, Wellbeeing, SatisfyAim, RealisationOfBarrierSolution) " 
				+ "VALUES (@Id, @IdUser, @TimeframeId, @IsDone, @Wellbeeing, @SatisfyAim, @RealisationOfBarrierSolution); SELECT last_insert_rowid();";

			foreach (var item in items) {

				using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
					conn.Open ();
					using (var command = new SqliteCommand(sql, conn)) {
						command.Parameters.Add (new SqliteParameter ("@Id", item.Id));
						command.Parameters.Add (new SqliteParameter ("@IdUser", item.IdUser));
						command.Parameters.Add (new SqliteParameter ("@TimeframeId", item.Timeframe.Id));
						command.Parameters.Add (new SqliteParameter ("@Wellbeeing", item.Wellbeeing));
						command.Parameters.Add (new SqliteParameter ("@SatisfyAim", item.SatisfyAim));
						command.Parameters.Add (new SqliteParameter ("@IsDone", item.IsDone));
						command.Parameters.Add (new SqliteParameter ("@RealisationOfBarrierSolution", item.RealisationOfBarrierSolution));

						command.ExecuteNonQuery ();
					}
					conn.Close ();
				}
			}
		}

		#endregion
		
		#region IContextEvaluation Members

		private bool _completlyLoaded = false;

		/// <summary>
		/// Creates a new unsaved Evaluation instance for a specified Timeframe instance
		/// </summary>
		/// <param name='timeframe'>
		/// Timeframe instance to clone from
		/// </param>
		/// <returns>
		/// New Evaluation instance
		/// </returns>
		public Evaluation New (Timeframe timeframe)
		{
			// A Duration of -1 marks a duration that has not been recorded yet. The Id stays null,
			// which is what makes Save insert instead of update.
			return new Evaluation {
				Timeframe = timeframe,
				IdUser = this.Connection.IdAuthUser,
				Duration = -1,
			};
		}
		
		/// <summary>
		/// Loads all items
		/// </summary>
		/// <returns>
		/// Loaded items
		/// </returns>
		public IEnumerable<Evaluation> Load ()
		{
			return Load (false);
		}

		/// <summary>
		/// Loads the specified onlyLatest.
		/// </summary>
		/// <param name='onlyLatest'>
		/// Only latest.
		/// </param>
		public IEnumerable<Evaluation> Load (bool onlyLatest)
		{
			// The cache is used only after a full load, and only when it is non-empty. An empty
			// cache falls through to the database, so an empty table is queried on every call. On
			// a cache hit onlyLatest is ignored, and whatever the cache holds is returned.
			if (this._completlyLoaded) {
				IEnumerable<Evaluation> result = this._cache.GetAll<Evaluation>();
				if (result != null && result.Any()) {
					return result;
				}
			}

			var items = new List<Evaluation>();

			var sql = "SELECT Id, IdUser, Duration, TimeframeId, Wellbeeing, SatisfyAim, IsDone, RealisationOfBarrierSolution, LastRelevantChange FROM Evaluation";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					using (var reader = command.ExecuteReader()) {
						while (reader.Read()) {
							var entry = new ProxyEvaluation(this.TimeframeProvider) {
								Id = Convert.ToInt32 (reader ["Id"]),
								IdUser = Convert.ToInt32 (reader ["IdUser"]),
								TimeframeId = Convert.ToInt32 (reader ["TimeframeId"]),
								Wellbeeing = Convert.ToInt32 (reader ["Wellbeeing"]),
								SatisfyAim = Convert.ToInt32 (reader ["SatisfyAim"]),
								Duration = Convert.ToInt32 (reader ["Duration"]),
								IsDone = Convert.ToBoolean (reader ["IsDone"]),
								LastRelevantChange = reader ["LastRelevantChange"] != DBNull.Value ? Convert.ToDateTime(reader ["LastRelevantChange"]) : DateTime.MinValue
							};

							// With onlyLatest, rows whose timeframe is not in the timeframe cache
							// are skipped and are not cached either, so the flag below is then
							// left unset.
							if (onlyLatest && this._cache.FirstOrDefault<Timeframe>(x  => x.Id == entry.TimeframeId) == null)
								continue;

							// This column is nullable. A NULL leaves the property at its default
							// rather than failing in Convert.ToInt32.
							var realisationOfBarrierSolution = reader ["RealisationOfBarrierSolution"];
							if (realisationOfBarrierSolution != DBNull.Value)
								entry.RealisationOfBarrierSolution = Convert.ToInt32 (realisationOfBarrierSolution);


							this._cache.Store (entry);
							items.Add (entry);
						}
					}
				}
				conn.Close ();
			}

			// A full load sets the flag even when no rows were read. Because an empty cache is not
			// trusted, an empty table is still re-read each time.
			this._completlyLoaded = !onlyLatest;

			return items;
		}

		/// <summary>
		/// Loads evaluation by timeframe ID
		/// </summary>
		/// <returns>
		/// Loaded item
		/// </returns>
		/// <param name='Id'>
		/// Item ID
		/// </param>
		public Evaluation LoadByTimeframe (int Id)
		{
			// The cache lookup reads x.Timeframe.Id, so a cached item with no Timeframe would
			// throw here. For a proxy this may go through the timeframe provider.
			Evaluation cachedItem = this._cache.FirstOrDefault<Evaluation>(x => x.Timeframe.Id == Id); 
			if (cachedItem != null) {
				return cachedItem;
			}

			var sql = "SELECT Id, IdUser, Duration, TimeframeId, Wellbeeing, SatisfyAim, IsDone, RealisationOfBarrierSolution, LastRelevantChange FROM Evaluation WHERE TimeframeId = @TimeframeId";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.AddWithValue ("@TimeframeId", Id);
					using (var reader = command.ExecuteReader()) {
						// Only the first matching row is returned and cached, even though a
						// timeframe can have several evaluations (see Delete).
						while (reader.Read()) {
							var entry = new ProxyEvaluation(this.TimeframeProvider) {
								Id = Convert.ToInt32 (reader ["Id"]),
								IdUser = Convert.ToInt32 (reader ["IdUser"]),
								TimeframeId = Convert.ToInt32 (reader ["TimeframeId"]),
								Wellbeeing = Convert.ToInt32 (reader ["Wellbeeing"]),
								SatisfyAim = Convert.ToInt32 (reader ["SatisfyAim"]),
								Duration = Convert.ToInt32 (reader ["Duration"]),
								IsDone = Convert.ToBoolean (reader ["IsDone"]),
								LastRelevantChange = reader ["LastRelevantChange"] != DBNull.Value ? Convert.ToDateTime(reader ["LastRelevantChange"]) : DateTime.MinValue
							};

							var realisationOfBarrierSolution = reader ["RealisationOfBarrierSolution"];
							if (realisationOfBarrierSolution != DBNull.Value)
								entry.RealisationOfBarrierSolution = Convert.ToInt32 (realisationOfBarrierSolution);							

							this._cache.Store (entry);

							return entry;
						}
					}
				}
			}
			// Returned when no row exists. A miss is not cached, so each repeated miss hits the
			// database again.
			return null;
		}



		/// <summary>
		/// Loads the specified id.
		/// </summary>
		/// <returns>
		/// The specified instance of the evaluation
		/// </returns>
		/// <param name='Id'>
		/// Id of the evaluation
		/// </param>
		public Evaluation Load (int Id)
		{
			Evaluation cachedItem = this._cache.FirstOrDefault<Evaluation>(x => x.Id == Id); 
			if (cachedItem != null) {
				return cachedItem;
			}

			var sql = "SELECT Id, IdUser, Duration, TimeframeId, Wellbeeing, SatisfyAim, IsDone, RealisationOfBarrierSolution, LastRelevantChange FROM Evaluation WHERE Id = @Id";
			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.AddWithValue ("@Id", Id);
					using (var reader = command.ExecuteReader()) {
						while (reader.Read()) {		
							var entry = new ProxyEvaluation(this.TimeframeProvider) {
								Id = Convert.ToInt32 (reader ["Id"]),
								IdUser = Convert.ToInt32 (reader ["IdUser"]),
								TimeframeId = Convert.ToInt32 (reader ["TimeframeId"]),
								Wellbeeing = Convert.ToInt32 (reader ["Wellbeeing"]),
								SatisfyAim = Convert.ToInt32 (reader ["SatisfyAim"]),
								Duration = Convert.ToInt32 (reader ["Duration"]),
								IsDone = Convert.ToBoolean (reader ["IsDone"]),
								LastRelevantChange = reader ["LastRelevantChange"] != DBNull.Value ? Convert.ToDateTime (reader ["LastRelevantChange"]) : DateTime.MinValue
							};

							var realisationOfBarrierSolution = reader ["RealisationOfBarrierSolution"];
							if (realisationOfBarrierSolution != DBNull.Value)
								entry.RealisationOfBarrierSolution = Convert.ToInt32 (realisationOfBarrierSolution);							
							
							this._cache.Store (entry);

							return entry;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Saves the specified item.
		/// </summary>
		/// <returns>
		/// The saved item.
		/// </returns>
		/// <param name='item'>
		/// Item to save
		/// </param>
		public Evaluation Save (Evaluation item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			// Insert and Update both read Timeframe.Id, so a null Timeframe is rejected before any
			// SQL runs.
			if (item.Timeframe == null)
				throw new ArgumentNullException("item.Timeframe");

			if (item.Id.HasValue) {
				item = Update (item);
			} else {
				item = Insert (item);
			}

			// Both new and updated items go into the cache, which keeps later Load(int) and
			// LoadByTimeframe calls from reading stale data.
			this._cache.Store (item);

			return item;
		}

		#endregion
		
		#region CRUD Implementation

		private Evaluation Insert (Evaluation item)
		{
			var sql = "INSERT INTO Evaluation (IdUser, TimeframeId, Wellbeeing, IsDone, SatisfyAim, RealisationOfBarrierSolution, Duration, LastRelevantChange) " 
				+ "VALUES (@IdUser, @TimeframeId, @Wellbeeing, @IsDone, @SatisfyAim, @RealisationOfBarrierSolution, @Duration, @LastRelevantChange); SELECT last_insert_rowid();";

			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.Add (new SqliteParameter ("@IdUser", item.IdUser));
					command.Parameters.Add (new SqliteParameter ("@TimeframeId", item.Timeframe.Id));
					command.Parameters.Add (new SqliteParameter ("@Wellbeeing", item.Wellbeeing));
					command.Parameters.Add (new SqliteParameter ("@SatisfyAim", item.SatisfyAim));
					command.Parameters.Add (new SqliteParameter ("@IsDone", item.IsDone));
					command.Parameters.Add (new SqliteParameter ("@Duration", item.Duration));
					command.Parameters.Add (new SqliteParameter ("@RealisationOfBarrierSolution", item.RealisationOfBarrierSolution));
					command.Parameters.Add (new SqliteParameter ("@LastRelevantChange", DateTime.Now));
					// ExecuteScalar returns the result of the trailing last_insert_rowid(), which
					// is the new row's key. The stored timestamp and the item's timestamp come
					// from two separate DateTime.Now calls, so they can differ slightly.
					item.Id = Convert.ToInt32 (command.ExecuteScalar ());
					item.LastRelevantChange = DateTime.Now;
				}
				conn.Close ();
			}

			return item;
		}
		
		private Evaluation Update (Evaluation item)
		{
			var sql = "UPDATE Evaluation SET IdUser = @IdUser, TimeframeId = @TimeframeId, IsDone = @IsDone, Duration = @Duration, Wellbeeing = @Wellbeeing, "
				+ "SatisfyAim = @SatisfyAim, RealisationOfBarrierSolution = @RealisationOfBarrierSolution, LastRelevantChange = @LastRelevantChange WHERE Id = @Id;"; 

			using (var conn = new SqliteConnection(this.Connection.ConnectionString)) {
				conn.Open ();
				using (var command = new SqliteCommand(sql, conn)) {
					command.Parameters.Add (new SqliteParameter ("@Id", item.Id));
					command.Parameters.Add (new SqliteParameter ("@IdUser", item.IdUser));
					command.Parameters.Add (new SqliteParameter ("@TimeframeId", item.Timeframe.Id));
					command.Parameters.Add (new SqliteParameter ("@Wellbeeing", item.Wellbeeing));
					command.Parameters.Add (new SqliteParameter ("@SatisfyAim", item.SatisfyAim));
					command.Parameters.Add (new SqliteParameter ("@Duration", item.Duration));
					command.Parameters.Add (new SqliteParameter ("@IsDone", item.IsDone));
					command.Parameters.Add (new SqliteParameter ("@RealisationOfBarrierSolution", item.RealisationOfBarrierSolution));
					// LastRelevantChange is refreshed on every update, whatever fields actually
					// changed. If no row has this Id, nothing is updated and no error is raised.
					command.Parameters.Add (new SqliteParameter ("@LastRelevantChange", DateTime.Now));
					command.ExecuteNonQuery ();
					item.LastRelevantChange = DateTime.Now;
				}
				conn.Close ();
			}

			return item;
		}
		#endregion
	}
}
