// Stand-in for Android.Widget.RadioGroup: holds radio buttons of which one at most is checked.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class RadioGroup : LinearLayout
    {
        // Vertical unless android:orientation says otherwise, as Android's.
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutAttributes attributes = attrs as LayoutAttributes;
            if (attributes == null || attributes.Raw("orientation") == null)
                Orientation = Orientation.Vertical;
        }

        internal void Checked(RadioButton button)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                RadioButton other = GetChildAt(i) as RadioButton;
                if (other != null && other != button)
                    other.Checked = false;
            }
        }
    }
}
