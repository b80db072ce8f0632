using System;

namespace Melsalor.Utils
{
    /// <summary>
    /// Picks a readable text colour for a background: a colour counts as dark when its perceived
    /// brightness (ITU-R BT.601 weights, 0..255) is below the middle, 128.
    /// </summary>
    public static class ColorUtil
    {
        public static bool IsDarkColor(this Android.Graphics.Color color)
        {
            return IsDark(color.R, color.G, color.B);
        }

        /// <summary>
        /// Takes "RRGGBB", with or without a leading '#', as Ixvirio.Model.Color.RGBCode holds it.
        /// </summary>
        public static bool IsDarkColor(string rgb)
        {
            var code = rgb.TrimStart('#');

            if (code.Length != 6)
                throw new ArgumentException("rgb bad format");

            return IsDark(Convert.ToInt32(code.Substring(0, 2), 16), Convert.ToInt32(code.Substring(2, 2), 16), Convert.ToInt32(code.Substring(4, 2), 16));
        }

        private static bool IsDark(int r, int g, int b)
        {
            return (r * 299 + g * 587 + b * 114) / 1000 < 128;
        }
    }
}
