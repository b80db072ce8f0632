/*
 * Stores, loads and versions timeframe templates in SQLite, keeping a shared cache in front of the
 * database. Save either rewrites a row in place or, when a saved template was last changed on an
 * earlier day and has relevant changes, inserts a new row whose Master column points at the first
 * row of that chain. The load methods group rows by that Master link, so each result carries its
 * sibling rows as History. A flag set after a full load lets later full and per-week loads be
 * answered from the cache until the cache is cleared for TimeframeTemplate. Each database
 * operation opens its own connection from the stored connection string, and task links live in a
 * separate table that is rewritten after every insert or update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Ixvirio.DbWatcher;
using Ixvirio.Model;
using Ixvirio.Persistence.Sqlite.Proxy;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.Source.Model;
using Ixvirio.Source.Android.Source.Persistence;
using Mono.Data.Sqlite;
using Melsalor.Statistics.Balance;

namespace Ixvirio.Persistence.Sqlite
{
	public class ContextTimeframeTemplate : IContextTimeframeTemplate, ITimeframeTemplateProvider, ITimeframeTemplateSyncProvider, IBalanceItemProvider, IUserUpdater
	{
		private readonly ISqliteConnection _connection;

		private readonly IWatcher _watcher;

		private readonly ITaskProvider _taskProvider;

		private readonly ISectionProvider _sectionProvider;

		private readonly IBarrierProvider _barrierProvider;

		private readonly IAimProvider _aimProvider;

		private readonly IWeekTemplateProvider _weekTemplateProvider;

		/// <summary>
		/// Set to true at the end of the parameterless Load and reset by OnCacheCleared; while it
		/// is true and the cache holds any TimeframeTemplate, both Load() and Load(WeekTemplate,
		/// DateTime) answer from the cache instead of querying.
		/// </summary>
		private bool _completlyLoaded;

		/// <summary>
		/// Process-wide cache instance; the constructor subscribes to its CacheCleared event to
		/// keep _completlyLoaded in step with it.
		/// </summary>
		private readonly ICacheManager _cache = CacheManager.Instance();

		/// <summary>
		/// Every argument is required and a null one throws ArgumentNullException; the constructor
		/// then registers this instance with the watcher and hooks the cache event.
		/// </summary>
		internal ContextTimeframeTemplate(ISqliteConnection connection, IWatcher watcher, ITaskProvider taskProvider, ISectionProvider sectionProvider, IBarrierProvider barrierProvider, IAimProvider aimProvider)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			if (watcher == null)
			{
				throw new ArgumentNullException("watcher");
			}

			if (taskProvider == null)
			{
				throw new ArgumentNullException("taskProvider");
			}

			if (sectionProvider == null)
			{
				throw new ArgumentNullException("sectionProvider");
			}

			if (barrierProvider == null)
			{
				throw new ArgumentNullException("barrierProvider");
			}

			if (aimProvider == null)
			{
				throw new ArgumentNullException("aimProvider");
			}

			_watcher = watcher;
			_connection = connection;
			_taskProvider = taskProvider;
			_sectionProvider = sectionProvider;
			_barrierProvider = barrierProvider;
			_aimProvider = aimProvider;
			// Built here, not injected, and handed to every proxy made by New and Read, as well as
			// used by Get to find the active week template.
			_weekTemplateProvider = new ContextWeekTemplate(_connection, _watcher, this);

			_watcher.SetStructure(this);

			_cache.CacheCleared += OnCacheCleared;
		}

		/// <summary>
		/// Only a clear of the TimeframeTemplate type matters; afterwards the next full Load goes
		/// back to the database.
		/// </summary>
		private void OnCacheCleared(Type type)
		{
			if (type == typeof (TimeframeTemplate))
			{
				_completlyLoaded = false;
			}
		}

		public void UpdateUser(int newUserId)
		{
		}

		public void Rollback()
		{
		}

		/// <summary>
		/// Both tables are emptied on the same connection, templates first and then their task
		/// links.
		/// </summary>
		public void DeleteAll()
		{
			string query = "DELETE FROM TimeframeTemplate";

			using (var connection = new SqliteConnection(_connection.ConnectionString))
			{
				connection.Open();

				using (var command = new SqliteCommand(query, connection))
				{
					command.ExecuteNonQuery();
				}

				query = "DELETE FROM TimeframeTemplateTasks";

				using (var command = new SqliteCommand(query, connection))
				{
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// The week template must already have an id, because that id is written into
		/// WeekTemplateId. The proxy has no id yet, so a later Save inserts it; it is cached before
		/// it is ever saved.
		/// </summary>
		public TimeframeTemplate New(WeekTemplate template)
		{
			if (!template.Id.HasValue)
			{
				throw new InvalidOperationException("WeekTemplate must have an entry in sqlite database before you can create a new timeframe template!");
			}

			var tt = new ProxyTimeframeTemplate(_taskProvider, _sectionProvider, _barrierProvider, _aimProvider, _weekTemplateProvider);

			tt.WeekTemplate = template;
			tt.WeekTemplateId = template.Id.Value;
			tt.Version = DateTime.Now;
			tt.IsDeleted = false;

			_cache.Store(tt);

			return tt;
		}

		/// <summary>
		/// Takes the week template, Begin, End, aim, barrier, section and Tasks from the source;
		/// the result has no id, so saving it inserts a new row.
		/// </summary>
		public TimeframeTemplate Copy(TimeframeTemplate template)
		{
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}

			var tt = New(template.WeekTemplate);
			tt.Begin = template.Begin;
			tt.End = template.End;
			tt.AimId = template.AimId;
			tt.BarrierId = template.BarrierId;
			tt.SectionId = template.SectionId;
			tt.Tasks = template.Tasks;

			_cache.Store(tt);

			return tt;
		}

		/// <summary>
		/// Returns null for anything that is not a ProxyTimeframeTemplate. Example: a template with
		/// Id 7 and no master, last changed yesterday and edited today with relevant changes, is
		/// saved as a new row with MasterId 7; a second edit the same day then updates that new row
		/// in place, because its LastChange is today. A template that has never been saved gets
		/// today's date as LastChange and is inserted.
		/// </summary>
		public TimeframeTemplate Save(TimeframeTemplate template)
		{
			var tTemplate = template as ProxyTimeframeTemplate;

			if (tTemplate == null)
			{
				return null;
			}

			// Unresolve runs before any field is read for writing.
			tTemplate.Unresolve();

			if (tTemplate.Id.HasValue)
			{
				if (tTemplate.LastChange.Date != DateTime.Now.Date && tTemplate.HasRelevantChanges())
				{
					var nTemplate = New(tTemplate.WeekTemplate);

					nTemplate.ReminderDurationMinutes = tTemplate.ReminderDurationMinutes;
					nTemplate.Section = tTemplate.Section;
					nTemplate.SectionId = tTemplate.SectionId;
					nTemplate.Tasks = new List<Task>();
					nTemplate.Title = tTemplate.Title;
					nTemplate.Barrier = tTemplate.Barrier;
					nTemplate.BarrierId = tTemplate.BarrierId;
					nTemplate.Aim = tTemplate.Aim;
					nTemplate.AimId = tTemplate.AimId;
					nTemplate.Begin = tTemplate.Begin;
					nTemplate.End = tTemplate.End;
					nTemplate.Version = DateTime.Now;
					nTemplate.IsDeleted = tTemplate.IsDeleted;
					nTemplate.LastChange = DateTime.Now.Date;

					// MasterId null or 0 marks the original row, so the original's own id becomes
					// the master. A later version such as Id 9 with MasterId 7 passes 7 on, which
					// keeps every version of a chain pointing at the same first row.
					if (tTemplate.MasterId != null && tTemplate.MasterId != 0)
					{
						nTemplate.MasterId = tTemplate.MasterId;
					}
					else
					{
						nTemplate.MasterId = tTemplate.Id.Value;
					}

					// The tasks go into the fresh list created above, so the new version gets its
					// own list rather than the old template's.
					foreach (Task t in tTemplate.Tasks)
					{
						nTemplate.Tasks.Add(t);
					}

					// The old row is left as it is; only the new version is written.
					return Insert(ApplyCorrections(nTemplate));
				}

				return Update(ApplyCorrections(tTemplate));
			}

			tTemplate.LastChange = DateTime.Now.Date;
			return Insert(ApplyCorrections(tTemplate));
		}

		/// <summary>
		/// Both statements run as one command, and ExecuteScalar yields the value of the trailing
		/// SELECT last_insert_rowid(), which becomes the item's id. Task links can only be written
		/// after that id exists.
		/// </summary>
		private TimeframeTemplate Insert(TimeframeTemplate item)
		{
			string query = "\r\n                INSERT INTO TimeframeTemplate \r\n                    (WeekTemplateId, DayOfWeek, Title, Begin, End, AimId, BarrierId, Master, Version, SectionId, IsActive, IsDeleted, LastChange, LastRelevantChange) \r\n                VALUES \r\n                    (@WeekTemplateId, @DayOfWeek, @Title, @Begin, @End, @AimId, @BarrierId, @Master, @Version, @SectionId, @IsActive, @IsDeleted, @LastChange, @LastRelevantChange);\r\n\r\n                SELECT last_insert_rowid();";

			using (var connection = new SqliteConnection(_connection.ConnectionString))
			{
				connection.Open();

				using (var command = new SqliteCommand(query, connection))
				{
					command.Parameters.AddWithValue("@WeekTemplateId", item.WeekTemplateId);
					command.Parameters.AddWithValue("@DayOfWeek", (int) item.Day);
					command.Parameters.AddWithValue("@Title", item.Title);
					command.Parameters.AddWithValue("@Begin", item.Begin);
					command.Parameters.AddWithValue("@End", item.End);
					// The aim and barrier ids come from the Aim and Barrier objects, so null is
					// written whenever the object is not set, whatever AimId or BarrierId hold.
					command.Parameters.AddWithValue("@AimId", item.Aim == null ? null : item.Aim.Id);
					command.Parameters.AddWithValue("@BarrierId", item.Barrier == null ? null : item.Barrier.Id);
					command.Parameters.AddWithValue("@Master", item.MasterId);
					command.Parameters.AddWithValue("@Version", item.Version);
					command.Parameters.AddWithValue("@IsActive", item.IsActive);
					command.Parameters.AddWithValue("@SectionId", item.SectionId);
					command.Parameters.AddWithValue("@IsDeleted", item.IsDeleted);
					command.Parameters.AddWithValue("@LastChange", item.LastChange);
					// LastRelevantChange is always the moment of insertion, not a value taken from
					// the item.
					command.Parameters.AddWithValue("@LastRelevantChange", DateTime.Now);
					
					item.Id = Convert.ToInt32(command.ExecuteScalar().ToString());
				}
			}

			SaveTaskReference(item);

			_cache.Store(item);

			return item;
		}

		/// <summary>
		/// Master, Version and IsActive are not in the SET list, so they keep the values written at
		/// insert. LastChange in the row becomes today's date, while the item's own LastChange is
		/// left unchanged.
		/// </summary>
		private TimeframeTemplate Update(TimeframeTemplate item)
		{
			string query = "UPDATE TimeframeTemplate SET WeekTemplateId = @WeekTemplateId, LastChange = @LastChange, SectionId = @SectionId, DayOfWeek = @DayOfWeek, Title = @Title, Begin = @Begin, End = @End, AimId = @AimId, BarrierId = @BarrierId, IsDeleted = @IsDeleted WHERE Id = @Id";

			using (var connection = new SqliteConnection(_connection.ConnectionString))
			{
				connection.Open();

				using (var command = new SqliteCommand(query, connection))
				{
					command.Parameters.AddWithValue("@Id", item.Id);
					command.Parameters.AddWithValue("@WeekTemplateId", item.WeekTemplateId);
					command.Parameters.AddWithValue("@DayOfWeek", (int) item.Day);
					command.Parameters.AddWithValue("@Title", item.Title);
					command.Parameters.AddWithValue("@Begin", item.Begin);
					command.Parameters.AddWithValue("@End", item.End);
					command.Parameters.AddWithValue("@AimId", item.Aim == null ? null : item.Aim.Id);
					command.Parameters.AddWithValue("@BarrierId", item.Barrier == null ? null : item.Barrier.Id);
					command.Parameters.AddWithValue("@SectionId", item.SectionId);
					command.Parameters.AddWithValue("@IsDeleted", item.IsDeleted);
					command.Parameters.AddWithValue("@LastChange", DateTime.Now.Date);
					command.Parameters.AddWithValue("@LastRelevantChange", DateTime.Now);

					command.ExecuteNonQuery();
				}
			}

			SaveTaskReference(item);

			_cache.Store(item);

			return item;
		}

		/// <summary>
		/// Replaces the template's links wholesale: all existing rows for the id are deleted, then
		/// one row is inserted per task in item order. Items without an id are skipped, since no
		/// link row could reference them.
		/// </summary>
		private void SaveTaskReference(TimeframeTemplate item)
		{
			if (!item.Id.HasValue)
			{
				return;
			}

			string query = "DELETE FROM TimeframeTemplateTasks WHERE TemplateId = @TemplateId";

			using (var connection = new SqliteConnection(_connection.ConnectionString))
			{
				connection.Open();

				using (var command = new SqliteCommand(query, connection))
				{
					command.Parameters.AddWithValue("@TemplateId", item.Id);
					command.ExecuteNonQuery();
				}

				query = "INSERT INTO TimeframeTemplateTasks (TemplateId, TaskId) VALUES (@TemplateId, @TaskId)";

				foreach (Task t in item.Tasks)
				{
					using (var command = new SqliteCommand(query, connection))
					{
						command.Parameters.AddWithValue("@TemplateId", item.Id);
						command.Parameters.AddWithValue("@TaskId", t.Id);

						command.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// The cache is checked first. On a miss the row is read and corrected by Read; if no row
		/// matches, the result is null. Tasks are loaded from the task provider only when the
		/// template's Tasks list is empty.
		/// </summary>
		public TimeframeTemplate Load(int id)
		{
			TimeframeTemplate tTemplate = _cache.FirstOrDefault<TimeframeTemplate>(x => x.Id == id);

			if (tTemplate != null)
			{
				return tTemplate;
			}

			string query = "SELECT Id, SectionId, WeekTemplateId, DayOfWeek, Title, Begin, End, AimId, BarrierId, Master, Version, IsDeleted, LastChange, LastRelevantChange FROM TimeframeTemplate WHERE Id = @Id";

			using (var connection = new SqliteConnection(_connection.ConnectionString))
			{
				connection.Open();

				using (var command = new SqliteCommand(query, connection))
				{
					command.Parameters.AddWithValue("@Id", id);

					using (var reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							tTemplate = Read(reader);
						}
					}
				}
			}

			if (tTemplate != null && !tTemplate.Tasks.Any())
			{
				foreach (Task t in _taskProvider.Load(tTemplate))
				{
					tTemplate.Tasks.Add(t);
				}
			}

			_cache.Store(tTemplate);

			return tTemplate;
		}

		/// <summary>
		/// Groups rows into version chains. Example: rows 3 (master 0), 5 (master 3) and 8 (master
		/// 3) give one result, row 3, with History [5, 8]. If row 3 is absent, the first orphan
		/// met, row 5, gathers all rows with master 3; the one with the newest Version, say 8, is
		/// returned with History [5]. When row 8 is reached, list already holds an entry with
		/// master 3, so it is skipped.
		/// </summary>
		public IEnumerable<TimeframeTemplate> Load()
		{
			// Returns everything the cache holds for the type, without regrouping.
			if (_completlyLoaded && _cache.Any<TimeframeTemplate>())
			{
				return _cache.GetAll<TimeframeTemplate>();
			}

			var rawList = new List<TimeframeTemplate>();

			string query = "SELECT Id, SectionId, WeekTemplateId, DayOfWeek, Title, Begin, End, AimId, BarrierId, Master, Version, IsDeleted, LastChange, LastRelevantChange FROM TimeframeTemplate";

			using (var connection = new SqliteConnection(_connection.ConnectionString))
			{
				connection.Open();

				using (var command = new SqliteCommand(query, connection))
				{
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							TimeframeTemplate tt = Read(reader);
							rawList.Add(tt);
						}
					}
				}
			}

			var list = new List<TimeframeTemplate>();

			foreach (TimeframeTemplate item in rawList)
			{
				if (!item.MasterId.HasValue || item.MasterId.Value == 0)
				{
					item.History = rawList.Where(x => x.MasterId != null && x.MasterId == item.Id).ToList();

					list.Add(item);
					// Only the entries returned here are stored in the cache; rows that appear
					// only in some History are not stored by this method.
					_cache.Store(item);
				}
				else if (!rawList.Exists(x => x.Id == item.MasterId) && list.All(x => x.MasterId != item.MasterId))
				{
					List<TimeframeTemplate> clonedItems = rawList.Where(x => x.MasterId == item.MasterId).ToList();

					if (clonedItems.Count != 0)
					{
						TimeframeTemplate latest = clonedItems.OrderByDescending(x => x.Version).First();

						latest.History = clonedItems.Where(x => x.Id != latest.Id).ToList();
						list.Add(latest);
						_cache.Store(latest);
					}
				}
			}

			_completlyLoaded = true;

			return list;
		}

		public IEnumerable<TimeframeTemplate> Load(WeekTemplate template)
		{
			return Load(template, DateTime.Now);
		}

		/// <summary>
		/// Uses the same grouping as the full load, limited to one week template and to rows whose
		/// Version is not later than the given one. Results from the database are neither cached
		/// nor mark the data as completely loaded.
		/// </summary>
		public IEnumerable<TimeframeTemplate> Load(WeekTemplate template, DateTime version)
		{
			if (!template.Id.HasValue)
			{
				throw new InvalidOperationException("WeekTemplate has no database entry!");
			}

			if (_completlyLoaded && _cache.Any<TimeframeTemplate>())
			{
				return _cache.Where<TimeframeTemplate>(x => x.WeekTemplateId == template.Id && x.Version <= version);
			}

			var rawList = new List<TimeframeTemplate>();

			string query = "SELECT Id, SectionId, WeekTemplateId, DayOfWeek, Title, Begin, End, AimId, BarrierId, Master, Version, IsDeleted, LastChange, LastRelevantChange FROM TimeframeTemplate WHERE WeekTemplateId = @WeekTemplateId AND Version <= @Version";

			using (var connection = new SqliteConnection(_connection.ConnectionString))
			{
				connection.Open();

				using (var command = new SqliteCommand(query, connection))
				{
					command.Parameters.AddWithValue("@WeekTemplateId", template.Id);
					// default(DateTime) counts as no version given, so the query then takes every
					// row up to now.
					command.Parameters.AddWithValue("@Version", version == default(DateTime) ? DateTime.Now : version);

					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							rawList.Add(Read(reader));
						}
					}
				}
			}

			var list = new List<TimeframeTemplate>();

			foreach (TimeframeTemplate item in rawList)
			{
				if (!item.MasterId.HasValue || item.MasterId.Value == 0)
				{
					item.History = rawList.Where(x => x.MasterId != null && x.MasterId == item.Id).ToList();

					list.Add(item);
				}
				else if (!rawList.Exists(x => x.Id == item.MasterId) && !list.Any(x => x.MasterId == item.MasterId))
				{
					List<TimeframeTemplate> clonedItems = rawList.Where(x => x.MasterId == item.MasterId).ToList();

					if (clonedItems.Count != 0)
					{
						TimeframeTemplate latest = clonedItems.OrderByDescending(x => x.Version).First();

						latest.History = clonedItems.Where(x => x.Id != latest.Id).ToList();
						list.Add(latest);
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Clamps a timeframe to a single day: if End is before Begin or falls on another day of
		/// the year, End becomes 23:55 on Begin's date. Example: Begin Monday 22:00 and End Tuesday
		/// 01:00 give End Monday 23:55.
		/// </summary>
		private TimeframeTemplate ApplyCorrections(TimeframeTemplate item)
		{
			if (item.Begin > item.End || item.Begin.DayOfYear != item.End.DayOfYear)
			{
				item.End = item.Begin.Date.AddHours(23).AddMinutes(55);
			}

			return item;
		}

		/// <summary>
		/// Null SectionId, AimId, BarrierId and Master columns become 0, which is why the load
		/// methods treat a MasterId of 0 as an original row.
		/// </summary>
		private TimeframeTemplate Read(SqliteDataReader reader)
		{
			var tTemplate = new ProxyTimeframeTemplate(Convert.ToInt32(reader["Id"].ToString()), _taskProvider, _sectionProvider, _barrierProvider, _aimProvider, _weekTemplateProvider);

			tTemplate.WeekTemplateId = Convert.ToInt32(reader["WeekTemplateId"]);
			tTemplate.Title = reader["Title"].ToString();
			tTemplate.Begin = Convert.ToDateTime(reader["Begin"]);
			tTemplate.End = Convert.ToDateTime(reader["End"]);
			tTemplate.SectionId = reader["SectionId"] != DBNull.Value ? Convert.ToInt32(reader["SectionId"]) : 0;
			tTemplate.AimId = reader["AimId"] != DBNull.Value ? Convert.ToInt32(reader["AimId"]) : 0;
			tTemplate.BarrierId = reader["BarrierId"] != DBNull.Value ? Convert.ToInt32(reader["BarrierId"]) : 0;
			tTemplate.MasterId = reader["Master"] != DBNull.Value ? Convert.ToInt32(reader["Master"]) : 0;
			tTemplate.Version = Convert.ToDateTime(reader["Version"]);
			// The column's text must read True or False, or Convert.ToBoolean throws
			// FormatException.
			tTemplate.IsDeleted = Convert.ToBoolean(reader["IsDeleted"].ToString());
			tTemplate.LastChange = Convert.ToDateTime(reader["LastChange"]);

			tTemplate.LastChange = Convert.ToDateTime(reader["LastRelevantChange"]);

			// These original values are captured before ApplyCorrections, so they reflect the
			// stored Begin and End rather than the corrected End.
			tTemplate.OriginalDayOfWeek = tTemplate.Begin.DayOfWeek;
			tTemplate.OriginalDuration = tTemplate.End - tTemplate.Begin;
			tTemplate.OriginalSectionId = tTemplate.SectionId;

			return ApplyCorrections(tTemplate);
		}

		/// <summary>
		/// Throws Android's Resources.NotFoundException when neither the cache nor the database has
		/// the id.
		/// </summary>
		public void Delete(int id)
		{
			TimeframeTemplate template = Load(id);

			if (template == null)
			{
				throw new Resources.NotFoundException("TimeframeTemplate not found!");
			}

			Delete(template);
		}

		/// <summary>
		/// Deletion is a flag set through Save, so it follows Save's rules and may write a new
		/// version row instead of updating the existing one.
		/// </summary>
		public void Delete(TimeframeTemplate item)
		{
			item.IsDeleted = true;

			Save(item);
		}

		/// <summary>
		/// Builds one non-deleted balance item per timeframe template of the active week template,
		/// using the current version's section and its End minus Begin as duration. An empty list
		/// comes back when there is no active week template or it has no templates.
		/// </summary>
		public IEnumerable<BalanceItem> Get(DateTime from, DateTime to)
		{
			return _weekTemplateProvider.LoadActive()?.TimeframeTemplates?.Where(x => !x.Current.IsDeleted).Select(x => new BalanceItem(x.Current.SectionId, x.Current.End - x.Current.Begin, false)).ToList() ?? new List<BalanceItem>();
		}

	    /// <summary>
	    /// Returns every row as its own item, with no grouping into versions and no cache lookup,
	    /// each still passed through Read and so corrected by ApplyCorrections.
	    /// </summary>
	    public IEnumerable<TimeframeTemplate> LoadForSync()
	    {
            var rawList = new List<TimeframeTemplate>();

            string query = "SELECT Id, SectionId, WeekTemplateId, DayOfWeek, Title, Begin, End, AimId, BarrierId, Master, Version, IsDeleted, LastChange, LastRelevantChange FROM TimeframeTemplate";

            using (var connection = new SqliteConnection(_connection.ConnectionString))
            {
                connection.Open();

                using (var command = new SqliteCommand(query, connection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            rawList.Add(Read(reader));
                        }
                    }
                }
            }

            return rawList;
        }
	}
}
