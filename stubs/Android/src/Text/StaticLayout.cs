// Stand-in for Android.Text.StaticLayout: there are no fonts here, so a character is taken as half the text size
// wide and a line as the text size high (times spacingmult, plus spacingadd).
using System;

namespace Android.Text
{
    public class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
        {
            int lines = Math.Max(1, (int)Math.Ceiling(source.Length * paint.TextSize / 2 / width));
            Height = (int)Math.Ceiling(lines * (paint.TextSize * spacingmult + spacingadd));
        }
    }
}
