// Stand-in for BetterPickers.TimePickers.TimePickerDialogFragment: the time picker, shown as a dialog with a text
// field for the time (id betterpickers_time, "14:30") and the button "OK" (betterpickers_done), which hands the
// reference, hour and minute to each handler and closes the picker.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;

namespace BetterPickers.TimePickers
{
    public class TimePickerDialogFragment
    {
        public interface ITimePickerDialogHandler
        {
            void OnDialogTimeSet(int reference, int hourOfDay, int minute);
        }

        readonly int reference;
        readonly List<ITimePickerDialogHandler> handlers;

        internal TimePickerDialogFragment(int reference, IEnumerable<ITimePickerDialogHandler> handlers)
        {
            this.reference = reference;
            this.handlers = handlers.ToList();
        }

        internal void Show()
        {
            Context context = Application.Context;
            Dialog dialog = new Dialog(context);
            LinearLayout content = new LinearLayout(context) { Orientation = Orientation.Vertical };
            EditText time = new EditText(context) { Id = Resource.Id.betterpickers_time };
            Button done = new Button(context) { Id = Resource.Id.betterpickers_done, Text = "OK" };
            done.Click += (sender, e) =>
            {
                DateTime set = DateTime.ParseExact(time.Text, "H:mm", CultureInfo.InvariantCulture);
                foreach (ITimePickerDialogHandler handler in handlers)
                    handler.OnDialogTimeSet(reference, set.Hour, set.Minute);
                dialog.Dismiss();
            };
            content.AddView(time);
            content.AddView(done);
            dialog.SetContentView(content);
            dialog.Show();
        }
    }
}
