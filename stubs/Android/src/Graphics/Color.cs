// Stand-in for Android.Graphics.Color: an ARGB colour value.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
        public static Color DarkGray { get { return new Color(unchecked((int)0xFFA9A9A9)); } }
        public static Color LightBlue { get { return new Color(unchecked((int)0xFFADD8E6)); } }
        public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha << 24) | (red << 16) | (green << 8) | blue);
        }

        // "#RRGGBB" or "#AARRGGBB", as Android reads them.
        public static Color ParseColor(string colorString)
        {
            if (!colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color: " + colorString);
            int value = int.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            return new Color(colorString.Length == 7 ? unchecked((int)0xFF000000) | value : value);
        }
    }
}
