/*
 * Read access to sections by id or all, plus an existence check.
 */
namespace Ixvirio.Persistence {
    using System.Collections.Generic;
    using Ixvirio.Model;

    public interface ISectionProvider {
        Section Load( int Id );

        IEnumerable<Section> Load();

        bool Any();
    }
}
