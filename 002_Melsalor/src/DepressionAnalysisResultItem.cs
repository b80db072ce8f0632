/*
 * Data holder for one day's date and its summed answer total.
 */
using System;

namespace Melsalor
{
    public class DepressionAnalysisResultItem : IDepressionAnalysisResultItem
    {
        public DateTime Date { get; set; }
        public int TotalValue { get; set; }
    }
}
