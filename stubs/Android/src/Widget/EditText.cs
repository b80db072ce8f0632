// Stand-in for Android.Widget.EditText: a text view that the user types into (the device's type command sets its text).
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public int SelectionStart { get; private set; }

        public EditText(Context context) : base(context)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Focusable = true;
        }

        public void SetSelection(int index)
        {
            if (index < 0 || index > Text.Length)
                throw new System.ArgumentOutOfRangeException("index", "setSpan (" + index + " ... " + index + ") ends beyond length " + Text.Length);
            SelectionStart = index;
        }
    }
}
