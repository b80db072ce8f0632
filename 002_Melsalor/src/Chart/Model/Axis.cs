/*
 * Holds the name, the minimum and maximum values and the step interval of one chart axis as plain
 * settable properties.
 */
namespace Melsalor.Chart.Model
{
    public class Axis<TValue, TInterval> : IAxis<TValue, TInterval>
    {
        public string Name { get; set; }
        public TValue MinValue { get; set; }
        public TValue MaxValue { get; set; }
        public TInterval Interval { get; set; }
    }
}
