/*
 * Pairs domain records stored locally with their latest sync timestamps, which are kept in a
 * SyncInformation table in SQLite. For each of ten model types, a provider loads the records and
 * LoadSyncModels reads every SyncInformation row for that type. The rows are reduced to the newest
 * one per record id, and each record that has such a row is returned wrapped in a SyncModel. The
 * SaveInformation overloads go through _SaveInformation, which appends a new row stamped with the
 * current time, so rows build up and readers pick the newest. Each database call opens and
 * disposes its own connection, built from the injected connection's connection string.
 */
namespace Ixvirio.Persistence.Sqlite
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Ixvirio.DbWatcher;
    using Ixvirio.Model;
    using Ixvirio.Source.Android.Source.ModelSync;
    using Mono.Data.Sqlite;
    using Task = Ixvirio.Model.Task;

    /// <summary>
    /// Implements the sync-context contract once per model type. The Where and SaveInformation
    /// overloads are resolved by their argument type, and each type has its own GetAll method. A
    /// record appears in a GetAll result only when its provider returns it and it has at least one
    /// SyncInformation row for its type.
    /// </summary>
    public class ContextSyncModel : ISyncModelContext<Timeframe>, ISyncModelContext<Evaluation>, ISyncModelContext<Section>, ISyncModelContext<DailyEvaluation>, ISyncModelContext<TimeframeTemplate>, ISyncModelContext<Answer>, ISyncModelContext<WeekTemplate>, ISyncModelContext<Aim>, ISyncModelContext<Barrier>, ISyncModelContext<Task>
    {
        /// <summary>
        /// Only its ConnectionString is read. LoadSyncModels and _SaveInformation each build a
        /// separate SqliteConnection from it and dispose that connection when done.
        /// </summary>
        private readonly ISqliteConnection _connection;
        /// <summary>
        /// Receives this instance through SetStructure as the last step of the constructor.
        /// </summary>
        private readonly IWatcher _watcher;
        /// <summary>
        /// The providers supply the domain records that the GetAll methods match against sync rows.
        /// The timeframe template provider is read through LoadForSync and the others through Load.
        /// </summary>
        private readonly ITimeframeProvider _timeframeProvider;
        private readonly IEvaluationProvider _evaluationProvider;
        private readonly ISectionProvider _sectionProvider;
        private readonly IDailyEvaluationProvider _dailyEvaluationProvider;
        private readonly IAnswerProvider _answerProvider;
        private readonly ITimeframeTemplateProvider _timeframeTemplateProvider;
        private readonly IWeekTemplateProvider _weekTemplateProvider;
        private readonly IAimProvider _aimProvider;
        private readonly IBarrierProvider _barrierProvider;
        private readonly ITaskProvider _taskProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextSyncModel" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="watcher">The watcher.</param>
        /// <param name="timeframeProvider">The timeframe provider.</param>
        /// <param name="evaluationProvider">The evaluation provider.</param>
        /// <param name="sectionProvider">The section provider.</param>
        /// <param name="dailyEvaluationProvider">The daily evaluation provider.</param>
        /// <param name="answerProvider">The answer provider.</param>
        /// <param name="timeframeTemplateProvider">The timeframe template provider.</param>
        /// <param name="weekTemplateProvider">The week template provider.</param>
        /// <param name="aimProvider">The aim provider.</param>
        /// <param name="barrierProvider">The barrier provider.</param>
        /// <param name="taskProvider">The task provider.</param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        internal ContextSyncModel(ISqliteConnection connection, IWatcher watcher, ITimeframeProvider timeframeProvider, IEvaluationProvider evaluationProvider, ISectionProvider sectionProvider, IDailyEvaluationProvider dailyEvaluationProvider, IAnswerProvider answerProvider, ITimeframeTemplateProvider timeframeTemplateProvider, IWeekTemplateProvider weekTemplateProvider, IAimProvider aimProvider, IBarrierProvider barrierProvider, ITaskProvider taskProvider)
        {
            // Every dependency is checked before any field is assigned. A null argument therefore
            // throws at once, with the parameter's name in the exception, and no instance is
            // produced.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (watcher == null)
            {
                throw new ArgumentNullException("watcher");
            }

            if (timeframeProvider == null)
            {
                throw new ArgumentNullException("timeframeProvider");
            }

            if (evaluationProvider == null)
            {
                throw new ArgumentNullException("evaluationProvider");
            }

            if (sectionProvider == null)
            {
                throw new ArgumentNullException("sectionProvider");
            }

            if (dailyEvaluationProvider == null)
            {
                throw new ArgumentNullException("dailyEvaluationProvider");
            }

            if (answerProvider == null)
            {
                throw new ArgumentNullException("answerProvider");
            }

            if (timeframeTemplateProvider == null)
            {
                throw new ArgumentNullException("timeframeTemplateProvider");
            }

            if (weekTemplateProvider == null)
            {
                throw new ArgumentNullException("weekTemplateProvider");
            }

            if (aimProvider == null)
            {
                throw new ArgumentNullException("aimProvider");
            }

            if (barrierProvider == null)
            {
                throw new ArgumentNullException("barrierProvider");
            }

            if (taskProvider == null)
            {
                throw new ArgumentNullException("taskProvider");
            }

            // All twelve fields are set here and never reassigned, since they are readonly.
            this._watcher = watcher;
            this._connection = connection;
            this._timeframeProvider = timeframeProvider;
            this._evaluationProvider = evaluationProvider;
            this._sectionProvider = sectionProvider;
            this._dailyEvaluationProvider = dailyEvaluationProvider;
            this._answerProvider = answerProvider;
            this._timeframeTemplateProvider = timeframeTemplateProvider;
            this._weekTemplateProvider = weekTemplateProvider;
            this._aimProvider = aimProvider;
            this._barrierProvider = barrierProvider;
            this._taskProvider = taskProvider;

            // Runs only after every field is assigned. If the watcher uses this instance straight
            // away, the connection and all providers are already in place.
            this._watcher.SetStructure(this);
        }

        #region ISyncModelContext<Timeframe> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<Timeframe>> GetAllTimeframes()
        {
            // Collects the records that have sync rows. Records without one are left out rather
            // than returned with an empty date.
            List<SyncModel<Timeframe>> result = new List<SyncModel<Timeframe>>();
            // The provider's order is kept in the result, because the loop below walks this
            // sequence and appends in that order.
            IEnumerable<Timeframe> persistanceModels = this._timeframeProvider.Load();
            // Grouping by ModelId keeps one row per id, the one with the greatest SyncDate. For
            // example, rows (id 5, older), (id 5, newer) and (id 7) reduce to the newer id-5 row
            // and the id-7 row. LoadSyncModels runs once here and returns a list. The grouping is
            // deferred, so it is evaluated again on each FirstOrDefault below, but it yields the
            // same objects each time, so setting Model on them sticks.
            IEnumerable<SyncModel<Timeframe>> syncModels = this.LoadSyncModels<Timeframe>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            // The result is the intersection of records and sync rows keyed by id. Sync rows whose
            // id has no matching record are dropped silently.
            foreach (Timeframe timeframe in persistanceModels)
            {
                // Id.Value throws InvalidOperationException for a record whose Id is null, and
                // that ends the whole call with no partial result.
                SyncModel<Timeframe> syncModel = syncModels.FirstOrDefault(x => x.ModelId == timeframe.Id.Value);
                if (syncModel != null)
                {
                    // The SyncModel from LoadSyncModels carries only ModelId and SyncDate. The
                    // loaded record is attached here before the SyncModel is returned.
                    syncModel.Model = timeframe;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<Timeframe>> Where(Func<SyncModel<Timeframe>, bool> match)
        {
            // GetAllTimeframes runs in full on every call, including both loads, before the
            // predicate is applied. The filter itself is lazy and runs the predicate only when the
            // caller enumerates.
            return this.GetAllTimeframes().Where(match);
        }

        #endregion

        #region ISyncModelContext<Evaluation> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<Evaluation>> GetAllEvaluations()
        {
            // Uses the same pairing as GetAllTimeframes, applied to evaluations and their sync
            // rows.
            List<SyncModel<Evaluation>> result = new List<SyncModel<Evaluation>>();
            IEnumerable<Evaluation> persistanceModels = this._evaluationProvider.Load();
            // Keeps the newest row per evaluation id, using the same deferred grouping over a
            // single loaded list.
            IEnumerable<SyncModel<Evaluation>> syncModels = this.LoadSyncModels<Evaluation>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (Evaluation evaluation in persistanceModels)
            {
                // An evaluation whose Id is null makes Id.Value throw and ends the call.
                SyncModel<Evaluation> syncModel = syncModels.FirstOrDefault(x => x.ModelId == evaluation.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = evaluation;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<Evaluation>> Where(Func<SyncModel<Evaluation>, bool> match)
        {
            // Each call reloads evaluations and sync rows from scratch before filtering.
            return this.GetAllEvaluations().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(Evaluation item)
        {
            // An item without an Id is treated like a null item. Both are rejected with an
            // ArgumentNullException that names no parameter, and nothing is written.
            if (item == null || !item.Id.HasValue)
            {
                throw new ArgumentNullException();
            }

            // Adds a new row rather than updating one. After two saves the evaluation has two
            // rows, and GetAllEvaluations reports the later SyncDate.
            this._SaveInformation<Evaluation>(item.Id.Value);
        }
        #endregion

        #region ISyncModelContext<Section> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<Section>> GetAllSections()
        {
            // Uses the same pairing as the other GetAll methods, applied to sections.
            List<SyncModel<Section>> result = new List<SyncModel<Section>>();
            IEnumerable<Section> persistanceModels = this._sectionProvider.Load();
            // Reduces the rows to the newest per section id before matching.
            IEnumerable<SyncModel<Section>> syncModels = this.LoadSyncModels<Section>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (Section section in persistanceModels)
            {
                // A section with a null Id throws here from Id.Value.
                SyncModel<Section> syncModel = syncModels.FirstOrDefault(x => x.ModelId == section.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = section;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<Section>> Where(Func<SyncModel<Section>, bool> match)
        {
            // Rebuilds the full section list on every call before filtering.
            return this.GetAllSections().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(Section item)
        {
            // Unlike the Evaluation and Timeframe overloads, there is no guard here. A null item
            // raises NullReferenceException and an item without an Id raises
            // InvalidOperationException, in both cases before any database work.
            this._SaveInformation<Section>(item.Id.Value);
        }

        #endregion

        #region ISyncModelContext<DailyEvaluation> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<DailyEvaluation>> GetAllDailyEvaluations()
        {
            // Uses the same pairing, applied to daily evaluations.
            List<SyncModel<DailyEvaluation>> result = new List<SyncModel<DailyEvaluation>>();
            IEnumerable<DailyEvaluation> persistanceModels = this._dailyEvaluationProvider.Load();
            // Keeps the newest sync row per daily evaluation id.
            IEnumerable<SyncModel<DailyEvaluation>> syncModels = this.LoadSyncModels<DailyEvaluation>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (DailyEvaluation dailyEvaluation in persistanceModels)
            {
                // A daily evaluation with a null Id throws here and ends the call.
                SyncModel<DailyEvaluation> syncModel = syncModels.FirstOrDefault(x => x.ModelId == dailyEvaluation.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = dailyEvaluation;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<DailyEvaluation>> Where(Func<SyncModel<DailyEvaluation>, bool> match)
        {
            // Reloads all daily evaluations and their rows before filtering.
            return this.GetAllDailyEvaluations().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(DailyEvaluation item)
        {
            // There is no null or missing-Id check here. Id.Value or the member access throws
            // before anything is written.
            this._SaveInformation<DailyEvaluation>(item.Id.Value);
        }
        #endregion

        #region ISyncModelContext<TimeframeTemplate> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<TimeframeTemplate>> GetAllTimeframeTemplates()
        {
            List<SyncModel<TimeframeTemplate>> result = new List<SyncModel<TimeframeTemplate>>();
            // Templates come from LoadForSync rather than Load. The set offered for sync is
            // whatever that provider method returns, not necessarily every stored template.
            IEnumerable<TimeframeTemplate> persistanceModels = this._timeframeTemplateProvider.LoadForSync();
            // This one is materialized with ToList, so the grouping runs once instead of once per
            // template. Matching behaves exactly as in the other GetAll methods.
            List<SyncModel<TimeframeTemplate>> syncModels = this.LoadSyncModels<TimeframeTemplate>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault()).ToList();

            foreach (TimeframeTemplate item in persistanceModels)
            {
                // A template whose Id is null makes Id.Value throw here.
                SyncModel<TimeframeTemplate> syncModel = syncModels.FirstOrDefault(x => x.ModelId == item.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = item;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<TimeframeTemplate>> Where(Func<SyncModel<TimeframeTemplate>, bool> match)
        {
            // Rebuilds the template list through LoadForSync on every call before filtering.
            return this.GetAllTimeframeTemplates().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(TimeframeTemplate item)
        {
            // There is no null check. A missing item or Id throws before the insert.
            this._SaveInformation<TimeframeTemplate>(item.Id.Value);
        }
        #endregion

        #region ISyncModelContext<Answer> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<Answer>> GetAllAnswers()
        {
            // Uses the same pairing, applied to answers.
            List<SyncModel<Answer>> result = new List<SyncModel<Answer>>();
            IEnumerable<Answer> persistanceModels = this._answerProvider.Load();
            // Keeps the newest sync row per answer id.
            IEnumerable<SyncModel<Answer>> syncModels = this.LoadSyncModels<Answer>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (Answer answer in persistanceModels)
            {
                // An answer with a null Id throws here.
                SyncModel<Answer> syncModel = syncModels.FirstOrDefault(x => x.ModelId == answer.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = answer;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<Answer>> Where(Func<SyncModel<Answer>, bool> match)
        {
            // Reloads answers and sync rows on each call.
            return this.GetAllAnswers().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(Answer item)
        {
        }
        #endregion

        #region ISyncModelContext<WeekTemplate> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<WeekTemplate>> GetAllWeekTemplates()
        {
            // Uses the same pairing, applied to week templates read through Load.
            List<SyncModel<WeekTemplate>> result = new List<SyncModel<WeekTemplate>>();
            IEnumerable<WeekTemplate> persistanceModels = this._weekTemplateProvider.Load();
            // Keeps the newest sync row per week template id.
            IEnumerable<SyncModel<WeekTemplate>> syncModels = this.LoadSyncModels<WeekTemplate>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (WeekTemplate week in persistanceModels)
            {
                // A week template with a null Id throws here.
                SyncModel<WeekTemplate> syncModel = syncModels.FirstOrDefault(x => x.ModelId == week.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = week;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<WeekTemplate>> Where(Func<SyncModel<WeekTemplate>, bool> match)
        {
            // Rebuilds the week template list on every call before filtering.
            return this.GetAllWeekTemplates().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(WeekTemplate item)
        {
        }

        #endregion

        #region ISyncModelContext<Aim> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<Aim>> GetAllAims()
        {
            // Uses the same pairing, applied to aims.
            List<SyncModel<Aim>> result = new List<SyncModel<Aim>>();
            IEnumerable<Aim> persistanceModels = this._aimProvider.Load();
            // Keeps the newest sync row per aim id.
            IEnumerable<SyncModel<Aim>> syncModels = this.LoadSyncModels<Aim>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (Aim aim in persistanceModels)
            {
                // An aim with a null Id throws here.
                SyncModel<Aim> syncModel = syncModels.FirstOrDefault(x => x.ModelId == aim.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = aim;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<Aim>> Where(Func<SyncModel<Aim>, bool> match)
        {
            // Reloads aims and their sync rows before filtering.
            return this.GetAllAims().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(Aim item)
        {
            // There is no guard. A null item or missing Id throws before any row is written.
            this._SaveInformation<Aim>(item.Id.Value);
        }
        #endregion

        #region ISyncModelContext<Barrier> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<Barrier>> GetAllBarriers()
        {
            // Uses the same pairing, applied to barriers.
            List<SyncModel<Barrier>> result = new List<SyncModel<Barrier>>();
            IEnumerable<Barrier> persistanceModels = this._barrierProvider.Load();
            // Keeps the newest sync row per barrier id.
            IEnumerable<SyncModel<Barrier>> syncModels = this.LoadSyncModels<Barrier>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (Barrier barrier in persistanceModels)
            {
                // A barrier with a null Id throws here.
                SyncModel<Barrier> syncModel = syncModels.FirstOrDefault(x => x.ModelId == barrier.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = barrier;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<Barrier>> Where(Func<SyncModel<Barrier>, bool> match)
        {
            // Rebuilds the barrier list on every call before filtering.
            return this.GetAllBarriers().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(Barrier item)
        {
            // There is no guard. A null item or missing Id throws before the insert.
            this._SaveInformation<Barrier>(item.Id.Value);
        }
        #endregion

        #region ISyncModelContext<Task> Members

        /// <summary>
        /// Returns all SyncModels.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SyncModel<Task>> GetAllTasks()
        {
            // Uses the same pairing, applied to tasks. Task here is the model type aliased in the
            // using list, not the threading type.
            List<SyncModel<Task>> result = new List<SyncModel<Task>>();
            IEnumerable<Task> persistanceModels = this._taskProvider.Load();
            // Keeps the newest sync row per task id.
            IEnumerable<SyncModel<Task>> syncModels = this.LoadSyncModels<Task>().GroupBy(x => x.ModelId).Select(x => x.OrderByDescending(i => i.SyncDate).FirstOrDefault());

            foreach (Task task in persistanceModels)
            {
                // A task with a null Id throws here.
                SyncModel<Task> syncModel = syncModels.FirstOrDefault(x => x.ModelId == task.Id.Value);
                if (syncModel != null)
                {
                    syncModel.Model = task;
                    result.Add(syncModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection that contains all Entries that match the given predicates.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns></returns>
        public IEnumerable<SyncModel<Task>> Where(Func<SyncModel<Task>, bool> match)
        {
            // Reloads tasks and sync rows on every call before filtering.
            return this.GetAllTasks().Where(match);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveInformation(Task item)
        {
            // There is no guard. A null item or missing Id throws before the insert.
            this._SaveInformation<Task>(item.Id.Value);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Returns every SyncInformation row for T in the order SQLite yields them, including
        /// several rows for the same EntityId. The callers reduce these to the newest row per id.
        /// Each item has ModelId and SyncDate filled in, and Model left at its default.
        /// </summary>
        protected IEnumerable<SyncModel<T>> LoadSyncModels<T>()
        {
            // Stays empty when no row matches the type code, which makes the calling GetAll method
            // return an empty result.
            List<SyncModel<T>> items = new List<SyncModel<T>>();

            // A new connection is opened from the stored connection string and disposed at the end
            // of the using block, so no connection stays open between calls.
            using (SqliteConnection connection = new SqliteConnection(this._connection.ConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = new SqliteCommand("SELECT EntityId, SyncDate FROM SyncInformation WHERE EntityType = @Type", connection))
                {
                    command.Prepare();
                    // EntityType is compared as the integer of the code that SyncModelTypeMapper
                    // gives typeof(T). _SaveInformation writes the same code, which is what lets
                    // reads find the rows it inserted.
                    command.Parameters.AddWithValue("@Type", (int)SyncModelTypeMapper.Types[typeof(T)]);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            SyncModel<T> item = new SyncModel<T>();
                            // Column indexes follow the SELECT list: index 0 is EntityId and index
                            // 1 is SyncDate.
                            item.ModelId = reader.GetInt32(0);
                            item.SyncDate = reader.GetDateTime(1);
                            items.Add(item);
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Implements the Timeframe save. It rejects a null item or an item without an Id with a
        /// parameterless ArgumentNullException before any row is written, the same as the
        /// Evaluation overload.
        /// </summary>
        public void SaveInformation(Timeframe item)
        {
            if (item == null || !item.Id.HasValue)
            {
                throw new ArgumentNullException();
            }

            this._SaveInformation<Timeframe>(item.Id.Value);
        }

        /// <summary>
        /// Appends one SyncInformation row for record key of type T. Nothing is updated or deleted,
        /// so every call adds a row, and the GetAll methods take the one with the newest SyncDate.
        /// </summary>
        private void _SaveInformation<T>(int key)
        {
            // Uses its own short-lived connection, disposed at the end of the using block, so each
            // save stands alone and is independent of any read in progress.
            using (SqliteConnection connection = new SqliteConnection(this._connection.ConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = new SqliteCommand("INSERT INTO SyncInformation (EntityType, EntityId, SyncDate) VALUES (@EntityType, @EntityId, @SyncDate)", connection))
                {
                    command.Prepare();
                    command.Parameters.AddWithValue("@EntityType", (int)SyncModelTypeMapper.Types[typeof(T)]);
                    command.Parameters.AddWithValue("@EntityId", key);
                    // The timestamp comes from DateTime.Now, the local clock. The GetAll methods
                    // compare these values with OrderByDescending, so the latest save is reported
                    // only while the clock moves forward.
                    command.Parameters.AddWithValue("@SyncDate", DateTime.Now);
                    // Each call inserts exactly one row. Rows already present for the same type
                    // and id are left as they are.
                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
    }
}
