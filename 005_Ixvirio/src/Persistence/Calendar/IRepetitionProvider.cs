/*
 * Maps repetition modes, given as RepetitionProvider.Mode values or integer ids, to libCalendar
 * intervals and back, and lists items as id-to-text pairs.
 */
namespace Ixvirio.Persistence.Calendar {
    using System.Collections.Generic;
    using libCalendar;
    public interface IRepetitionProvider {
        Interval GetInterval( RepetitionProvider.Mode mode );
        Interval GetInterval( int modeId );
        Dictionary<int, string> GetKeyAndTextValuesOfItems();
        int GetModeId( Interval interval );
        List<RepetitionProvider.Repetition> Repetitions{ get; }
    }
}
