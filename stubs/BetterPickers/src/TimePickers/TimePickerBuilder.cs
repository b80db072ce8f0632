// Stand-in for BetterPickers.TimePickers.TimePickerBuilder: gathers the picker's reference and handlers, and Show
// opens the time picker. The device has no fragments or themes, so the fragment manager and the style are not kept.
using System.Collections.Generic;
using Android.Support.V4.App;

namespace BetterPickers.TimePickers
{
    public class TimePickerBuilder
    {
        int reference;
        readonly List<TimePickerDialogFragment.ITimePickerDialogHandler> handlers = new List<TimePickerDialogFragment.ITimePickerDialogHandler>();

        public TimePickerBuilder SetReference(int reference)
        {
            this.reference = reference;
            return this;
        }

        public TimePickerBuilder SetFragmentManager(FragmentManager manager)
        {
            return this;
        }

        public TimePickerBuilder SetStyleResId(int styleResId)
        {
            return this;
        }

        public TimePickerBuilder AddTimePickerDialogHandler(TimePickerDialogFragment.ITimePickerDialogHandler handler)
        {
            handlers.Add(handler);
            return this;
        }

        public void Show()
        {
            new TimePickerDialogFragment(reference, handlers).Show();
        }
    }
}
