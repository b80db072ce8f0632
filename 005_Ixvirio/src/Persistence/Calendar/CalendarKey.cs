/*
 * Declares two calendar keys whose implicit underlying values are zero and one.
 */
namespace Ixvirio.Persistence.Calendar {
    public enum CalendarKey {
        TimeframeId,
        CopyWholeTimeframe
    }
}
