/*
 * Builds per-day totals from the analysis items for the 90-day window ending at the stored date.
 * Each Load creates a new item provider and orders its items by creation time. It then groups them
 * by calendar day and sums the answer values, treating null as zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor
{
    public class DepressionAnalysisResultProvider
    {
        private const int MAX_INTERVALS = 13;

        private DepressionAnalysisItemProvider.FilterType type;
        private IEnumerable<IDepressionAnalysisResultItem> items;

        private DateTime date;
        private int interval;

        public DepressionAnalysisResultProvider(DateTime date, DepressionAnalysisItemProvider.FilterType type)
        {
            this.date = date;
            this.type = type;
            // Day gives 1, Week gives 7.
            this.interval = type == DepressionAnalysisItemProvider.FilterType.Day ? 1 : 7;
            this.items = new List<IDepressionAnalysisResultItem>();
        }

        public IEnumerable<IDepressionAnalysisResultItem> Load()
        {
            // The date field is the end of the window.
            var provider = new DepressionAnalysisItemProvider(this.date, this.type);
            var items = provider.Load()
                .OrderBy(x => x.Created)
                .ToList();

            // With no items, the previous result is returned, initially an empty list.
            if (!items.Any())
            {
                return this.items;
            }

            // The result is a deferred query, so grouping and summing rerun on each enumeration.
            // Days come out ascending because groups keep the first-appearance order of the sorted
            // items.
            this.items = items.GroupBy(x => x.Created.Date).Select(x => new DepressionAnalysisResultItem
            {
                TotalValue = x.Sum(i => i.AnswerId ?? 0),
                Date = x.Key
            });

            return this.items;
        }

        /// <summary>
        /// Maps v to 3 - v, so 0 becomes 3, 1 becomes 2 and 3 becomes 0; null gives 0.
        /// </summary>
        protected int NegateAnswer(int? val)
        {
            if (!val.HasValue)
            {
                return 0;
            }

            return (val.Value - 3) * -1;
        }
    }
}
