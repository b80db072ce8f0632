/*
 * Numbers the permission categories from zero to four, one per data kind.
 */
namespace Ixvirio.Source.Android.Source.Model {
    public enum PermissionType : int {
        Timeframe = 0,
        Section = 1,
        Questionairy = 2,
        Evaluation = 3,
        DailyEvaluation = 4,
    }
}
