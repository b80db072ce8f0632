/*
 * Ten entity kinds in the model-sync namespace, implicitly numbered zero to nine.
 */
namespace Ixvirio.Source.Android.Source.ModelSync {
    public enum SyncModelEntity {
        Section,
        Timeframe,
        TimeframeTemplate,
        Evaluation,
        DailyEvaluation,
        Answer,
        WeekTemplate,
        Aim,
        Barrier,
        Task,
    }
}
