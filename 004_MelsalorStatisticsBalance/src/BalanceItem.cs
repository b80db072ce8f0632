/*
 * Holds one duration for a graph id, flagged as actual-state or set-point time; values are set
 * only by the constructor.
 */
using System;

namespace Melsalor.Statistics.Balance
{
    public class BalanceItem
    {
        public int GraphId { get; private set; }
        public TimeSpan Duration { get; private set; }
        public bool IsActualState { get; private set; }

        public BalanceItem(int graphId,TimeSpan duration, bool isActualState)
        {
            Duration = duration;
            IsActualState = isActualState;
            GraphId = graphId;
        }
    }
}
