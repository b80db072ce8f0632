/*
 * Supplies the timeframe templates used for synchronization.
 */
namespace Ixvirio.Persistence {
    using System.Collections.Generic;
    using Ixvirio.Model;
    public interface ITimeframeTemplateSyncProvider {
        IEnumerable<TimeframeTemplate> LoadForSync();
    }
}
