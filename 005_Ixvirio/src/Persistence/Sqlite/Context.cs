/*
 * Lazily builds and hands out the SQLite-backed data contexts, all sharing one connection
 * descriptor, one calendar provider and the watcher resolved for that connection. Each getter
 * creates its context on first use and passes in other contexts it needs by calling their getters,
 * so one request can build a chain: Question pulls in Survey, AnswerType, AnswerRange and
 * RangeDescription. InitStructure reads every context property to force construction up front.
 * UpdateUserId finds the contexts that can reassign ownership by reflecting over public
 * properties. Dispose rolls back and drops part of the cached contexts and disposes the watcher.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Ixvirio.DbWatcher;
using Ixvirio.Model;
using Ixvirio.Persistence.Calendar;
using Ixvirio.Service;
using Mono.Data.Sqlite;
using Ixvirio.Source.Android.Source.Persistence;
using Ixvirio.Source.Android.Source.Persistence.StructureUpdates;
using Ixvirio.Source.Android.Source.Persistence.Sqlite;
using Ixvirio.Source.Android.Source.Cache;

namespace Ixvirio.Persistence.Sqlite
{
    public class Context : IContext
    {
        /// <summary>
        /// Shared descriptor handed to every context; ContextAim, for one, opens its own
        /// SqliteConnection from its ConnectionString for each operation.
        /// </summary>
        private ISqliteConnection Connection;
        private ICalendarProvider CalendarProvider;
        
        /// <summary>
        /// Backing fields for the lazy getters below; null until the matching property is first
        /// read, and reset to null for some of them by Dispose.
        /// </summary>
        private ContextAim aim;
        private ContextBarrier barrier;
        private ContextColor color;
        private ContextSection section;
        private ContextAssignedTask assignedTask;
        private ContextTask task;
        private ContextTimeframe timeframe;
        private ContextEvaluation evaluation;
        private ContextDailyEvaluation dailyEvaluation;
        private ContextAimEvaluation aimEvaluation;
        private ContextBarrierEvaluation barrierEvaluation;
        private ContextQuestion question;
        private ContextSurvey survey;
        private ContextAnswer answer;
        private ContextAnswerType answerType;
        private ContextAnswerRangeType answerTypeRange;
        private ContextAnswerRangeTypeDescription answerTypeRangeDescription;
        private ContextSectionAim sectionAim;
        private ContextWeekTemplate weekTemplate;
        private ContextTimeframeTemplate timeframeTemplate;
        private ContextUpdates contextUpdates;
        private ContextSyncModel contextSyncModel;
        private CacheManager cache;

        /// <summary>
        /// Exposes the same descriptor given to the constructor.
        /// </summary>
        public ISqliteConnection SqliteConnection { get { return this.Connection; } }

        public IContextQuestion Question
        {
            get
            {
                // The field is assigned only after the constructor returns, so a dependency chain
                // that led back to a context still being built would recurse without end; keep new
                // dependencies acyclic.
                if (this.question == null)
                {
                    // Survey and AnswerType are built first if needed, AnswerType in turn forcing
                    // AnswerRange and then RangeDescription.
                    this.question = new ContextQuestion(this.Connection, this.Survey, this.AnswerType, this.Watcher);
                }
                return this.question;
            }
        }

        public ContextUpdates Updates
        {
            get
            {
                // Created once; on that first read Initialize runs on the new ContextUpdates
                // before Updater.Prepare, and later reads return the same instance without
                // repeating either call.
                if (this.contextUpdates == null)
                {
                    this.contextUpdates = new ContextUpdates(this.Connection);
                    this.contextUpdates.Initialize();
                    Updater.Prepare();
                }
                return this.contextUpdates;
            }
        }

        /// <summary>
        /// Protected rather than public, so the ten SyncModel properties below are the public way
        /// to reach it.
        /// </summary>
        protected ContextSyncModel ContextSyncModel
        {
            get
            {
                if (this.contextSyncModel == null)
                {
                    // One instance serves every ISyncModelContext property below. Creating it
                    // forces all ten contexts it takes into existence.
                    this.contextSyncModel = new ContextSyncModel(this.Connection, this.Watcher, this.Timeframe, this.Evaluation, this.Section, this.DailyEvaluation, this.Answer, this.TimeframeTemplate, this.WeekTemplate, this.Aim, this.Barrier, this.Task);
                }
                return this.contextSyncModel;
            }
        }

        public IContextSurvey Survey {
            get {
                if (this.survey == null) {
                    this.survey = new ContextSurvey(this.Connection, this.Watcher);
                }
                return this.survey;
            } 
        }

        public IContextAnswer Answer {
            get {
                if (this.answer == null) {
                    // Building Answer also builds Question and with it the whole survey and
                    // answer-type chain.
                    this.answer = new ContextAnswer(this.Connection, this.Question, this.Watcher);
                }
                return this.answer;
            }
        }

        public IContextAnswerType AnswerType {
            get {
                if (this.answerType == null) {
                    this.answerType = new ContextAnswerType(this.Connection, this.AnswerRange, this.Watcher);
                }
                return this.answerType;
            } 
        }

        public IContextAnswerRangeType AnswerRange {
            get {
                if (this.answerTypeRange == null) {
                    this.answerTypeRange = new ContextAnswerRangeType(this.Connection, this.RangeDescription, this.Watcher);
                    
                }
                return this.answerTypeRange;
            } 
        }

        public IContextAnswerRangeTypeDescription RangeDescription {
            get {
                if (this.answerTypeRangeDescription == null)
                {
                    this.answerTypeRangeDescription = new ContextAnswerRangeTypeDescription(this.Connection, this.Watcher);
                }
                return this.answerTypeRangeDescription;
            } 
        }

        public IContextDailyEvaluation DailyEvaluation
        {
            get {
                if (this.dailyEvaluation == null)
                {
                    this.dailyEvaluation = new ContextDailyEvaluation(this.Connection, this.Watcher);
                }
                return this.dailyEvaluation;
            } 
        }

        public IContextAimEvaluation AimEvaluation
        {
            get {
                if (this.aimEvaluation == null)
                {
                    // Needs Aim, which needs Section and thus Color, plus DailyEvaluation.
                    this.aimEvaluation = new ContextAimEvaluation(this.Connection, this.Aim, this.DailyEvaluation, this.Watcher);
                }
                return this.aimEvaluation;
            } 
        }
        
        public IContextBarrierEvaluation BarrierEvaluation
        {
            get {
                if (this.barrierEvaluation == null)
                {
                    this.barrierEvaluation = new ContextBarrierEvaluation(this.Connection, this.Barrier, this.DailyEvaluation, this.Watcher);
                }
                return this.barrierEvaluation;
            } 
        }

        public IContextAim Aim
        {
            get {
                if (this.aim == null)
                {
                    // Aim, Barrier and Task each depend on Section, so they all receive the same
                    // ContextSection instance.
                    this.aim = new ContextAim(this.Connection, this.Section, this.Watcher);
                }
                return this.aim;
            } 
        }

        public IContextEvaluation Evaluation
        {
            get {
                if (this.evaluation == null)
                {
                    this.evaluation = new ContextEvaluation(this.Connection, this.Timeframe, this.Watcher);
                }
                return this.evaluation;
            } 
        }

        public IContextBarrier Barrier
        {
            get {
                if (this.barrier == null)
                {
                    this.barrier = new ContextBarrier(this.Connection, this.Section, this.Watcher);
                }
                return this.barrier;
            } 
        }

        public IContextColor Color
        {
            get {
                if (this.color == null)
                {
                    this.color = new ContextColor(this.Connection, this.Watcher);
                }
                return this.color;
            } 
        }

        public IContextSection Section
		{
            get {
                if (this.section == null)
                {
                    // Section is the root that the aim, barrier, task and timeframe contexts build
                    // on; it depends only on Color.
                    this.section = new ContextSection(this.Connection, this.Color, this.Watcher);
                }
                return this.section;
            } 
        }

        public IContextAssignedTask AssignedTask
        {
            get {
                if (this.assignedTask == null)
                {
                    this.assignedTask = new ContextAssignedTask(this.Connection, this.Task, this.Watcher);
                }
                return this.assignedTask;
            } 
        }
        
        public IContextTask Task
        {
            get {
                if (this.task == null)
                {
                    this.task = new ContextTask(this.Connection, this.Section, this.Watcher);
                }
                return this.task;
            } 
        }

        public IContextSectionAim SectionAim
        {
            get {
                if (this.sectionAim == null)
                {
                    this.sectionAim = new ContextSectionAim(this.Connection, this.Watcher);
                }
                return this.sectionAim;
            } 
        }
        
        public IContextTimeframe Timeframe
        {
            get {
                if (this.timeframe == null)
                {
                    // The widest dependency set: the calendar provider, AssignedTask (which brings
                    // Task), Section, Aim, Barrier and Task, plus a TaskService built around this
                    // whole Context and kept by the timeframe context.
                    this.timeframe = new ContextTimeframe(this.CalendarProvider,this.Connection, this.AssignedTask, this.Section, this.Aim, this.Barrier, new TaskService(this), this.Watcher, this.Task);
                }
                return this.timeframe;
            } 
        }

        /// <summary>
        /// Not cached here; every read asks Watcher.GetInstance for the watcher of this connection,
        /// and that result is what each context constructor receives.
        /// </summary>
        public IWatcher Watcher { get { return Ixvirio.DbWatcher.Watcher.GetInstance(this.Connection); } }

        /// <summary>
        /// Likewise resolved on each read through CacheManager.Instance().
        /// </summary>
        public ICacheManager Cache { get { return CacheManager.Instance(); } }

        public IContextWeekTemplate WeekTemplate
        {
            get {
                if (this.weekTemplate == null)
                {
                    this.weekTemplate = new ContextWeekTemplate(this.Connection, this.Watcher, this.TimeframeTemplate);
                }
                return this.weekTemplate;
            } 
        }

        public IContextTimeframeTemplate TimeframeTemplate
        {
            get
            {
                if (this.timeframeTemplate == null)
                {
                    // Needs Task, Section, Barrier and Aim; WeekTemplate reaches all of them
                    // through this getter.
                    this.timeframeTemplate = new ContextTimeframeTemplate(this.Connection, this.Watcher, this.Task, this.Section, this.Barrier, this.Aim);
                }
                return this.timeframeTemplate;
            }
        }

        /// <summary>
        /// All ten SyncModel properties return the same ContextSyncModel object, viewed through a
        /// different ISyncModelContext&lt;T&gt; interface per model type.
        /// </summary>
        public ISyncModelContext<Timeframe> SyncModelTimeframe
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<Evaluation> SyncModelEvaluation
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<Section> SyncModelSection
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<DailyEvaluation> SyncModelDailyEvaluation
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<Answer> SyncModelAnswer
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<TimeframeTemplate> SyncModelTimeframeTemplate
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<WeekTemplate> SyncModelWeekTemplate
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<Aim> SyncModelAim
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<Barrier> SyncModelBarrier
        {
            get { return this.ContextSyncModel; }
        }

        public ISyncModelContext<Model.Task> SyncModelTask
        {   
            get { return this.ContextSyncModel; }
        }
        
        /// <summary>
        /// Both arguments are required; no context is built here, only on first property access.
        /// </summary>
        public Context(ISqliteConnection connection, ICalendarProvider calendarProvider) 
        {
            if (connection == null) { throw new ArgumentNullException("connection"); }
            if (calendarProvider == null) { throw new ArgumentNullException("calendarProvider"); }
            this.Connection = connection;
            this.CalendarProvider = calendarProvider;
            // Turns off caching for week and timeframe templates in the cache manager before any
            // context is used.
            this.Cache.Disable<WeekTemplate>();
            this.Cache.Disable<TimeframeTemplate>();    
        }

        /// <summary>
        /// Gives every context that implements IUserUpdater the new user id; for ContextAim that
        /// rewrites IdUser on every Aim row.
        /// </summary>
        public void UpdateUserId(int newUserId)
        {
            // Reading each property through reflection runs its getter, so every lazy context,
            // including Updates with its Initialize and Updater.Prepare calls and the shared
            // sync-model context, is created here if it was not already. Properties whose value is
            // not an IUserUpdater are skipped.
            foreach (PropertyInfo info in this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = info.GetValue(this, null) as IUserUpdater;
                if (value != null)
                    value.UpdateUser(newUserId);
            }
        }

        /// <summary>
        /// Each ToString call is made only to run the getter; the returned text is discarded.
        /// Updates and the sync-model context are not touched here.
        /// </summary>
        public void InitStructure()
        {
            // Order matters only through the dependency chains: reading Question first already
            // builds Survey, AnswerType, AnswerRange and RangeDescription, so later lines find
            // them cached.
            this.Question.ToString();
            this.Survey.ToString();
            this.Answer.ToString();
            this.AnswerType.ToString();
            this.AnswerRange.ToString();
            this.RangeDescription.ToString();
            this.DailyEvaluation.ToString();
            this.AimEvaluation.ToString();
            this.BarrierEvaluation.ToString();
            this.Aim.ToString();
            this.Evaluation.ToString();
            this.Barrier.ToString();
            this.Color.ToString();
            this.Section.ToString();
            this.AssignedTask.ToString();
            this.Task.ToString();
            this.SectionAim.ToString();
            this.Timeframe.ToString();
            this.WeekTemplate.ToString();
            this.TimeframeTemplate.ToString();
        }

        /// <summary>
        /// Afterwards the context can still be used: the cleared fields are rebuilt by their
        /// getters on next access, while the question, survey, answer, evaluation, template and
        /// sync-model contexts keep their existing instances.
        /// </summary>
        public void Dispose()
        {
            this.CalendarProvider.Reset();
            // The null-conditional calls skip contexts that were never built, so Dispose does not
            // create any of them just to roll them back.
            this.aim?.Rollback();
            this.section?.Rollback();
            this.task?.Rollback();
            this.timeframe?.Rollback();
            this.aim = null;
            this.barrier = null;
            this.color = null;
            this.section = null;
            this.assignedTask = null;
            this.task = null;
            this.timeframe = null;
            // Goes through the Watcher property, which looks up the watcher for this connection
            // again and disposes that instance.
            Watcher.Dispose();
        }
    }
}
