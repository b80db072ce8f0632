// Stand-in for Android.Widget.RadioButton: a tap checks it (it does not uncheck); in a RadioGroup checking it
// unchecks the others.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void Toggle()
        {
            if (!Checked)
                base.Toggle();
        }

        protected override void OnCheckedChanged()
        {
            RadioGroup group = Parent as RadioGroup;
            if (Checked && group != null)
                group.Checked(this);
        }
    }
}
