/*
 * Lists restore stages from Init through per-entity restore steps to Validating and Finished;
 * declaration order gives them implicit values zero to thirteen.
 */
namespace Ixvirio.Source.Android.Source.ModelRestore {
    public enum RestoreProgress {
        Init,
        RestoreAnswers,
        RestoreDailyEvaluations,
        RestoreEvaluations,
        RestoreSections,
        RestoreSocioData,
        RestoreTimeframes,
        RestoreTimeframeTemplates,
        RestoreWeekTemplate,
        RestoreAims,
        RestoreBarriers,
        RestoreTasks,
        Validating,
        Finished,
    }
}
