/*
 * A chart point carrying typed x and y values, float positions, its owning graph and an x offset,
 * with distance measures to another point or to coordinates.
 */
namespace Melsalor.Chart.Model
{
    public interface IDataPoint<TX, TY>
    {
        TX ValueX { get; set; }

        TY ValueY { get; set; }

        float PositionX { get; set; }

        float PositionY { get; set; }

        IGraph<TX, TY> Parent { get; set; }

        int OffsetX { get; }

        double GetDistance(IDataPoint<TX, TY> p);

        double GetDistance(float x, float y);

        void SetOffsetX(int v);
    }
}
