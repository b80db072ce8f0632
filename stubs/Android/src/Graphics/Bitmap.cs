// Stand-in for Android.Graphics.Bitmap: no pixels, it keeps the texts drawn on it.
using System.Collections.Generic;

namespace Android.Graphics
{
    /// <summary>
    /// Holds no pixels, unlike Android's Bitmap; a Canvas on it keeps drawn texts.
    /// </summary>
    public class Bitmap : Java.Lang.Object
    {
        public sealed class Config
        {
            public static readonly Config Argb8888 = new Config();
            Config() { }
        }

        internal readonly List<DrawnText> Texts = new List<DrawnText>();

        public int Width { get; private set; }
        public int Height { get; private set; }

        Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }
    }
}
