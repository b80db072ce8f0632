/*
 * Read access to evaluations by id, by timeframe id, all, or latest only.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Ixvirio.Persistence {
    public interface IEvaluationProvider {
        Evaluation Load( int id );

        Evaluation LoadByTimeframe( int Id );

        IEnumerable<Evaluation> Load();

        IEnumerable<Evaluation> Load( bool onlyLatest );
    }
}
