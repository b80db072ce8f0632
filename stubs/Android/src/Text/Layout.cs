// Stand-in for Android.Text.Layout: a text laid out in lines.
namespace Android.Text
{
    public abstract class Layout : Java.Lang.Object
    {
        public sealed class Alignment
        {
            public static readonly Alignment AlignNormal = new Alignment();
            Alignment() { }
        }

        public int Height { get; protected set; }
    }
}
