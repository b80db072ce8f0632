// Stand-in for BetterPickers.TimePickers.TimePickerBuilder: gathers the picker's reference and handlers, and Show
// opens the time picker. The device has no themes, so the style is only kept.
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Util;

namespace BetterPickers.TimePickers
{
    public class TimePickerBuilder
    {
        int reference = -1;
        int styleResId = -1;
        FragmentManager manager;
        readonly List<TimePickerDialogFragment.ITimePickerDialogHandler> handlers = new List<TimePickerDialogFragment.ITimePickerDialogHandler>();

        public TimePickerBuilder SetReference(int reference)
        {
            this.reference = reference;
            return this;
        }

        public TimePickerBuilder SetFragmentManager(FragmentManager manager)
        {
            this.manager = manager;
            return this;
        }

        public TimePickerBuilder SetStyleResId(int styleResId)
        {
            this.styleResId = styleResId;
            return this;
        }

        public TimePickerBuilder AddTimePickerDialogHandler(TimePickerDialogFragment.ITimePickerDialogHandler handler)
        {
            handlers.Add(handler);
            return this;
        }

        // As the library, it shows nothing without a fragment manager or a style.
        public void Show()
        {
            if (manager == null || styleResId == -1)
            {
                Log.Error("TimePickerBuilder", "setFragmentManager() and setStyleResId() must be called.");
                return;
            }
            new TimePickerDialogFragment(reference, handlers).Show();
        }
    }
}
