/*
 * A named, colored, optionally dashed line made of data points. Assigning Values points each
 * item's Parent back to this graph and keeps the points ordered by X, which is what
 * DataPoint.OffsetX relies on. Equality and hash code both use Id.
 */
using Android.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Chart.Model
{
    public class Graph<X, Y> : IGraph<X, Y>, IItemInformation
    {
        private IEnumerable<IDataPoint<X, Y>> values;

        public int Id { get; set; }

        public string Name { get; set; }
        public IEnumerable<IDataPoint<X, Y>> Values
        {
            get { return values; }
            set
            {
                foreach (var item in value)
                {
                    item.Parent = this;
                }

                // OrderBy is deferred, so the sort runs again, over the assigned sequence, each
                // time Values is enumerated.
                values = value.OrderBy(x => x.ValueX);
            }
        }

        public Android.Graphics.Color Color { get; set; }

        public bool IsDashed { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return Id == (obj as Graph<X,Y>).Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public X GetLowestValueX()
        {
            // On an empty graph FirstOrDefault gives null and reading ValueX throws, so callers
            // filter with HasValues first, as LineChart.DrawGraph does.
            return Values.FirstOrDefault().ValueX;
        }

        public bool HasValues()
        {
            return Values.Any();
        }
    }

}
