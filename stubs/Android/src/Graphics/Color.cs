// Stand-in for Android.Graphics.Color: an ARGB colour value.
using System;
using System.Globalization;

namespace Android.Graphics
{
    /// <summary>
    /// Packs the colour into one ARGB int, alpha in the top byte.
    /// </summary>
    public struct Color
    {
        int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            argb = (a << 24) | ((r & 0xFF) << 16) | ((g & 0xFF) << 8) | (b & 0xFF);
        }

        public byte A { get { return (byte)(argb >> 24); } set { argb = (argb & 0x00FFFFFF) | (value << 24); } }
        public byte R { get { return (byte)(argb >> 16); } set { argb = (argb & unchecked((int)0xFF00FFFF)) | (value << 16); } }
        public byte G { get { return (byte)(argb >> 8); } set { argb = (argb & unchecked((int)0xFFFF00FF)) | (value << 8); } }
        public byte B { get { return (byte)argb; } set { argb = (argb & unchecked((int)0xFFFFFF00)) | value; } }

        public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
        public static Color DarkGray { get { return new Color(unchecked((int)0xFFA9A9A9)); } }
        public static Color DarkGreen { get { return new Color(unchecked((int)0xFF006400)); } }
        public static Color DarkOrange { get { return new Color(unchecked((int)0xFFFF8C00)); } }
        public static Color Green { get { return new Color(unchecked((int)0xFF008000)); } }
        public static Color LightBlue { get { return new Color(unchecked((int)0xFFADD8E6)); } }
        public static Color LightGray { get { return new Color(unchecked((int)0xFFD3D3D3)); } }
        public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }

        public int ToArgb()
        {
            return argb;
        }

        public static implicit operator int(Color color)
        {
            return color.argb;
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        // "#RRGGBB" or "#AARRGGBB", as Android reads them.
        public static Color ParseColor(string colorString)
        {
            if (colorString == null)
                throw new NullReferenceException();
            // Only the hex forms are read here; Android's parseColor also takes colour names such
            // as "red", which throw ArgumentException in this stub.
            if (!colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color: " + colorString);
            int value = int.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            return new Color(colorString.Length == 7 ? unchecked((int)0xFF000000) | value : value);
        }
    }
}
