/*
 * Read access to model tasks: all of them, only the latest, or those of one timeframe template.
 */
namespace Ixvirio.Persistence {
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ixvirio.Model;

    public interface ITaskProvider {
        IEnumerable<Ixvirio.Model.Task> Load();

        IEnumerable<Ixvirio.Model.Task> Load( bool onlyLatest );

        IEnumerable<Ixvirio.Model.Task> Load( TimeframeTemplate timeframeTemplate );
    }
}
