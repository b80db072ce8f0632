// Not an Android type: one text that a view drew on a Canvas, where the device can read it.
namespace Android.Graphics
{
    public class DrawnText
    {
        public string Text { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }

        internal DrawnText(string text, float x, float y)
        {
            Text = text;
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return "\"" + Text + "\" " + (int)X + "," + (int)Y;
        }
    }
}
