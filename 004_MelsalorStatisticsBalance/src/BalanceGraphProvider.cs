/*
 * Groups the items returned for a time range into one BalanceGraph per GraphId, so each graph
 * holds the summed durations of its own items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Statistics.Balance
{
    public class BalanceGraphProvider
    {
        private readonly IBalanceItemProvider _itemProvider;

        public BalanceGraphProvider(IBalanceItemProvider itemProvider)
        {
            if (itemProvider == null)
                throw new ArgumentNullException("itemProvider");
            _itemProvider = itemProvider;
        }

        public IEnumerable<BalanceGraph> GetGraphs(DateTime @from, DateTime to)
        {
            var graphs = new List<BalanceGraph>();

            foreach (var item in _itemProvider.Get(from, to))
            {
                // A graph is created the first time its id appears, so the result keeps
                // first-appearance order; an empty item sequence yields an empty list.
                if (!graphs.Any(x => x.Id == item.GraphId))
                    graphs.Add(new BalanceGraph(item.GraphId));

                graphs.First(x => x.Id == item.GraphId).AddItem(item);
            }
            return graphs;
        }


    }
}
