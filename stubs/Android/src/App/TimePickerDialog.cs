// Stand-in for Android.App.TimePickerDialog: a time of day with OK and Cancel; the device's `dialog OK HH:mm` sets
// the time and presses OK, which raises TimeSet.
using System;
using System.Globalization;
using System.IO;
using Android.Content;

namespace Android.App
{
    public class TimePickerDialog : AlertDialog
    {
        readonly EventHandler<TimeSetEventArgs> callBack;
        int hourOfDay;
        int minute;

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            this.callBack = callBack;
            UpdateTime(hourOfDay, minute);
            SetButton(DialogInterface.ButtonPositive, "OK", (sender, e) => OnTimeSet());
            SetButton(DialogInterface.ButtonNegative, "Abbrechen", null);
        }

        public event EventHandler<TimeSetEventArgs> TimeSet;

        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            this.hourOfDay = hourOfDay;
            minute = minuteOfHour;
        }

        void OnTimeSet()
        {
            TimeSetEventArgs args = new TimeSetEventArgs(hourOfDay, minute);
            if (callBack != null)
                callBack(this, args);
            if (TimeSet != null)
                TimeSet(this, args);
        }

        internal override void PrintText(TextWriter output, string indent)
        {
            base.PrintText(output, indent);
            output.WriteLine(indent + "time " + hourOfDay.ToString("00") + ":" + minute.ToString("00"));
        }

        internal override bool Press(string button, string value)
        {
            if (value != null)
            {
                TimeSpan time = TimeSpan.ParseExact(value, @"h\:mm", CultureInfo.InvariantCulture);
                UpdateTime(time.Hours, time.Minutes);
            }
            return base.Press(button, value);
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; private set; }
            public int Minute { get; private set; }
        }
    }
}
