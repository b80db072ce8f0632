/*
 * Keeps sections in the SQLite Section table and mirrors them in the shared cache manager. Each
 * operation opens its own SqliteConnection from the configured connection string, runs one
 * parameterized command, then disposes it. The parameterless Load reads the whole table into the
 * cache and sets _completlyLoaded; later reads come from the cache while that flag is set and the
 * cache holds sections. Save and InsertBackup write, clear the section cache and reload, so
 * callers get the instances held in the cache. DeleteAll and any cache clear for Section reset the
 * flag, forcing the next read back to the table.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.Util;
using Ixvirio.DbWatcher;
using Ixvirio.Persistence.Sqlite.Proxy;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.Source.Persistence;
using Mono.Data.Sqlite;
using Section = Ixvirio.Model.Section;

#endregion

namespace Ixvirio.Persistence.Sqlite {
	public class ContextSection : IContextSection, ISectionProvider, IUserUpdater {
		private readonly ISqliteConnection Connection;
		private readonly ICacheManager _cache = CacheManager.Instance();
		private readonly IContextColor ContextColor;
		private readonly IWatcher Watcher;
		/// <summary>
		/// True only after a full table read in Load; DeleteAll and OnCacheCleared set it back to
		/// false, and Load(int) relies on it to decide whether to read first.
		/// </summary>
		private bool _completlyLoaded;

		#region Constructor

		internal ContextSection( ISqliteConnection connection, IContextColor contextColor, IWatcher watcher) {
			if ( connection == null )
				throw new ArgumentNullException( "connection" ) ;
			if ( contextColor == null )
				throw new ArgumentNullException( "contextColor" ) ;

			// The watcher is used right away, with no null check, so a null watcher throws
			// NullReferenceException here.
			this.Watcher = watcher ;
			this.Connection = connection ;
			this.ContextColor = contextColor ;
			// Registering this instance lets the watcher reach the section structure before any
			// load has run.
			this.Watcher.SetStructure( this ) ;
			// Subscribing here keeps _completlyLoaded in step with the cache: once Section entries
			// are cleared elsewhere, the next Load goes back to the table.
			_cache.CacheCleared += this.OnCacheCleared ;
		}

		#endregion

		#region IUserUpdater Members

		/// <summary>
		/// There is no WHERE clause, so every Section row is moved to newUserId, system sections
		/// included, and so is every cached section.
		/// </summary>
		public void UpdateUser( int newUserId) {
			String strSql = "UPDATE "
			                + "Section "
			                + "SET IdUser = @IdUser" ;
			using ( SqliteConnection connection = new SqliteConnection( this.Connection.ConnectionString ) ) {
				connection.Open() ;
				using ( SqliteCommand command = new SqliteCommand( strSql, connection ) ) {
					command.Parameters.AddWithValue( "@IdUser", newUserId ) ;
					command.ExecuteNonQuery() ;
				}
			}
			// Cached sections are changed in place so the cache matches the table without a
			// reload.
			foreach ( Section section in this._cache.GetAll<Section>() )
				section.IdUser = newUserId ;
		}

		#endregion

		#region IContextSection Members

		private void OnCacheCleared( Type type ) {
			// Clears of other cached types are ignored; only a Section clear marks the data as no
			// longer fully loaded.
			if ( type == typeof( Section ) )
				_completlyLoaded = false ;
		}

		public void InsertBackup(Section[] items) {
			foreach ( Section section in items ) {
				// The explicit Id column keeps the backed-up key, so parent references among
				// restored rows stay valid. Remind is not in the column list, so the table's
				// default applies, and LastRelevantChange is stamped with the restore time instead
				// of the backup's value.
				string strSql =
					"INSERT INTO Section (Id, IdParent, IdColor, IdUser, Bezeichnung, Notizen, Deleted, DefaultEvaluate, DaysPerWeek, HoursPerDay, IsSystemSection, LastRelevantChange) VALUES (@Id, @IdParent, @IdColor, @IdUser, @Bezeichnung, @Notizen, @Deleted, @DefaultEvaluate, @DaysPerWeek, @HoursPerDay, @IsSystemSection, @LastRelevantChange); SELECT last_insert_rowid();";
				using ( SqliteConnection connection = new SqliteConnection( Connection.ConnectionString ) ) {
					connection.Open() ;
					using ( SqliteCommand command = new SqliteCommand( strSql, connection ) ) {
						object sectionParentId = DBNull.Value ;
						// A parent must already carry an Id; reading Id.Value on a parent without
						// one throws InvalidOperationException.
						if ( section.Parent != null )
							sectionParentId = section.Parent.Id.Value ;
						command.Parameters.Add( new SqliteParameter( "@Id", section.Id ) ) ;
						command.Parameters.Add( new SqliteParameter( "@IdParent", sectionParentId ) ) ;
						command.Parameters.Add( new SqliteParameter( "@IdColor", section.Color.Id ) ) ;
						command.Parameters.Add( new SqliteParameter( "@IdUser", section.IdUser ) ) ;
						command.Parameters.Add( new SqliteParameter( "@Bezeichnung", section.Bezeichnung ) ) ;
						command.Parameters.Add( new SqliteParameter( "@Notizen", section.Notizen ) ) ;
						command.Parameters.Add( new SqliteParameter( "@Deleted", section.Deleted ) ) ;
						command.Parameters.Add( new SqliteParameter( "@DefaultEvaluate", section.DefaultEvaluate ) ) ;
						command.Parameters.Add( new SqliteParameter( "@DaysPerWeek", section.DaysPerWeek ) ) ;
						command.Parameters.Add( new SqliteParameter( "@HoursPerDay", section.HoursPerDay ) ) ;
						command.Parameters.Add( new SqliteParameter( "@IsSystemSection", section.IsSystemSection ) ) ;
						command.Parameters.Add( new SqliteParameter( "@LastRelevantChange", DateTime.Now ) ) ;
						command.ExecuteNonQuery() ;
					}
					connection.Close() ;
				}
			}
			// The cache is cleared first so that Load reads the new rows too.
			this._cache.Clear<Section>() ;
			this.Load() ;
		}

		public void DeleteAll() {
			// No WHERE clause, so the whole Section table is emptied.
			String strSql = "DELETE FROM Section;" ;
			using (SqliteConnection connection = new SqliteConnection(this.Connection.ConnectionString)) {
				connection.Open() ;
				using (SqliteCommand command = new SqliteCommand(strSql, connection)) {
					command.ExecuteNonQuery() ;
				}
				connection.Close() ;
			}
			// Resetting the flag and clearing the cache make the next Load read the now-empty
			// table instead of returning stale sections.
			_completlyLoaded = false;
			this._cache.Clear<Section>() ;
		}

		public Section New() {
			// The proxy is not stored yet and has no Id, so passing it to Save routes it to
			// Insert. It belongs to the authenticated user and defaults to being evaluated.
			return new ProxySection( this, this.ContextColor ) { IdUser = this.Connection.IdAuthUser, DefaultEvaluate = true} ;
		}

		public IEnumerable<Section> Load() {
            IEnumerable<Section> cachedSections = this._cache.GetAll<Section>();
			// The cache is returned only when a full load has happened and it is non-empty; an
			// empty cache always falls through to the table, even with the flag set.
			if ( _completlyLoaded && cachedSections != null && cachedSections.Any() )
				return cachedSections ;

            List<Section> items = new List<Section>() ;
			string strSql =
                "SELECT Id, IdUser, Bezeichnung, Notizen, Deleted, IdColor, IdParent, DefaultEvaluate, DaysPerWeek, HoursPerDay, Remind, IsSystemSection, LastRelevantChange FROM Section";
			using (SqliteConnection connection = new SqliteConnection(this.Connection.ConnectionString)) {
				connection.Open() ;
				using (SqliteCommand command = new SqliteCommand(strSql, connection)) {
					using (SqliteDataReader sqliteReader = command.ExecuteReader()) {
                        while (sqliteReader.Read()) {
                            object name = sqliteReader["Bezeichnung"];
                            Log.Warn("Section Load", "Bezeichnung (" + name + ")");
                            // Each row becomes a ProxySection that is both returned and stored in
                            // the cache, so later Load(int) calls find these instances.
                            ProxySection section = new ProxySection(this, this.ContextColor);
                            section.Id = Convert.ToInt32(sqliteReader["Id"]);
                            Log.Warn("Section Load", "Id Set");
                            section.IdUser = Convert.ToInt32(sqliteReader["IdUser"]);
                            Log.Warn("Section Load", "IdUser Set");
                            section.Bezeichnung = Convert.ToString(name);
                            Log.Warn("Section Load", "Bezeichnung Set  (" + name + ")");
                            section.Notizen = Convert.ToString(sqliteReader["Notizen"]);
                            // Deleted, IdColor and Remind are converted without a DBNull check;
                            // Convert throws InvalidCastException if one of them is NULL.
                            section.Deleted = Convert.ToBoolean(sqliteReader["Deleted"]);
                            section.Color = this.ContextColor.GetColor(Convert.ToInt32(sqliteReader["IdColor"]));
                            object daysPerWeek = sqliteReader["DaysPerWeek"];
                            // NULL in DaysPerWeek or HoursPerDay leaves the property at whatever
                            // ProxySection starts with.
                            if (daysPerWeek != DBNull.Value) {
                                Log.Warn("Section Load", "DPW: " + daysPerWeek);
                                section.DaysPerWeek = Convert.ToInt32(daysPerWeek);
                            } else {
                                Log.Warn("Section Load", "DPW: null");
                            }

                            object hoursPerDay = sqliteReader["HoursPerDay"];
                            if (hoursPerDay != DBNull.Value) {
                                Log.Warn("Section Load", "hpd: " + hoursPerDay);
                                section.HoursPerDay = Convert.ToInt32(hoursPerDay);
                            } else {
                                Log.Warn("Section Load", "hpd: null");
                            }
                            section.Remind = Convert.ToBoolean(sqliteReader["Remind"]);
                            Object isSystemSection = sqliteReader["IsSystemSection"];
                            // A NULL IsSystemSection counts as false.
                            section.IsSystemSection = isSystemSection != DBNull.Value && Convert.ToBoolean(isSystemSection);
                            // Rows with either of these names are marked as system sections even
                            // if the column says otherwise, which also keeps them out of the count
                            // in Any.
                            if (section.Bezeichnung == "Melsalor" || section.Bezeichnung == "Externer Kalender")
                                section.IsSystemSection = true;
                            Object idParent = sqliteReader["IdParent"];
                            if (idParent != DBNull.Value)
                                section.ParentId = Convert.ToInt32(idParent);
                            Object defaultEvaluate = sqliteReader["DefaultEvaluate"];
                            if (defaultEvaluate != DBNull.Value)
                                section.DefaultEvaluate =
                                    Convert.ToBoolean(defaultEvaluate);
                            Object lastRelevantChange = sqliteReader["LastRelevantChange"];
                            if (lastRelevantChange != DBNull.Value)
                                section.LastRelevantChange =
                                    Convert.ToDateTime(lastRelevantChange);
                            items.Add(section);
                            this._cache.Store<Section>(section);
                        }
                    }
				}
				connection.Close() ;
			}
			// Set only after the reader finishes; if a row throws, the flag stays false and the
			// next call reads again.
			_completlyLoaded = true;
			return items ;
		}

		public Section Load( int Id ) {
			// A miss on the cache would otherwise be ambiguous, so the whole table is loaded
			// first; after that the lookup runs on the cache only.
			if ( !_completlyLoaded )
				this.Load() ;

			return this._cache.FirstOrDefault<Section>( x => x.Id == Id ) ;
		}

        public Section Save(Model.Section item)
        {
            // Only ProxySection instances pass; any other Section subtype casts to null and is
            // rejected with ArgumentException.
            item = item as ProxySection;
            if (item == null)
                throw new ArgumentException("invalid type");

            if (item.Color == null)
                throw new ArgumentNullException("Section.Color");

            // The presence of an Id chooses the path: a section from New has none and is inserted,
            // while one read by Load has an Id and is updated.
            if (item.Id.HasValue)
                item = this.Update(item);
            else
                item = this.Insert(item);

            // Example: a new section gets Id 42 from Insert; the cache is cleared and reloaded,
            // and Load(42) returns the cached instance, which may not be the object the caller
            // passed in.
            this._cache.Clear<Model.Section>();
            this.Load();
            return this.Load(item.Id.Value);
        }

		private Section Insert(Section item) {
			string strSql =
				"INSERT INTO Section (IdParent, IdColor, IdUser, Bezeichnung, Notizen, Deleted, DefaultEvaluate, DaysPerWeek, HoursPerDay, Remind, IsSystemSection, LastRelevantChange) VALUES (@IdParent, @IdColor, @IdUser, @Bezeichnung, @Notizen, @Deleted, @DefaultEvaluate, @DaysPerWeek, @HoursPerDay, @Remind, @IsSystemSection, @LastRelevantChange); SELECT last_insert_rowid();";
			using ( SqliteConnection connection = new SqliteConnection( Connection.ConnectionString ) ) {
				connection.Open() ;
				using ( SqliteCommand command = new SqliteCommand( strSql, connection ) ) {
					object sectionParentId = DBNull.Value ;
					if ( item.Parent != null )
						sectionParentId = item.Parent.Id.Value ;
					command.Parameters.Add( new SqliteParameter( "@IdParent", sectionParentId ) ) ;
					command.Parameters.Add( new SqliteParameter( "@IdColor", item.Color.Id ) ) ;
					command.Parameters.Add( new SqliteParameter( "@IdUser", item.IdUser ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Bezeichnung", item.Bezeichnung ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Notizen", item.Notizen ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Deleted", item.Deleted ) ) ;
					command.Parameters.Add( new SqliteParameter( "@DefaultEvaluate", item.DefaultEvaluate ) ) ;
					command.Parameters.Add( new SqliteParameter( "@DaysPerWeek", item.DaysPerWeek ) ) ;
					command.Parameters.Add( new SqliteParameter( "@HoursPerDay", item.HoursPerDay ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Remind", item.Remind ) ) ;
					command.Parameters.Add( new SqliteParameter( "@IsSystemSection", item.IsSystemSection ) ) ;
					command.Parameters.Add( new SqliteParameter( "@LastRelevantChange", DateTime.Now ) ) ;
					item.LastRelevantChange = DateTime.Now ;
					// ExecuteScalar returns the result of the trailing SELECT last_insert_rowid(),
					// which is the key SQLite gave the new row.
					item.Id = Convert.ToInt32( command.ExecuteScalar() ) ; //change the id
				}

				connection.Close() ;
			}
			return item ;
		}

		private Section Update(Section item) {
			string strSql =
				"UPDATE Section SET IdParent = @IdParent, IdColor = @IdColor, Remind = @Remind, IdUser = @IdUser, Bezeichnung = @Bezeichnung, Notizen = @Notizen, Deleted = @Deleted, DefaultEvaluate = @DefaultEvaluate, DaysPerWeek = @DaysPerWeek, HoursPerDay = @HoursPerDay, IsSystemSection = @IsSystemSection, LastRelevantChange = @LastRelevantChange WHERE Id = @Id;";
			using ( SqliteConnection connection = new SqliteConnection( Connection.ConnectionString ) ) {
				connection.Open() ;
				using ( SqliteCommand command = new SqliteCommand( strSql, connection ) ) {
					command.Parameters.Add( new SqliteParameter( "@Id", item.Id ) ) ;
					if ( item.Parent == null )
						command.Parameters.Add( new SqliteParameter( "@IdParent", (object) null ) ) ;
					else
						command.Parameters.Add( new SqliteParameter( "@IdParent", item.Parent.Id ) ) ;
					command.Parameters.Add( new SqliteParameter( "@IdColor", item.Color.Id ) ) ;
					command.Parameters.Add( new SqliteParameter( "@IdUser", item.IdUser ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Bezeichnung", item.Bezeichnung ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Deleted", item.Deleted ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Notizen", item.Notizen ) ) ;
					command.Parameters.Add( new SqliteParameter( "@DefaultEvaluate", item.DefaultEvaluate ) ) ;
					command.Parameters.Add( new SqliteParameter( "@DaysPerWeek", item.DaysPerWeek ) ) ;
					command.Parameters.Add( new SqliteParameter( "@HoursPerDay", item.HoursPerDay ) ) ;
					command.Parameters.Add( new SqliteParameter( "@Remind", item.Remind ) ) ;
					command.Parameters.Add( new SqliteParameter( "@IsSystemSection", item.IsSystemSection ) ) ;
					command.Parameters.Add( new SqliteParameter( "@LastRelevantChange", DateTime.Now ) ) ;
					// An Id with no matching row changes nothing and raises no error; Save then
					// looks that Id up in the reloaded cache.
					command.ExecuteNonQuery() ;
					item.LastRelevantChange = DateTime.Now ;
				}

				connection.Close() ;
			}
			return item ;
		}

		public void Rollback() {}

        public bool Any()
        {
            // Goes through Load, so this can trigger a full table read when the cache is not fully
            // loaded.
            IEnumerable<Section> sections = this.Load();
            if (sections == null)
                return false;

            // System sections are ignored: a table holding only system sections reports false.
            return sections.Where(x => !x.IsSystemSection).Any();
        }

		#endregion
	}
}
