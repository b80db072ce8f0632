using System;
using System.Collections.Generic;
using System.Linq;

using Melsalor.Statistics.Balance;

namespace Ixvirio.Persistence.Sqlite.Providers
{
    /// <summary>
    /// Feeds the balance graphs with both kinds of items: the actual time of the realized
    /// timeframes in the range and the planned time of the active week template.
    /// </summary>
    public class BalanceItemProvider : IBalanceItemProvider
    {
        private readonly IContextTimeframeTemplate _timeframeTemplate;
        private readonly IContextTimeframe _timeframe;

        /// <summary>
        /// The timeframe store reads the evaluations through the given store, to take the
        /// evaluated duration of a timeframe instead of its planned length.
        /// </summary>
        public BalanceItemProvider(IContextTimeframeTemplate timeframeTemplate, IContextTimeframe timeframe, IContextEvaluation evaluation)
        {
            _timeframeTemplate = timeframeTemplate ?? throw new ArgumentNullException(nameof(timeframeTemplate));
            _timeframe = timeframe ?? throw new ArgumentNullException(nameof(timeframe));
            _timeframe.SetEvaluationProvider(evaluation ?? throw new ArgumentNullException(nameof(evaluation)));
        }

        /// <summary>
        /// Actual items first, then the planned ones. The planned items are one template week
        /// whatever the range, so the range should be one week.
        /// </summary>
        public IEnumerable<BalanceItem> Get(DateTime from, DateTime to)
        {
            return _timeframe.Get(from, to).Concat(_timeframeTemplate.Get(from, to)).ToList();
        }
    }
}
