/*
 * Read-only access to daily evaluations: all of them, only the latest when requested, by single
 * date, by id, or over a begin–end range.
 */
namespace Ixvirio.Persistence {
    using System;
    using System.Collections.Generic;
    using Ixvirio.Model;

    public interface IDailyEvaluationProvider {
        IEnumerable<DailyEvaluation> Load();

        IEnumerable<DailyEvaluation> Load( bool onlyLatest );

        DailyEvaluation Load( DateTime date );

        DailyEvaluation Load( int Id );

        IEnumerable<DailyEvaluation> Load( DateTime begin, DateTime end );
    }
}
