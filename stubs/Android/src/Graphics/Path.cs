// Stand-in for Android.Graphics.Path: a shape of lines; nothing is drawn to pixels, so nothing of it is kept.
namespace Android.Graphics
{
    public class Path : Java.Lang.Object
    {
        public sealed class FillType
        {
            public static readonly FillType EvenOdd = new FillType();
            FillType() { }
        }

        public void SetFillType(FillType ft) { }
        public void MoveTo(float x, float y) { }
        public void LineTo(float x, float y) { }
        public void Close() { }
    }
}
