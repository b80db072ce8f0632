/*
 * A chart series with an id and its points, plus lookups for the lowest x value and for whether it
 * has any values.
 */
using System.Collections.Generic;

namespace Melsalor.Chart.Model
{
    public interface IGraph<TX, TY> : IItemInformation
    {
        int Id { get; set; }

        IEnumerable<IDataPoint<TX, TY>> Values { get; set; }

        TX GetLowestValueX();

        bool HasValues();
    }
}
