/*
 * A chart axis with a name, a minimum and maximum value, and an interval, each separately typed.
 */
namespace Melsalor.Chart.Model
{
    public interface IAxis<TValue, TInterval>
    {
        string Name { get; set; }

        TValue MinValue { get; set; }

        TValue MaxValue { get; set; }

        TInterval Interval { get; set; }
    }
}
