// Stand-in for BetterPickers.TimePickers.TimePickerDialogFragment: the time picker, shown as a dialog with a text
// field for the time (id betterpickers_time; "14:30" or "1430") and the buttons "OK" (betterpickers_done) and
// "Abbrechen" (betterpickers_cancel). OK with a valid time hands the reference, hour and minute to each handler, then
// closes the picker; as the library's OK button is disabled until a valid time is keyed in, OK does nothing before.
using System.Collections.Generic;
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
            Button cancel = new Button(context) { Id = Resource.Id.betterpickers_cancel, Text = "Abbrechen" };
            done.Click += (sender, e) =>
            {
                int hour;
                int minute;
                if (!TryParse(time.Text, out hour, out minute))
                    return;
                foreach (ITimePickerDialogHandler handler in handlers)
                    handler.OnDialogTimeSet(reference, hour, minute);
                dialog.Dismiss();
            };
            cancel.Click += (sender, e) => dialog.Dismiss();
            content.AddView(time);
            content.AddView(done);
            content.AddView(cancel);
            dialog.SetContentView(content);
            dialog.Show();
        }

        // Hours and minutes as the picker's keypad takes them: up to four digits, the last two the minutes.
        static bool TryParse(string text, out int hour, out int minute)
        {
            hour = 0;
            minute = 0;
            string digits = (text ?? "").Replace(":", "").Trim();
            int value;
            if (digits.Length < 3 || digits.Length > 4 || !digits.All(char.IsDigit) || !int.TryParse(digits, out value))
                return false;
            hour = value / 100;
            minute = value % 100;
            return hour < 24 && minute < 60;
        }
    }
}
