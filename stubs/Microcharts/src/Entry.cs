// Stand-in for Microcharts.Entry: one value of a chart, with the label drawn under it, the label drawn at it, and its
// colour. GraphGroup names the line an entry belongs to (the app's build of Microcharts has it; the app sets "").
using SkiaSharp;

namespace Microcharts
{
    public class Entry
    {
        public Entry(float value)
        {
            Value = value;
            Color = SKColors.Black;
        }

        public float Value { get; private set; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; }
        public string GraphGroup { get; set; }
    }
}
