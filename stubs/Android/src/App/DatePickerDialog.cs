// Stand-in for Android.App.DatePickerDialog: a date with OK and Cancel; the device's `dialog OK yyyy-MM-dd` sets the
// date and presses OK, which raises DateSet. Months are counted from 0, as Android's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.Content;

namespace Android.App
{
    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;
        DateTime date;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            this.callBack = callBack;
            UpdateDate(year, monthOfYear, dayOfMonth);
            // Both button labels are fixed strings in this stub, whereas Android takes them from
            // the system's localized resources.
            SetButton(DialogInterface.ButtonPositive, "OK", (sender, e) => OnDateSet());
            SetButton(DialogInterface.ButtonNegative, "Abbrechen", null);
        }

        public event EventHandler<DateSetEventArgs> DateSet;

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            date = new DateTime(year, month + 1, dayOfMonth);
        }

        void OnDateSet()
        {
            DateSetEventArgs args = new DateSetEventArgs(date);
            if (callBack != null)
                callBack(this, args);
            if (DateSet != null)
                DateSet(this, args);
        }

        internal override void PrintText(TextWriter output, string indent)
        {
            base.PrintText(output, indent);
            output.WriteLine(indent + "date " + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        internal override bool Press(string button, string value)
        {
            if (value != null)
                date = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return base.Press(button, value);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; private set; }
            public int Year { get { return Date.Year; } }
        }
    }
}
