/*
 * Pairs a date with an integer total value.
 */
using System;

namespace Melsalor
{
    public interface IDepressionAnalysisResultItem
    {
        DateTime Date { get; set; }

        int TotalValue { get; set; }
    }
}
