/*
 * Supplies the balance items for a time range, which BalanceGraphProvider groups per graph.
 */
using System;
using System.Collections.Generic;

namespace Melsalor.Statistics.Balance
{
    public interface IBalanceItemProvider
    {
        IEnumerable<BalanceItem> Get(DateTime from, DateTime to);
    }
}
