/*
 * Stores timeframes in a SQLite Timeframe table and keeps them in step with a calendar, where a
 * repeating timeframe is one calendar entry, keyed by its origin timeframe's id, plus an interval.
 * Reads go through a shared cache: a full Load() fills it, and _completlyLoaded marks it complete
 * until a cache clear or collection resets the flag. Load(from, to) first lets the scheduling
 * setter add dates, then maps each calendar occurrence in the range to its master, an existing
 * copy, or a newly saved copy cloned from the master. Save branches into Insert or Update, which
 * write the row and, when asked, the calendar entry, its interval and moved dates. Every database
 * step opens its own connection from the shared connection string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using libCalendar;

using Mono.Data.Sqlite;

using Ixvirio.Source.Android.Source.Persistence;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Persistence.Sqlite.Proxy;
using Ixvirio.Model;
using Ixvirio.Service;
using Ixvirio.Model.Util;
using Ixvirio.Persistence.Calendar;
using Ixvirio.DbWatcher;
using Ixvirio.Persistence.Sqlite.Classes;

using Melsalor.Statistics.Balance;

namespace Ixvirio.Persistence.Sqlite
{
    /// <summary>
    /// Serves several provider interfaces over one Timeframe table. After construction,
    /// SetNotificationProvider must run before SetWeeklyTime or SetDailyTime, and before Load(from,
    /// to) can schedule. SetEvaluationProvider must run before Get finds any timeframes to balance.
    /// </summary>
    public class ContextTimeframe : IContextTimeframe, ITimeframeProvider, ITimeframeShiftValidator, IBalanceItemProvider, IUserUpdater
    {

        #region attributes
        /// <summary>
        /// The cache instance is taken once at construction. Its clear and collection events are
        /// hooked in the constructor so that _completlyLoaded is reset. ClearCache reaches the same
        /// singleton through CacheManager.Instance() directly.
        /// </summary>
        readonly ICacheManager _cache = CacheManager.Instance();
        /// <summary>
        /// Reference to the global service layer of the task service
        /// </summary>
        private Ixvirio.Service.ITaskService TaskService;
        /// <summary>
        /// Used database connection
        /// </summary>
        private ISqliteConnection Connection;
        /// <summary>
        /// Supplies the sections that Read matches by IdSection. Every row needs a section among
        /// them, or Read throws.
        /// </summary>
        private ISectionProvider SectionProvider;
        private IAssignedTaskProvider AssignedTaskProvider;
        private IAimProvider AimProvider;
        private IBarrierProvider BarrierProvider;
        /// <summary>
        /// Passed to the SchedulingSetter built in SetNotificationProvider. It is not used directly
        /// elsewhere here.
        /// </summary>
        private IContextTask TaskContext;
        /// <summary>
        /// Assigned only by SetEvaluationProvider. Get loads all evaluations from it on every call
        /// that finds timeframes.
        /// </summary>
        private IEvaluationProvider EvaluationContext;
        /// <summary>
        /// Assigned by SetNotificationProvider. SetSchedule calls Update on it for each date the
        /// setter generates.
        /// </summary>
        private INotificationService NotificationService;
        /// <summary>
        /// Needed for setting schedulings automatically
        /// </summary>
        private SchedulingSetter SchedulingSetter;
        /// <summary>
        /// Used to check weather data has changed in the meantime
        /// </summary>
		private IWatcher Watcher;
        /// <summary>
        /// Reference to the repetition provider of the actual repetitions
        /// </summary>
        public IRepetitionProvider IntervalProvider
        {
            get
            {
                // Resolved from the RepetitionProvider singleton on every access rather than
                // injected. InsertInterval, IsValidShift and GetConflicts all go through it.
                return RepetitionProvider.GetInstance();
            }
        }
        /// <summary>
        /// Reference to the calendar provider of the actual calendar
        /// </summary>
        public ICalendarProvider CalendarProvider
        { get; private set; }
        #endregion

        #region events
        /// <summary>
        /// Fired after a repitition has been added
        /// </summary>
        public event RepetitionAdded OnItemOfRepetitionAdded;
        /// <summary>
        /// Fired after a repitition has been deleted
        /// </summary>
        public event RepetitionDeleted OnItemOfRepetitionDeleted;
        /// <summary>
        /// Fired after an element with timeframe has been deleted
        /// but the timeframe could not be found
        /// </summary>
        public event DeletmentFailed OnDeletmentFailed;
        /// <summary>
        /// Fired after an exception occurred
        /// </summary>
        public event ExceptionThrown OnExceptionThrown;
        #endregion

        #region construction
        /// <summary>
        /// Each dependency is required, and a null one throws ArgumentNullException naming the
        /// parameter. After the fields are set, the watcher receives this instance and both cache
        /// events are subscribed. Subscribing to the singleton cache's events keeps this instance
        /// reachable for as long as the cache lives.
        /// </summary>
        internal ContextTimeframe(ICalendarProvider calendarProvider,
                                  ISqliteConnection connection,
                                  IAssignedTaskProvider specifiedTaskProvider,
                                  ISectionProvider sectionProvider,
                                  IAimProvider aimProvider,
                                  IBarrierProvider barrierProvider,
                                  ITaskService taskService,
                                  IWatcher watcher,
                                  IContextTask taskContext)
        {

            if (calendarProvider == null)
            {
                throw new ArgumentNullException("calendarProvider");
            }
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (specifiedTaskProvider == null)
            {
                throw new ArgumentNullException("specifiedTaskProvider");
            }
            if (sectionProvider == null)
            {
                throw new ArgumentNullException("sectionProvider");
            }
            if (aimProvider == null)
            {
                throw new ArgumentNullException("aimProvider");
            }
            if (barrierProvider == null)
            {
                throw new ArgumentNullException("barrierProvider");
            }
            if (taskService == null)
            {
                throw new ArgumentNullException("taskService");
            }
            if (watcher == null)
            {
                throw new ArgumentNullException("watcher");
            }
            if (taskContext == null)
            {
                throw new ArgumentNullException("taskContext");
            }
            Watcher = watcher;
            Connection = connection;
            CalendarProvider = calendarProvider;
            SectionProvider = sectionProvider;
            AssignedTaskProvider = specifiedTaskProvider;
            AimProvider = aimProvider;
            BarrierProvider = barrierProvider;
            TaskContext = taskContext;
            TaskService = taskService;
            // Runs only after every field is assigned, because the watcher is handed the fully
            // built instance.
            Watcher.SetStructure(this);
            // Both the collection event and the clear event end up resetting _completlyLoaded. The
            // next Load() then queries the table instead of returning a cache that may have lost
            // timeframes.
            _cache.AfterGarbageCollected += new EventHandler(AfterCacheCleared);
            _cache.CacheCleared += OnCacheCleared;
        }

        /// <summary>
        /// Only a clear of the Timeframe type invalidates the full-load flag. Clears of other
        /// cached types leave it set.
        /// </summary>
        private void OnCacheCleared(Type type)
        {
            if (type == typeof(Timeframe))
            {
                _completlyLoaded = false;
            }
        }
        /// <summary>
        /// update all user ids with new id
        /// </summary>
        /// <param name="newUserId"></param>
        public void UpdateUser(int newUserId)
        {

            // Reassigns every timeframe row to the new user, without a filter, and every cached
            // timeframe.
            string sqlCommand = @"UPDATE Timeframe SET IdUser = @IdUser";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand command = new SqliteCommand(sqlCommand, sqliteConnection))
                {
                    command.Parameters.AddWithValue("@IdUser", newUserId);
                    command.ExecuteNonQuery();
                }
            }
            // The cached objects are changed in place, so cached reads agree with the table
            // without a reload.
            foreach (Timeframe item in _cache.GetAll<Timeframe>())
                item.IdUser = newUserId;
        }
        /// <summary>
        /// Get dereferences this provider as soon as at least one non-system timeframe exists, so
        /// it must be set before then.
        /// </summary>
        public void SetEvaluationProvider(IEvaluationProvider provider)
        {
            EvaluationContext = provider;
        }

        /// <summary>
        /// Raised after the cache collects garbage. Afterwards the cache may lack rows, so
        /// completeness is dropped and the next Load() reads the table again.
        /// </summary>
        private void AfterCacheCleared(object sender, EventArgs e)
        {
            _completlyLoaded = false;
        }

        /// <summary>
        /// Removes every timeframe row with one statement. No calendar entries, assigned tasks or
        /// evaluations are touched here. The cache is then emptied and marked incomplete.
        /// </summary>
        public void DeleteAll()
        {
            string command = "DELETE FROM Timeframe;";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand sql = new SqliteCommand(command, sqliteConnection))
                {
                    sql.ExecuteNonQuery();
                }
                sqliteConnection.Close();
            }
            ClearCache();
        }

        /// <summary>
        /// Empties the cached timeframes and forces the next Load() to query the table. It also
        /// runs at the end of DeleteAll and InsertBackup.
        /// </summary>
        public void ClearCache()
        {
            CacheManager.Instance().Clear<Timeframe>();
            _completlyLoaded = false;
        }

        /// <summary>
        /// Restores timeframes with their stored ids, one connection per item. LastRelevantChange,
        /// IsDetached and IsEvaluated are absent from the column list, so the table decides their
        /// values for restored rows. Read maps a NULL LastRelevantChange to DateTime.MinValue and a
        /// NULL IsDetached to false.
        /// </summary>
        public void InsertBackup(Timeframe[] items)
        {
            string sqliteInsertCommand = @"
                                INSERT INTO Timeframe (Id, IdUser, IdSection, IdRepetition, LastChanged, Begin, End, Title, IdAim, OriginTimeframeId, Master, Evaluate, IdBarrier, ReminderDurationMinutes, NotRealizedReason) 
                                VALUES (@Id, @IdUser, @IdSection, @IdRepetition, @LastChanged, @Begin, @End, @Title, @IdAim, @OriginTimeframeId, @Master, @Evaluate, @IdBarrier, @ReminderDurationMinutes, @NotRealizedReason); 
                                SELECT last_insert_rowid();
                            ";
            // Each item is written with its stored id, then gets its calendar entry and interval;
            // the cache is cleared and refreshed by Load at the end.
            foreach (Timeframe item in items)
            {
                using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
                {
                    sqliteConnection.Open();
                    using (SqliteCommand command = new SqliteCommand(sqliteInsertCommand, sqliteConnection))
                    {
                        command.Parameters.Add(new SqliteParameter("@Id", item.Id));
                        command.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                        // item.Section must be set. A null section throws here, before any row of
                        // this item is written.
                        command.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                        command.Parameters.Add(new SqliteParameter("@IdRepetition", item.IdRepetition));
                        command.Parameters.Add(new SqliteParameter("@Begin", item.Begin));
                        command.Parameters.Add(new SqliteParameter("@End", item.End));
                        command.Parameters.Add(new SqliteParameter("@Title", item.Title));
                        command.Parameters.Add(new SqliteParameter("@IdAim", item.Aim == null ? (int?)null : item.Aim.Id));
                        command.Parameters.Add(new SqliteParameter("@OriginTimeframeId", item.OriginTimeframeId));
                        command.Parameters.Add(new SqliteParameter("@Master", item.Master));
                        command.Parameters.Add(new SqliteParameter("@Evaluate", item.Evaluate));
                        command.Parameters.Add(new SqliteParameter("@LastChanged", item.LastChanged));
                        command.Parameters.Add(new SqliteParameter("@ReminderDurationMinutes", item.ReminderDurationMinutes));
                        command.Parameters.Add(new SqliteParameter("@IdBarrier", item.PlannedBarrier == null ? (int?)null : item.PlannedBarrier.Id));
                        command.Parameters.Add(new SqliteParameter("@NotRealizedReason", item.NotRealizedReason));
                        command.ExecuteNonQuery();
                    }
                    sqliteConnection.Close();
                }
                // copyWhole is passed as true, so occurrences created later from a restored origin
                // copy its tasks. InsertItemIntoCalendar adds nothing for items that have an
                // OriginTimeframeId, but the interval is still attached to the origin's entry.
                InsertItemIntoCalendar(item, true);
                InsertInterval(item);
            }

            // Clearing first and then calling Load() rebuilds the cache from the table. Every
            // restored row is then cached, and the cache is marked complete again if any rows
            // exist.
            ClearCache();
            Load();
        }

        /// <summary>
        /// Loads the calendar dates between the item's begin and end. It returns false as soon as
        /// one date carries the item's id under the TimeframeId key, and true when none does.
        /// Example: for item 42, a date in that span whose key reads 42 gives false.
        /// </summary>
        private bool IsFromCalendarDeleted(Timeframe item)
        {
            foreach (Date date in CalendarProvider.Load(item.Begin, item.End))
            {
                Entry entry = date.Entry;
                if (entry.FindKeyByName(CalendarKey.TimeframeId.ToString()).ValueToInt32() == item.Id)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Deletes a timeframe and depending on the notifycalended flag
        /// that calendar node
        /// until one iteration before the current timeframe
        /// </summary>
        /// <param name="item">Timeframe to delete</param>
        /// <param name="notifyCalender">Inform the calendar class of the change
        /// true --> inform
        /// false --> don't inform</param>
        public void Delete(Timeframe item, bool notifyCalender, bool affectSeries)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // With notifyCalender false the calendar is not changed. Only the tasks, the row and
            // the evaluations can be removed.
            if (notifyCalender)
            {
                // affectSeries removes or ends the whole series, resolved from its origin.
                // Otherwise only this occurrence's date is deleted.
                if (affectSeries)
                {
                    DeleteSeries(item);
                }
                else
                {
                    DeleteDate(item);
                }
                // One Save persists whichever calendar change DeleteSeries or DeleteDate made.
                CalendarProvider.Save();
            }

            // The origin of a series keeps its row and tasks when only its own date is deleted: the series' other
            // dates are copied from it.
            if (!affectSeries && CalendarProvider.Find(CalendarKey.TimeframeId.ToString(), item.Id.ToString()) != null)
            {
                // Returning here skips the removal of tasks, row and evaluations, the deleted
                // event and the failure check.
                return;
            }

            // Assigned tasks are removed through their own provider before the row delete runs.
            AssignedTaskProvider.Delete(item);

            // Both statements share the one @Id parameter, so the row and every evaluation with
            // that TimeframeId go in a single command.
            string command = @"DELETE FROM Timeframe WHERE Id = @Id;DELETE FROM Evaluation WHERE TimeframeId = @Id;";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand sql = new SqliteCommand(command, sqliteConnection))
                {
                    sql.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    sql.ExecuteNonQuery();
                    // The item is removed from the cache only after ExecuteNonQuery returns. If
                    // the command throws, the cached timeframe stays.
                    _cache.Remove(item);
                }
                sqliteConnection.Close();
            }
            // Raised after every completed delete. When notifyCalender is true and affectSeries
            // false, DeleteDate has already raised it once for the same item.
            if (OnItemOfRepetitionDeleted != null)
            {
                OnItemOfRepetitionDeleted(this, new TimeframeEventArgs(item));
            }
            // After the delete, a calendar date in the item's span that still carries its id
            // triggers the failure event with the item and the current time.
            if (!IsFromCalendarDeleted(item) && OnDeletmentFailed != null)
            {
                OnDeletmentFailed(this, item, DateTime.Now);
            }
        }

        private void DeleteDate(Timeframe item)
        {
            // Calendar dates of a series carry the origin's id, so a copy is looked up by its
            // OriginTimeframeId, and an origin or one-off by its own Id. Example: a copy with
            // OriginTimeframeId 7 on 3 May searches for key value 7 within that day's begin and
            // end.
            int originTimeframeId = item.OriginTimeframeId.HasValue ?
                                                        item.OriginTimeframeId.Value :
                                                        item.Id.Value;

            Date libDate = CalendarProvider.Find(
                                                    CalendarKey.TimeframeId.ToString(),
                                                    originTimeframeId.ToString(),
                                                    item.Begin,
                                                    item.End
                                                 );
            // A missing date is skipped silently, and the deleted event is still raised.
            if (libDate != null)
            {
                CalendarProvider.Delete(libDate);
            }

            if (OnItemOfRepetitionDeleted != null)
            {
                OnItemOfRepetitionDeleted(this, new TimeframeEventArgs(item));
            }
        }

        /// <summary>
        /// Resolves the origin and then chooses one of two paths. The whole calendar entry is
        /// removed when it starts in the future and the origin has not started. Otherwise the
        /// series ends from now on: the origin's repetition is cleared in the row and in the
        /// calendar, and every future copy is deleted without calendar work.
        /// </summary>
        private void DeleteSeries(Timeframe item)
        {
            int origin_timeframeId = item.OriginTimeframeId.HasValue ?
                                                        item.OriginTimeframeId.Value :
                                                        item.Id.Value;

            //delete master
            Timeframe master = Load(origin_timeframeId);
            if (master != null)
            {
                Entry entry = CalendarProvider.Find(
                                                        CalendarKey.TimeframeId.ToString(),
                                                        origin_timeframeId.ToString()
                                                        );

                // Example: an entry beginning tomorrow whose origin has Started false is deleted
                // whole. An entry that began yesterday keeps its past and takes the else branch.
                if (entry != null && entry.Begin > DateTime.Now && !master.Started)
                {
                    CalendarProvider.Delete(entry);
                }
                else
                {
                    // ClearIntervalFromDb sets IdRepetition to 0 and saves without calendar work.
                    // ClearInterval then strips every interval from the calendar entry, so no
                    // further occurrences are produced.
                    ClearIntervalFromDb(master);
                    ClearInterval(master);
                    // Only copies beginning after now are collected. Past copies and the origin
                    // keep their rows, tasks and evaluations.
                    List<Timeframe> children = Load().ToList().FindAll(
                                                x => x.Begin > DateTime.Now &&
                                                x.OriginTimeframeId == origin_timeframeId);

                    foreach (Timeframe child in children)
                    {
                        // notifyCalender and affectSeries are both false. Delete skips the
                        // calendar and returns early only if the calendar holds an entry keyed by
                        // this copy's own id; otherwise it removes the tasks, row and evaluations.
                        Delete(child, false, false);
                        // Removes the copy from the cache once more after Delete's own removal.
                        _cache.Remove(child);
                    }
                }
            }
        }

        public void SetNotificationProvider(INotificationService notificationService)
        {
            NotificationService = notificationService;
            // The setter is rebuilt on every call with the current providers. Scheduling in
            // Load(from, to) and both time setters depend on this call.
            SchedulingSetter = new SchedulingSetter(this, AssignedTaskProvider, SectionProvider, TaskContext, AimProvider);
        }
        /// <summary>
        /// Creates a new timeframe with given section id
        /// </summary>
        /// <param name="section"></param>
        /// <returns>the new timeframe</returns>
        public Timeframe New(Section section)
        {
            // Returns an unsaved proxy without an Id, owned by the signed-in user from the
            // connection. Save sees the missing Id and inserts it.
            return new ProxyTimeframe(AssignedTaskProvider, AimProvider, BarrierProvider, section)
            {
                IdUser = Connection.IdAuthUser
            };
        }
        /// <summary>
        /// Loads every timeframe in the past
        /// </summary>
        /// <returns>The list of timeframes in the past</returns>
        public IEnumerable<Timeframe> LoadPast()
        {
            // Filters the full Load(), so the first call may read the whole table. A timeframe
            // ending exactly now counts as past.
            return Load().Where(x => x.End <= DateTime.Now);
        }

        /// <summary>
        /// Returns all dates of the calendar that match the given
        /// timeframe and / or are somewhere between from and to
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public IEnumerable<Date> LoadFromCalendar(DateTime from, DateTime to)
        {
            // Returns raw calendar dates, not Timeframe rows. Unlike Load(from, to), no copies are
            // created or saved here.
            return CalendarProvider.Load(from, to);
        }

        /// <summary>
        /// Loads every timeframe for a given section
        /// </summary>
        /// <param name="sectionId"></param>
        /// <returns>List of timeframes for a section</returns>
        public IEnumerable<Timeframe> LoadBySection(int sectionId)
        {
            // Filters the full Load() by section. Section.Id.Value throws for any timeframe whose
            // section has no id.
            return Load().Where(x => x.Section.Id.Value == sectionId);
        }

        private void SetSchedule(DateTime from, DateTime to)
        {
            // Nothing is scheduled until SetNotificationProvider has created the setter.
            if (SchedulingSetter != null)
            {
                IEnumerable<Timeframe> newDates = SchedulingSetter.GetNewDates(from, to);

                foreach (Timeframe newDate in newDates)
                {
                    // Generated dates have no Id, so Save inserts them with a calendar entry as
                    // single dates (affectSeries false). Each one is then handed to the
                    // notification service.
                    Save(newDate, true, false);

                    NotificationService.Update(newDate);
                }
            }
        }


        public void SetWeeklyTime(TimeSpan time)
        {
            // Throws NullReferenceException if SetNotificationProvider has not run yet, because
            // SchedulingSetter is still null. The same holds for SetDailyTime.
            SchedulingSetter.WeeklyTime = time;
        }
        public void SetDailyTime(TimeSpan time)
        {
            SchedulingSetter.DailyTime = time;
        }

        /// <summary>
        /// Set only by a full Load(false) that left timeframes in the cache. While it is set and
        /// the cache is not empty, Load() returns the cache without a query. ClearCache, Rollback
        /// and both cache events reset it.
        /// </summary>
        private bool _completlyLoaded;
        /// <summary>
        /// Returns all timeframes that are in between the given range
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public IEnumerable<Timeframe> Load(DateTime from, DateTime to)
        {
            #region auto setting
            // The range is widened to whole days: from becomes midnight of its day and to becomes
            // 23:59:59 of its day. Example: 3 May 14:00 to 5 May 08:00 becomes 3 May 00:00:00 to 5
            // May 23:59:59.
            from = from.Date;
            to = to.Date;
            to = to.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            // Only a to-day earlier than the from-day returns an empty list, and scheduling is
            // skipped for it. A single day is a valid range.
            if (to < from)
            {
                return new List<Timeframe>();
            }


            // Generated dates are saved before the calendar and the table are read, so they appear
            // in this result.
            SetSchedule(from, to);
            #endregion




            List<Timeframe> timeframes = new List<Timeframe>();
            // Sections are loaded once and passed to every Read, instead of Read loading them
            // again for each row.
            IEnumerable<Section> sections = SectionProvider.Load();

            List<Timeframe> list = new List<Timeframe>();

            // Calendar occurrences are read before the table query. Each one stands for one date
            // of a series within the range.
            IEnumerable<Date> repetitions = CalendarProvider.Load(from, to);

            // Rows are selected by the day part of Begin only. A row that begins inside the range
            // but ends after it still counts.
            string command = @"SELECT Id, IdUser, IdRepetition, IdAim, LastChanged, IdSection, Begin, End, Title, OriginTimeframeId, Master, Evaluate, IdBarrier, IsDetached, ReminderDurationMinutes, NotRealizedReason, LastRelevantChange, IsEvaluated FROM Timeframe WHERE DATE(Begin) >= @Begin AND DATE(Begin) <= @End;";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command, sqliteConnection))
                {
                    // The lower bound is bound as a yyyy-MM-dd string so that it compares with the
                    // DATE(Begin) text.
                    query.Parameters.AddWithValue("@Begin", from.ToString("yyyy-MM-dd"));
                    query.Parameters.AddWithValue("@End", to);

                    using (SqliteDataReader sqlReader = query.ExecuteReader())
                    {
                        while (sqlReader.Read())
                        {
                            // Read also stores each timeframe in the cache, and the Store below
                            // repeats that for the same object.
                            Timeframe timeframe = Read(sqlReader, sections);

                            timeframes.Add(timeframe);
                            _cache.Store(timeframe);
                        }
                    }
                }

                sqliteConnection.Close();
            }

            // Each calendar occurrence resolves to one of three things: the series' master when
            // the begins match, an existing row with this begin, or a new copy that is saved at
            // once.
            foreach (Date repetition in repetitions)
            {
                // A failure for one occurrence is passed to OnExceptionThrown and the loop
                // continues, so the rest of the range still loads. Such failures include a missing
                // key, a missing master, or duplicates found by FindMaster or Find. Without a
                // subscriber the failure is dropped.
                try
                {
                    Key originTimeframeId = repetition.Entry.FindKeyByName(CalendarKey.TimeframeId.ToString());

                    // The key holds the origin's id, which InsertItemIntoCalendar wrote from the
                    // origin's Id.
                    Timeframe master = FindMaster(originTimeframeId.ValueToInt32(), sections);

                    // The begins are compared through their default string form. They match when
                    // the date and the time to the second agree; milliseconds are ignored.
                    if (master.LastBegin.ToString() == repetition.Begin.ToString())
                    {
                        list.Add(master);
                    }
                    else
                    {
                        // Searches the copies and the origin for one whose Begin equals this
                        // occurrence's begin exactly.
                        Timeframe found = Find(master, repetition.Begin);
                        if (found == null)
                        {
                            // This flag was stored in the calendar when the series was created. It
                            // decides whether the master's tasks are copied into the new
                            // occurrence.
                            bool copyWhole = repetition.Entry.FindKeyByName(CalendarKey.CopyWholeTimeframe.ToString()).ValueToBool();


                            // The clone takes the master's values and is then turned into a
                            // separate non-master occurrence. It points to the origin, or to the
                            // master's own origin when the master is itself a copy. It has no Id
                            // so Save inserts it, and it gets this occurrence's times and an empty
                            // task list.
                            Timeframe insert = ModelCloner.Clone(master, New(master.Section));
                            insert.OriginTimeframeId = master.OriginTimeframeId.HasValue ? master.OriginTimeframeId : master.Id;
                            insert.Id = null;
                            insert.Begin = repetition.Begin;
                            insert.End = repetition.End;
                            insert.Tasks = new List<AssignedTask>();
                            insert.Master = false;
                            // A copy is not moved on its own, even when its master was.
                            insert.IsDetached = false;
                            // Runs after Begin and End hold this occurrence's times.
                            insert.ResetLastDates();
                            if (copyWhole)
                            {
                                foreach (AssignedTask item in master.Tasks)
                                {
                                    // Creates one assigned task for the copy per task of the
                                    // master, reusing the same task objects.
                                    AssignedTaskProvider.New(insert, item.Task);
                                }
                            }

                            // notifyCalender is false because the occurrence already exists in the
                            // calendar; only the row is inserted. Since OriginTimeframeId is set,
                            // Insert leaves Master false.
                            Save(insert, false, false);
                            list.Add(insert);


                            // Raised only for copies created in this call, not for masters or rows
                            // that were found.
                            if (OnItemOfRepetitionAdded != null)
                            {
                                OnItemOfRepetitionAdded(this, new TimeframeEventArgs(insert));
                            }
                        }

                        else
                        {
                            list.Add(found);
                        }
                    }
                }
                catch (Exception e)
                {
                    if (OnExceptionThrown != null)
                    {
                        OnExceptionThrown(this, e);
                    }
                }
            }

            // Stored timeframes with no calendar repetition in the range are appended; those
            // already added via a repetition are not added twice, nor the origin of a series on its own deleted
            // date.
            foreach (Timeframe item in timeframes)
            {
                // Looks for a series entry keyed by this row's own id, which is the key an origin
                // is stored under.
                Entry series = CalendarProvider.Find(CalendarKey.TimeframeId.ToString(), item.Id.ToString());
                // Example: origin 7 begins 3 May 10:00 and its entry lists a Deleted date
                // beginning 3 May 10:00, so row 7 is left out. Without such a Deleted date the row
                // is appended. A row without an entry is appended unless it is already in the
                // list.
                if (list.All(x => x.Id != item.Id) && (series == null || series.Deleted.All(x => x.Begin != item.Begin)))
                {
                    list.Add(item);
                }
            }

            return list;
        }

        private Timeframe ApplyCorrections(Timeframe item)
        {
            // A timeframe that ends before it begins, or ends on another day of the year, is cut
            // to end at 23:55 on its begin day. Example: 3 May 22:00 to 4 May 01:00 becomes 3 May
            // 22:00 to 3 May 23:55. The check compares DayOfYear only, not the year.
            if (item.Begin > item.End ||
                item.Begin.DayOfYear != item.End.DayOfYear)
            {
                item.End = item.Begin.Date.AddHours(23).AddMinutes(55);
            }
            return item;
        }

        private Timeframe FindMaster(int originTimeframeId, IEnumerable<Section> sections = null)
        {
            // A cached timeframe with this id and Master set is returned without a query.
            Timeframe found = _cache.FirstOrDefault<Timeframe>(x => x.Id == originTimeframeId);
            if (found != null)
            {
                if (found.Master)
                {
                    return found;

                }
                Load(originTimeframeId);
            }

            // Asks the table for the row with this id that has Master set. If none matches,
            // Load(int) returns the row by id whether or not it is a master, or null.
            string command = @"SELECT Id, IdUser, IdRepetition, IdAim, LastChanged, IdSection, Begin, End, Title, OriginTimeframeId, Master, Evaluate, IdBarrier, IsDetached, ReminderDurationMinutes, NotRealizedReason, LastRelevantChange, IsEvaluated FROM Timeframe WHERE Id = @Id AND Master = @Master;";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command, sqliteConnection))
                {
                    query.Parameters.Add(new SqliteParameter("@Id", originTimeframeId));
                    query.Parameters.Add(new SqliteParameter("@Master", true));
                    using (SqliteDataReader sqlReader = query.ExecuteReader())
                    {
                        Timeframe master = null;
                        // The first row becomes the result.
                        if (sqlReader.Read())
                        {
                            master = Read(sqlReader, sections);
                        }
                        else
                        {
                            return Load(originTimeframeId);
                        }

                        // A second row with the same id and Master set is raised as
                        // ArgumentException instead of picking one.
                        if (sqlReader.Read())
                        {
                            throw new ArgumentException("more than one master found");
                        }

                        return master;
                    }
                }
            }
        }

        private Timeframe Find(Timeframe master, DateTime begin)
        {
            List<Timeframe> found = new List<Timeframe>();
            // The series id is the master's origin when the master is a copy, otherwise the
            // master's own Id.
            int? originTimeframeId = master.OriginTimeframeId.HasValue ? master.OriginTimeframeId : master.Id;

            // Collects every copy of the series from the full Load(). The origin itself is added
            // below through Load(int), so the origin can match as well.
            List<Timeframe> children = Load().Where(x => x.OriginTimeframeId == originTimeframeId).ToList();
            if (children.Any())
            {
                found.AddRange(children);
            }
            found.Add(Load(originTimeframeId.Value));

            // The begins must be equal to the tick, so they only match when the stored values
            // agree exactly. Zero matches gives null, one match is returned, and more than one
            // throws ArgumentException.
            IEnumerable<Timeframe> results = found.Where(x => x.Begin == begin);
            if (results.Count() == 1)
            {
                return results.First();
            }

            if (results.Count() > 1)
            {
                throw new ArgumentException("found more then one timeframe with same begin");
            }

            return null;
        }

        public void Add(Timeframe timeframe, Interval interval)
        {
            // An OriginTimeframeId of null or 0 counts as no origin, so the timeframe's own id
            // selects the entry.
            string id = timeframe.OriginTimeframeId == null || timeframe.OriginTimeframeId == 0 ? timeframe.Id.ToString() : timeframe.OriginTimeframeId.ToString();

            Entry entry = CalendarProvider.Find(CalendarKey.TimeframeId.ToString(), id);

            // Without a calendar entry the interval is not stored anywhere and nothing is saved.
            if (entry != null)
            {
                entry.AddInterval(interval);
                CalendarProvider.Save();
            }
        }

        public void ClearInterval(Timeframe timeframe)
        {
            // Returns at once for null or unsaved timeframes, because no calendar entry can carry
            // their id.
            if (timeframe == null || timeframe.Id == null)
            {
                return;
            }
            // Unlike Add, an OriginTimeframeId of 0 is used as the key as it stands.
            string id = timeframe.OriginTimeframeId == null ? timeframe.Id.ToString() : timeframe.OriginTimeframeId.ToString();

            Entry entry = CalendarProvider.Find(CalendarKey.TimeframeId.ToString(), id);

            if (entry?.Intervals == null)
            {
                return;
            }
            // The loop walks a snapshot, so RemoveInterval can change entry.Intervals while it
            // runs. One Save follows after all intervals are removed.
            foreach (Interval interval in entry.Intervals.ToList())
            {
                entry.RemoveInterval(interval);
            }
            CalendarProvider.Save();
        }
        public void ClearIntervalFromDb(Timeframe timeframe)
        {
            // The timeframe becomes non-repeating in the table only, through an update without
            // calendar or series work. Because IdRepetition is now 0, Update also sets IsDetached
            // to false.
            timeframe.IdRepetition = 0;
            Save(timeframe, false, false);
        }

        /// <summary>
        /// Same result as Load(): the cache when it is marked complete, otherwise a full read of
        /// the table.
        /// </summary>
        public IEnumerable<Timeframe> LoadTableContent() => Load();

        /// <summary>
        /// Loads all timeframes available, containing both static and repetitions
        /// </summary>
        /// <returns>List of timeframes</returns>
        public IEnumerable<Timeframe> Load() => Load(false);
        public IEnumerable<Timeframe> Load(bool onlyLatest)
        {
            // Both conditions are needed: the flag says a full read happened, and the cache check
            // catches a cache emptied since. Saves store into the cache, so rows inserted later
            // are also returned.
            if (_completlyLoaded && _cache.Any<Timeframe>())
            {
                IEnumerable<Timeframe> cache = _cache.GetAll<Timeframe>();
                if (cache != null && cache.Any())
                {
                    return cache;
                }
            }

            List<Timeframe> list = new List<Timeframe>();
            IEnumerable<Section> sections = SectionProvider.Load();

            string command = @"SELECT Id, IdUser, IdRepetition, IdAim, LastChanged, IdSection, Begin, End, Title, OriginTimeframeId, Master, Evaluate, IdBarrier, IsDetached, ReminderDurationMinutes, NotRealizedReason, LastRelevantChange, IsEvaluated FROM Timeframe;";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command, sqliteConnection))
                {
                    using (SqliteDataReader sqlReader = query.ExecuteReader())
                    {
                        while (sqlReader.Read())
                        {
                            // Begin is read before Read, so skipped rows never build a proxy or
                            // enter the cache. Example: on 1 July a row beginning 1 April (91 days
                            // back) is skipped and one from 15 May is kept. Future rows give
                            // negative days and are always kept.
                            DateTime begin = Convert.ToDateTime(sqlReader["Begin"]);
                            if (onlyLatest && (DateTime.Now - begin).TotalDays > 60)
                            {
                                continue;
                            }

                            // Read stores each row in the cache, which is why _completlyLoaded is
                            // set from the cache afterwards, unless rows were skipped.
                            Timeframe item = Read(sqlReader, sections);

                            list.Add(item);
                        }
                    }
                }

                sqliteConnection.Close();
            }
            // Only a full read that left timeframes in the cache marks it complete. With
            // onlyLatest, or with an empty table, the next call queries again.
            _completlyLoaded = !onlyLatest && _cache.Any<Timeframe>();
            return list;
        }
        public Timeframe Load(int id)
        {
            // Checks the cache first, then reads the row by id. Null means neither the cache nor
            // the table has it. A row read here enters the cache but does not change
            // _completlyLoaded.
            Timeframe found = _cache.FirstOrDefault<Timeframe>(x => x.Id == id);
            if (found != null)
            {
                return found;
            }
            string command = @"SELECT Id, IdUser, IdRepetition, IdAim, LastChanged, IdSection, Begin, End, Title, OriginTimeframeId, Master, Evaluate, IdBarrier, IsDetached, ReminderDurationMinutes, NotRealizedReason, LastRelevantChange, IsEvaluated FROM Timeframe WHERE Id = @Id;";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command, sqliteConnection))
                {
                    query.Parameters.Add(new SqliteParameter("@Id", id));
                    using (SqliteDataReader sqlReader = query.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            // Read gets no sections here, so it loads every section to resolve
                            // this one row.
                            return Read(sqlReader);
                        }
                    }
                }

                sqliteConnection.Close();
            }

            return null;
        }
        private Timeframe Read(SqliteDataReader Reader, IEnumerable<Section> sections = null)
        {
            // Builds a proxy timeframe from the reader's current row. Nullable columns are applied
            // only when they are not NULL; otherwise the proxy's defaults stay. Aim and barrier
            // become objects that carry only their id.
            if (sections == null)
            {
                sections = SectionProvider.Load();
            }

            // The row's section must be among the given sections, or First throws
            // InvalidOperationException. The matched section is the one the proxy is built with.
            Section actualSection = sections.First(x => x.Id == Convert.ToInt32(Reader["IdSection"]));
            Timeframe item = new ProxyTimeframe(AssignedTaskProvider, AimProvider, BarrierProvider, actualSection)
            {
                Id = Convert.ToInt32(Reader["Id"])
            };

            if (Reader["IdUser"] != DBNull.Value)
            {
                item.IdUser = Convert.ToInt32(Reader["IdUser"]);
            }
            if (Reader["IdRepetition"] != DBNull.Value)
            {
                item.IdRepetition = Convert.ToInt32(Reader["IdRepetition"]);
            }
            if (Reader["OriginTimeframeId"] != DBNull.Value)
            {
                item.OriginTimeframeId = Convert.ToInt32(Reader["OriginTimeframeId"]);
            }
            if (Reader["Evaluate"] != DBNull.Value)
            {
                item.Evaluate = Convert.ToBoolean(Reader["Evaluate"]);
            }

            if (Reader["IdBarrier"] != DBNull.Value)
            {
                item.PlannedBarrier = new Barrier { Id = Convert.ToInt32(Reader["IdBarrier"]) };
            }
            object idAim = Reader["IdAim"];
            if (idAim != DBNull.Value)
            {
                item.Aim = new Aim
                {
                    Id = Convert.ToInt32(idAim),
                };
            }
            // A NULL IsDetached is read as false.
            item.IsDetached = Convert.ToBoolean((Reader["IsDetached"] == DBNull.Value ? false : Reader["IsDetached"]));
            item.Title = Convert.ToString(Reader["Title"]);
            item.Begin = Convert.ToDateTime(Reader["Begin"]);
            item.End = Convert.ToDateTime(Reader["End"]);
            item.Master = Convert.ToBoolean(Reader["Master"]);
            item.LastChanged = Convert.ToDateTime(Reader["LastChanged"]);
            // A NULL reminder duration becomes 0 minutes.
            item.ReminderDurationMinutes = Reader["ReminderDurationMinutes"] != DBNull.Value ? Convert.ToInt32(Reader["ReminderDurationMinutes"]) : 0;
            // A NULL reason becomes an empty string, because DBNull.Value.ToString() returns an
            // empty string.
            item.NotRealizedReason = Reader["NotRealizedReason"].ToString();

            string lastRelevantChange = Reader["LastRelevantChange"].ToString();
            // A NULL LastRelevantChange (a row restored from a backup) becomes DateTime.MinValue.
            item.LastRelevantChange = lastRelevantChange == string.Empty ? DateTime.MinValue : Convert.ToDateTime(lastRelevantChange);

            if (Reader["IsEvaluated"] != DBNull.Value)
            {
                item.IsEvaluated = Convert.ToBoolean(Reader["IsEvaluated"]);
            }
            // The corrections change only the object in memory. The stored row keeps its values
            // until the timeframe is saved again.
            item = ApplyCorrections(item);
            // Every row read is cached here, which is what lets Load() mark the cache complete
            // after a full read.
            _cache.Store(item);
            return item;
        }
        public AssignedTask LoadAssignedTask(int assignedTaskId)
        {
            // Searches linearly through the tasks of all timeframes from Load() and returns the
            // first assigned task with this id, or null. Timeframes whose Tasks is null or empty
            // are skipped.
            foreach (Timeframe item in Load())
            {
                if (item.Tasks?.Any() == true)
                {
                    foreach (AssignedTask assignedTask in item.Tasks)
                    {
                        if (assignedTask.Id == assignedTaskId)
                        {
                            return assignedTask;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Saves a given timeframe in DB and the calendar
        /// </summary>
        /// <param name="item">the item to be saved</param>
        /// <param name="notifyCalender">true -> change the value in the calendar;
        /// false -> don't change the value in the calendar</param>
        /// <exception cref="System.ArgumentNullException">item is null</exception>
        public Timeframe Save(Timeframe item, bool notifyCalender, bool affectSeries, bool copyWhole = true, bool runAsync = false)
        {
            // Save stamps LastChanged, then inserts when Id is null and updates otherwise. After
            // that every assigned task is saved and the item is cached. copyWhole matters only for
            // inserts, affectSeries only for updates.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item.Section == null)
            {
                // A section is required because both the insert and the update write Section.Id.
                throw new ArgumentNullException("Section");
            }
            item.LastChanged = DateTime.Now;

            if (item.Id.HasValue)
            {
                item = Update(item, notifyCalender, affectSeries);
            }
            else
            {
                item = Insert(item, notifyCalender, copyWhole);
            }

            // Tasks is walked without a null check, so a timeframe being saved needs a task list,
            // even an empty one. The tasks are saved after the row, when an inserted item already
            // has its new Id.
            foreach (AssignedTask task in item.Tasks)
            {
                AssignedTaskProvider.Save(task);
            }

            // Caching the item after each save lets a following Load() that returns the cache
            // include it.
            _cache.Store(item);
            return item;
        }

        public bool IsValidShift(Timeframe timeframe, TimeSpan shift, bool affectSerries)
        {
            // Looks for calendar conflicts at the shifted begin, keeping the timeframe's length in
            // whole minutes. The series interval is passed only when the shift affects the series.
            // Example: a 60-minute timeframe at 10:00 shifted by +30 minutes is checked as 10:30
            // for 60 minutes.
            DateTime newBegin = timeframe.Begin.Add(shift);
            Interval interval = affectSerries ? IntervalProvider.GetInterval(timeframe.IdRepetition) : null;

            IEnumerable<Entry> entries = CalendarProvider.GetConflicts(
                                                                        newBegin,
                                                                        (int)timeframe.End.Subtract(timeframe.Begin).TotalMinutes,
                                                                        interval
                                                                        );

            if (entries.Count() == 0)
            {
                return true;
            }
            // The only conflict is accepted when its TimeframeId key equals the origin id, or the
            // timeframe's own id when it has no origin. That one is the timeframe's own series
            // entry; any other conflict makes the shift invalid.
            if (entries.Count() == 1 &&
            entries.First().FindKeyByName(CalendarKey.TimeframeId.ToString()).ValueToInt32() == (timeframe.OriginTimeframeId ?? timeframe.Id))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Creates a new timeframe in the given context
        /// </summary>
        /// <param name="item">the timeframe to be inserted</param>
        /// <param name="notifyCalender">true -> change the value in the calendar;
        /// false -> don't change the value in the calendar</param>
        /// <exception cref="System.ArgumentNullException">item is null</exception>
        private Timeframe Insert(Timeframe item, bool notifyCalender, bool copyWhole)
        {
            // The full Load() runs first, so an incomplete cache is filled from the table before
            // Save caches the new item.
            Load();
            // A timeframe is a master only when it has no origin and repeats. Example: a new
            // weekly series with IdRepetition 3 gets Master true, while a one-off with
            // IdRepetition 0, or any copy, gets false.
            item.Master = !item.OriginTimeframeId.HasValue && item.IdRepetition != 0;
            // Seconds and milliseconds are dropped, so stored times fall on whole minutes.
            // Example: 10:15:42.5 becomes 10:15:00.
            item.Begin = new DateTime(item.Begin.Year, item.Begin.Month, item.Begin.Day, item.Begin.Hour, item.Begin.Minute, 0, 0);
            item.End = new DateTime(item.End.Year, item.End.Month, item.End.Day, item.End.Hour, item.End.Minute, 0, 0);

            // SQLite sets LastRelevantChange to local now. The trailing SELECT last_insert_rowid()
            // returns the new key to ExecuteScalar.
            string command = @"
                                INSERT INTO Timeframe (IdUser, IdSection, LastChanged, IdRepetition, Begin, End, Title, IdAim, OriginTimeframeId, Master, Evaluate, IdBarrier, IsDetached, ReminderDurationMinutes, LastRelevantChange, IsEvaluated)
                                VALUES (@IdUser, @IdSection, @LastChanged, @IdRepetition, @Begin, @End, @Title, @IdAim, @OriginTimeframeId, @Master, @Evaluate, @IdBarrier, @IsDetached, @ReminderDurationMinutes, datetime('now', 'localtime'), @IsEvaluated); 
                                SELECT last_insert_rowid();
                            ";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command, sqliteConnection))
                {
                    query.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    query.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                    query.Parameters.Add(new SqliteParameter("@IdRepetition", item.IdRepetition));
                    query.Parameters.Add(new SqliteParameter("@Begin", item.Begin));
                    query.Parameters.Add(new SqliteParameter("@End", item.End));
                    query.Parameters.Add(new SqliteParameter("@Title", item.Title));
                    query.Parameters.Add(new SqliteParameter("@IdAim", item.Aim == null ? (int?)null : item.Aim.Id));
                    query.Parameters.Add(new SqliteParameter("@OriginTimeframeId", item.OriginTimeframeId));
                    query.Parameters.Add(new SqliteParameter("@IsDetached", item.IsDetached));
                    query.Parameters.Add(new SqliteParameter("@Master", item.Master));
                    query.Parameters.Add(new SqliteParameter("@IsEvaluated", item.IsEvaluated));
                    query.Parameters.Add(new SqliteParameter("@Evaluate", item.Evaluate));
                    query.Parameters.Add(new SqliteParameter("@LastChanged", item.LastChanged));
                    query.Parameters.Add(new SqliteParameter("@IdBarrier", item.PlannedBarrier == null ? (int?)null : item.PlannedBarrier.Id));
                    query.Parameters.Add(new SqliteParameter("@ReminderDurationMinutes", item.ReminderDurationMinutes));
                    query.Parameters.Add(new SqliteParameter("@NotRealizedReason", item.NotRealizedReason));

                    // The new row id is written back onto the item, which the calendar key and the
                    // task saves need next.
                    item.Id = Convert.ToInt32(query.ExecuteScalar());
                }

                sqliteConnection.Close();
            }
            // Only origins get their own calendar entry, keyed by the Id just assigned. The
            // repetition interval is then attached to the entry found by the origin's id.
            if (notifyCalender)
            {
                InsertItemIntoCalendar(item, copyWhole);
                InsertInterval(item);
            }
            return item;
        }
        /// <summary>
        /// Updates a timeframe in the given context, using its internal id
        /// </summary>
        /// <param name="item">the timeframe to be updated</param>
        /// <param name="notifyCalender">true -> change the value in the calendar;
        /// false -> don't change the value in the calendar</param>
        /// <exception cref="System.ArgumentNullException">item is null</exception>
        private Timeframe Update(Timeframe item, bool notifyCalender, bool affectSeries)
        {

            // IsDetached becomes true only when a repeating timeframe is changed on its own.
            // Example: IdRepetition 3 with affectSeries false gives true; IdRepetition 0, or
            // affectSeries true, gives false.
            item.IsDetached = item.IdRepetition == 0 || affectSeries ? false : true;

            // SQLite sets LastRelevantChange to local now on every update.
            string command = @"UPDATE Timeframe 
                             SET IdUser = @IdUser, IdSection = @IdSection, IdRepetition = @IdRepetition, OriginTimeframeId = @OriginTimeframeId, IsEvaluated = @IsEvaluated,
                                 Begin = @Begin, End = @End, Title = @Title, IdAim = @IdAim, Master = @Master,
                                 Evaluate = @Evaluate, LastChanged = @LastChanged, IdBarrier = @IdBarrier, IsDetached = @IsDetached, ReminderDurationMinutes = @ReminderDurationMinutes, NotRealizedReason = @NotRealizedReason, LastRelevantChange = datetime('now', 'localtime') 
                             WHERE Id = @Id;";
            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command, sqliteConnection))
                {
                    query.Parameters.Add(new SqliteParameter("@Id", item.Id));
                    query.Parameters.Add(new SqliteParameter("@IdUser", item.IdUser));
                    query.Parameters.Add(new SqliteParameter("@IdSection", item.Section.Id));
                    query.Parameters.Add(new SqliteParameter("@IdRepetition", item.IdRepetition));
                    query.Parameters.Add(new SqliteParameter("@Begin", item.Begin));
                    query.Parameters.Add(new SqliteParameter("@End", item.End));
                    query.Parameters.Add(new SqliteParameter("@IdAim", item.Aim == null ? (int?)null : item.Aim.Id));
                    query.Parameters.Add(new SqliteParameter("@Title", item.Title));
                    query.Parameters.Add(new SqliteParameter("@OriginTimeframeId", item.OriginTimeframeId));
                    query.Parameters.Add(new SqliteParameter("@Master", item.Master));
                    query.Parameters.Add(new SqliteParameter("@IsDetached", item.IsDetached));
                    query.Parameters.Add(new SqliteParameter("@Evaluate", item.Evaluate));
                    query.Parameters.Add(new SqliteParameter("@IsEvaluated", item.IsEvaluated));
                    query.Parameters.Add(new SqliteParameter("@LastChanged", item.LastChanged));
                    query.Parameters.Add(new SqliteParameter("@IdBarrier", item.PlannedBarrier == null ? (int?)null : item.PlannedBarrier.Id));
                    query.Parameters.Add(new SqliteParameter("@ReminderDurationMinutes", item.ReminderDurationMinutes));
                    query.Parameters.Add(new SqliteParameter("@NotRealizedReason", item.NotRealizedReason));

                    query.ExecuteNonQuery();
                }

                sqliteConnection.Close();
            }

            // The intervals are cleared and re-added from the current IdRepetition, so a changed
            // repetition replaces the old one. After that, either the whole series entry is
            // shifted or only this occurrence is moved.
            if (notifyCalender)
            {
                ClearInterval(item);
                InsertInterval(item);
                if (affectSeries)
                {
                    UpdateEntrySeries(item);
                }
                else
                {
                    UpdateDate(item);
                }
            }

            // UpdateEntrySeries and UpdateDate use LastBegin and LastEnd to find the old calendar
            // date, so the reset has to come after them.
            item.ResetLastDates();
            return item;
        }

        private void UpdateTimeframeSeries(Timeframe item)
        {
            // Shifts a series by diff = Begin - LastBegin of the edited item. If the origin's
            // shifted date is still in the calendar, lies in the future and was not moved, the
            // origin takes the item's values. Otherwise the edited item becomes the master. Future
            // unevaluated copies whose shifted date is found unmoved are also overwritten.
            int OriginTimeframeId = item.OriginTimeframeId ?? item.Id.Value;
            Timeframe original = Load(OriginTimeframeId);

            TimeSpan diff = item.Begin.Subtract(item.LastBegin);
            // Both branches end up adding diff, since subtracting the negated span equals adding a
            // negative one. Example: diff -30 minutes moves an origin at 10:00 to 09:30.
            DateTime begin = diff.Ticks >= 0 ? original.Begin.Add(diff) : original.Begin.Subtract(new TimeSpan(diff.Ticks * -1));
            DateTime end = diff.Ticks >= 0 ? original.End.Add(diff) : original.End.Subtract(new TimeSpan(diff.Ticks * -1));

            Date libDate = CalendarProvider.Find(
                                                    CalendarKey.TimeframeId.ToString(),
                                                    OriginTimeframeId.ToString(),
                                                    begin,
                                                    end
                                                    );

            bool update = true;
            if (libDate != null && libDate.Begin > DateTime.Now && !CalendarProvider.Moved(libDate))
            {
                CopyAndUpdateTimeframe(item, original, libDate);

                update = false;
            }
            if (update)
            {
                original.Master = false;
                // Sets the flag in memory on every copy, true only for the edited item.
                // UpdateMaster then writes the same state to the table.
                foreach (Timeframe sliced in Load().Where(x => x.OriginTimeframeId.GetValueOrDefault(0) == OriginTimeframeId))
                {
                    sliced.Master = sliced.Id == item.Id;
                }

                UpdateMaster(original, item);
            }

            // Only copies that begin after now are taken. GetValueOrDefault(0) maps a missing
            // origin to 0, so origins themselves are not included.
            List<Timeframe> childs = Load().ToList().FindAll(x => x.OriginTimeframeId.GetValueOrDefault(0) == OriginTimeframeId && x.Begin > DateTime.Now);

            foreach (Timeframe child in childs)
            {
                if (item.Id != child.Id && !child.IsEvaluated)
                {
                    DateTime cBegin = diff.Ticks >= 0 ? child.Begin.Add(diff) : child.Begin.Subtract(new TimeSpan(diff.Ticks * -1));
                    DateTime cEnd = diff.Ticks >= 0 ? child.End.Add(diff) : child.End.Subtract(new TimeSpan(diff.Ticks * -1));

                    Date childDate = CalendarProvider.Find(
                                                            CalendarKey.TimeframeId.ToString(),
                                                            OriginTimeframeId.ToString(),
                                                            cBegin,
                                                            cEnd
                                                            );
                    if (childDate != null && !CalendarProvider.Moved(childDate))
                    {
                        CopyAndUpdateTimeframe(item, child, childDate);
                    }
                }
            }
        }

        private void UpdateMaster(Timeframe origin, Timeframe master)
        {
            // Clears Master on every copy of the origin and on the origin row, then sets it on the
            // given row. The two steps use separate connections. The order matters because the new
            // master can itself be a copy, whose flag the first step clears.
            string command = @"
                                UPDATE Timeframe  SET Master = @Master WHERE OriginTimeframeId = @OriginTimeframeId;
                                UPDATE Timeframe  SET Master = @Master WHERE Id = @OriginTimeframeId;
                            ";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command, sqliteConnection))
                {
                    query.Parameters.Add(new SqliteParameter("@OriginTimeframeId", origin.Id));
                    query.Parameters.Add(new SqliteParameter("@Master", false));

                    query.ExecuteNonQuery();
                }

                sqliteConnection.Close();

            }

            string command2 = @"
                                    UPDATE Timeframe  SET Master = @Master WHERE Id = @Id;   
                                  ";

            using (SqliteConnection sqliteConnection = new SqliteConnection(Connection.ConnectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand query = new SqliteCommand(command2, sqliteConnection))
                {
                    query.Parameters.Add(new SqliteParameter("@Id", master.Id));
                    query.Parameters.Add(new SqliteParameter("@Master", true));

                    query.ExecuteNonQuery();
                }

                sqliteConnection.Close();
            }
        }

        private void CopyAndUpdateTimeframe(Timeframe item, Timeframe child, Date date)
        {
            // Overwrites the child with the item's aim when set, its section and title, the
            // calendar date's begin and end, and Master false.
            if (item.Aim != null)
            {
                child.Aim = item.Aim;
            }
            child.ChangeSection(item.Section);
            child.Begin = date.Begin;
            child.End = date.End;
            child.Title = item.Title;
            child.Master = false;

            // When TaskService reports the task lists as different, the child's tasks are rebuilt.
            // Its old tasks are marked deleted and saved, its assignments are removed, and one
            // assignment per task of the item is created and saved.
            if (TaskService.IsDifferent(child.Tasks, item.Tasks))
            {
                foreach (AssignedTask assignedTask in child.Tasks)
                {
                    // The task objects themselves are flagged deleted, not just their assignment
                    // to this child.
                    assignedTask.Task.Deleted = true;
                    TaskService.Save(assignedTask.Task);
                }

                AssignedTaskProvider.Delete(child);
                foreach (AssignedTask assignedTask in item.Tasks)
                {
                    AssignedTaskProvider.Save(AssignedTaskProvider.New(child, assignedTask.Task));
                }
            }
            // The update runs without calendar or series work. Because affectSeries is false,
            // IsDetached becomes true when the child repeats.
            Update(child, false, false);
        }

        private void UpdateEntrySeries(Timeframe item)
        {
            // Shifts the whole series entry by how far the edited occurrence moved and gives it
            // the occurrence's length. An OriginTimeframeId of 0 counts as none, as in Add.
            // Example: an occurrence moved from 10:00 to 11:00 with 45 minutes shifts an entry
            // that starts at 10:00 to 11:00 with 45 minutes.
            int OriginTimeframeId = item.OriginTimeframeId != null && item.OriginTimeframeId != 0
                                                                    ? item.OriginTimeframeId.Value
                                                                    : item.Id.Value;

            Date fromMoved = CalendarProvider.Find(
                                                    CalendarKey.TimeframeId.ToString(),
                                                    OriginTimeframeId.ToString(),
                                                    item.LastBegin,
                                                    item.LastEnd
                                                    );


            // A moved date recorded at the occurrence's old position is removed first, so the
            // occurrence follows the series pattern again.
            if (fromMoved != null)
            {
                fromMoved.Entry.RemoveMoved(fromMoved);
            }


            Entry entry = CalendarProvider.Find(
                                                    CalendarKey.TimeframeId.ToString(),
                                                    OriginTimeframeId.ToString()
                                                 );

            // Without a series entry there is nothing to shift, and the method returns before
            // CalendarProvider.Save.
            if (entry == null)
            {
                return;
            }

            TimeSpan diff = item.Begin.Subtract(item.LastBegin);
            DateTime newBegin = entry.Begin.Add(diff);
            // The new length is End - Begin in whole minutes; any seconds are truncated.
            entry.Change(newBegin, (int)item.End.Subtract(item.Begin).TotalMinutes);
            CalendarProvider.Save();
        }

        private void UpdateDate(Timeframe item)
        {

            try
            {
                // Moves this single occurrence within the origin's entry, from its last begin and
                // end to the new begin and length.
                int OriginTimeframeId = item.OriginTimeframeId.HasValue ? item.OriginTimeframeId.Value : item.Id.Value;

                Date libDate = CalendarProvider.Find(
                                                        CalendarKey.TimeframeId.ToString(),
                                                        OriginTimeframeId.ToString(),
                                                        item.LastBegin,
                                                        item.LastEnd
                                                     );

                // When no date exists at the old position, libDate is null and this access throws.
                // Like any other exception in this block, it is swallowed, so the row is updated
                // without a calendar move.
                libDate.Entry.Move(
                                    libDate,
                                    item.Begin,
                                    (int)item.End.Subtract(item.Begin).TotalMinutes
                                   );
                CalendarProvider.Save();
            }
            catch { }
        }


        public IEnumerable<Entry> GetConflicts(DateTime date, int duration, int repetitionId)
        {
            // Looks up the repetition's interval and asks the calendar for entries that overlap
            // date for duration minutes.
            return CalendarProvider.GetConflicts(date, duration, IntervalProvider.GetInterval(repetitionId));
        }


        private void InsertItemIntoCalendar(Timeframe item, bool copyWhole)
        {
            // Only a timeframe without an origin gets an entry, keyed by its own Id. The entry
            // also stores the copyWhole flag that Load(from, to) reads when it creates copies. The
            // Id must be assigned before this call, as Insert does.
            if (!item.OriginTimeframeId.HasValue)
            {
                CalendarProvider.Add(
                                    item.Begin,
                                    item.End,
                                    new List<Key> {
                                                        new Key{
                                                            Name= CalendarKey.TimeframeId.ToString(),
                                                            Value=item.Id.ToString()},
                                                        new Key{
                                                            Name= CalendarKey.CopyWholeTimeframe.ToString(),
                                                            Value=copyWhole.ToString()
                                                        }
                                                    }
                                    );
                CalendarProvider.Save();
            }
        }
        private void InsertInterval(Timeframe item)
        {
            Interval interval = IntervalProvider.GetInterval(item.IdRepetition);
            // A repetition id without an interval, for example 0 for a one-off, leaves the entry
            // with no interval.
            if (interval != null)
            {
                Add(item, interval);
            }
        }

        public void Rollback()
        {
            // Drops the cached timeframes so that in-memory changes are discarded and the next
            // Load() reads the table. The table itself is not touched.
            _cache.Clear<Timeframe>();
            _completlyLoaded = false;
        }



        public Timeframe New(TimeframeTemplate template, DateTime date, int remindDuration = 10)

        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            // Combines the date's day with the template's clock times. Example: a 08:30–10:00
            // template on 3 May 17:00 gives 3 May 08:30 to 3 May 10:00. A template whose end is
            // earlier than its begin gives an end before the begin; Read corrects that only when
            // the row is read back after saving.
            DateTime actualBegin = date.Date + new TimeSpan(template.Begin.Hour, template.Begin.Minute, template.Begin.Second);
            DateTime actualEnd = date.Date + new TimeSpan(template.End.Hour, template.End.Minute, template.End.Second);


            Timeframe insert = New(template.Section);
            insert.Begin = actualBegin;
            insert.End = actualEnd;
            insert.Aim = template.Aim;
            insert.PlannedBarrier = template.Barrier;
            insert.ReminderDurationMinutes = remindDuration;
            // The template is non-null at this point, so the value is the section's
            // DefaultEvaluate, or null when the template has no section.
            insert.Evaluate = template == null ? (bool?)null : template.Section?.DefaultEvaluate;
            return insert;
        }

        #region Balance

        /// <summary>
        /// Holds the last Load() result for balance reports. It is reused until ten minutes after
        /// _cacheTime.
        /// </summary>
        private IEnumerable<Timeframe> _balanceCache;
        private DateTime _cacheTime;

        /// <summary>
        /// Returns one BalanceItem per realized, non-deleted timeframe outside system sections
        /// whose Begin lies in [from, to], bounds included. An evaluation's Duration in minutes
        /// replaces End - Begin when it is not 0. Example: a 90-minute timeframe evaluated with 60
        /// gives 60 minutes; with 0 it stays 90.
        /// </summary>
        public IEnumerable<BalanceItem> Get(DateTime from, DateTime to)
        {
            // Refreshes when nothing is held yet or the snapshot is ten minutes old or older.
            if (_balanceCache == null || _cacheTime.AddMinutes(10) <= DateTime.Now)
            {
                _balanceCache = Load();
                _cacheTime = DateTime.Now;
            }
            List<Timeframe> timeframes = _balanceCache.Where(x => !x.Section.IsSystemSection).ToList();
            if (!timeframes.Any())
            {
                return new List<BalanceItem>();
            }

            // All evaluations are loaded on every call. Their IsDone values are copied onto the
            // matching timeframes' IsEvaluated before the filter runs.
            List<Evaluation> evaluations = EvaluationContext.Load().ToList();
            foreach (Evaluation evaluation in evaluations)
            {
                Timeframe timeframe = timeframes.FirstOrDefault(x => x.Id == evaluation.Timeframe.Id);
                if (timeframe != null)
                {
                    timeframe.IsEvaluated = evaluation.IsDone;
                }
            }

            List<BalanceItem> result = new List<BalanceItem>();

            // IsRealized == true excludes both false and null.
            timeframes = timeframes.Where(x => x.Begin >= from && x.Begin <= to && !x.IsDeleted && !x.Section.IsSystemSection && (x.IsRealized == true)).ToList();

            foreach (Timeframe item in timeframes)
            {
                TimeSpan duration = item.End - item.Begin;
                Evaluation evaluation = evaluations.FirstOrDefault(x => x.Timeframe.Id == item.Id);
                if (evaluation != null)
                {
                    int evaluatedDuration = evaluation.Duration;
                    if (evaluatedDuration != 0)
                    {
                        duration = new TimeSpan(0, evaluatedDuration, 0);
                    }
                }

                // Section.Id.Value throws for a section without an id. The third argument is
                // passed as true for every item.
                result.Add(new BalanceItem(item.Section.Id.Value, duration, true));
            }

            return result;
        }
        #endregion
    }
}
