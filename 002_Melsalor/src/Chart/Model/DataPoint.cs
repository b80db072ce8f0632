/*
 * Represents one point of a graph. It holds its data values and the pixel position it was drawn
 * at. Its index along X is its place in the parent graph's sorted values, unless SetOffsetX has
 * overridden it.
 */
using System;
using System.Linq;

namespace Melsalor.Chart.Model
{
    public class DataPoint<TX, TY> : IDataPoint<TX, TY>
    {
        protected int? OverrideOffsetX = null;

        public TX ValueX { get; set; }
        public TY ValueY { get; set; }

        public float PositionX { get; set; }
        public float PositionY { get; set; }

        public IGraph<TX, TY> Parent { get; set; }

        public int OffsetX
        {
            get
            {
                if (OverrideOffsetX.HasValue)
                    return OverrideOffsetX.Value;

                // Parent must be set first; the Graph.Values setter does this. Each read copies
                // the values into a list and searches it, so the cost grows with graph size. If
                // this point is not among them, the result is -1.
                return Parent.Values.ToList().IndexOf(this);
            }
        }



        public double GetDistance(IDataPoint<TX, TY> p)
        {
            return this.GetDistance(p.PositionX, p.PositionY);
        }

        public double GetDistance(float x, float y)
        {
            // Euclidean distance in pixels, for example (0,0) to (3,4) gives 5.
            return System.Math.Sqrt(System.Math.Pow((x - this.PositionX), 2) + System.Math.Pow((y - this.PositionY), 2));
        }

        public void SetOffsetX(int v)
        {
            OverrideOffsetX = v;
        }
    }
}
