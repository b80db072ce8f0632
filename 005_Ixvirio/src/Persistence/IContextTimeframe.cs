namespace Ixvirio.Persistence {
    using System;
    using System.Collections.Generic;
    using Melsalor.Statistics.Balance;
    using libCalendar;
    using Ixvirio.Model;
    using Ixvirio.Persistence.Calendar;
    using Ixvirio.Service;
    using Ixvirio.Source.Android.Source.Persistence;

    /// <summary>
    /// Raised per repetition item when a series changes.
    /// </summary>
    public delegate void RepetitionAdded( object sender, TimeframeEventArgs args );
    public delegate void RepetitionDeleted( object sender, TimeframeEventArgs args );

    /// <summary>
    /// Interface of the user Timeframe table data work.
    /// </summary>
    public interface IContextTimeframe : ITimeframeProvider, ITimeframeShiftValidator, IBalanceItemProvider, IUserUpdater {
        /// <summary>
        /// Gives direct access to the calendar store behind the timeframes.
        /// </summary>
        ICalendarProvider CalendarProvider { get; }

        IRepetitionProvider IntervalProvider { get; }

        AssignedTask LoadAssignedTask( int assignedTaskId );

        Timeframe New( Section section );
        /// <summary>
        /// remindDuration defaults to 10. C# copies optional defaults into each caller at compile
        /// time, so changing it only affects callers that are recompiled.
        /// </summary>
        Timeframe New( TimeframeTemplate template, DateTime date, int remindDuration = 10 );

        /// <summary>
        /// notifyCalender controls whether the calendar is updated too. affectSeries controls
        /// whether the whole repetition series is changed. copyWhole defaults to true and runAsync
        /// to false.
        /// </summary>
        Timeframe Save( Timeframe item, bool notifyCalender, bool affectSeries, bool copyWhole = true, bool runAsync = false );

        /// <summary>
        /// The flags have the same meaning as in Save.
        /// </summary>
        void Delete( Timeframe item, bool notifyCalender, bool affectSeries );

        void Rollback();

        void DeleteAll();
        /// <summary>
        /// The evaluation provider is set after construction instead of passed in.
        /// </summary>
        void SetEvaluationProvider( IEvaluationProvider provider );

        /// <summary>
        /// Wipes internal Timeframes-Cache
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Sets the time of items which have DayOfWeek != Day
        /// </summary>
        /// <param name="time"></param>
        void SetWeeklyTime( TimeSpan time );

        /// <summary>
        /// Sets the time of items which have DayOfWeek == Day
        /// </summary>
        /// <param name="time"></param>
        void SetDailyTime( TimeSpan time );

        /// <summary>
        /// The notification service is set after construction as well.
        /// </summary>
        void SetNotificationProvider( INotificationService notificationService );

        event RepetitionAdded OnItemOfRepetitionAdded;
        event RepetitionDeleted OnItemOfRepetitionDeleted;
        /// <summary>
        /// Errors are reported through this event as well as by throwing.
        /// </summary>
        event ExceptionThrown OnExceptionThrown;
        event DeletmentFailed OnDeletmentFailed;

        void InsertBackup( Timeframe[] items );

        /// <summary>
        /// Takes a repetition id, not an Interval; IntervalProvider converts between the two.
        /// </summary>
        IEnumerable<Entry> GetConflicts(DateTime date, int duration, int repetitionId);
    }
}
