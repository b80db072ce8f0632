// Stand-in for Android.Widget.CompoundButton: a button with a checked state; a tap toggles it, a change raises
// CheckedChange.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        public class CheckedChangeEventArgs : EventArgs
        {
            public bool IsChecked { get; private set; }

            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }
        }

        bool isChecked;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public CompoundButton(Context context) : base(context)
        {
        }

        // android:checked.
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutAttributes attributes = attrs as LayoutAttributes;
            isChecked = attributes != null && attributes.GetBool("checked", false);
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnCheckedChanged();
                // Unlike Android's, nothing stops a CheckedChange handler that sets Checked from
                // raising the event again, nested.
                if (CheckedChange != null)
                    CheckedChange(this, new CheckedChangeEventArgs(value));
            }
        }

        protected virtual void OnCheckedChanged()
        {
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        // As Android's: a tap toggles the state, then the Click handlers run.
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
    }
}
