/*
 * Sums item durations for one graph id into two running totals, actual time and set-point time,
 * both starting at zero.
 */
using System;

namespace Melsalor.Statistics.Balance
{
    public class BalanceGraph
    {
        public int Id { get; private set; }
        public TimeSpan ActualTime { get; private set; }
        public TimeSpan SetPointTime { get; private set; }

        public BalanceGraph(int id)
        {
            Id = id;
            ActualTime=new TimeSpan();
            SetPointTime=new TimeSpan();
        }

        public void AddItem(BalanceItem item)
        {
            // Each item adds to exactly one total; e.g. a 5-minute actual item and a 3-minute
            // non-actual item leave ActualTime at 5 and SetPointTime at 3.
            if (item.IsActualState)
            {
                AddActualTime(item.Duration);
                return;
            }
            AddSetPointTime(item.Duration);
        }

        private void AddActualTime(TimeSpan t)
        {
            ActualTime=ActualTime.Add(t);
        }

        private void AddSetPointTime(TimeSpan t)
        {
            SetPointTime = SetPointTime.Add(t);
        }
    }
}
