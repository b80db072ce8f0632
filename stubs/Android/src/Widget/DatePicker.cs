// Stand-in for Android.Widget.DatePicker: a date (the device's type command sets it); as Android's, the month of Init
// and of the listener counts from 0, and a day or month past its end runs on into the next (Java's lenient calendar).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class DatePicker : FrameLayout
    {
        public interface IOnDateChangedListener : IJavaObject
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }

        DateTime date = DateTime.Today;
        IOnDateChangedListener listener;

        public bool CalendarViewShown { get; set; }

        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DateTime DateTime
        {
            get { return date; }
            set { UpdateDate(value.Year, value.Month - 1, value.Day); }
        }

        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            date = Lenient(year, monthOfYear, dayOfMonth);
            listener = onDateChangedListener;
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DateTime old = date;
            date = Lenient(year, month, dayOfMonth);
            if (date != old && listener != null)
                listener.OnDateChanged(this, date.Year, date.Month - 1, date.Day);
        }

        static DateTime Lenient(int year, int month, int dayOfMonth)
        {
            return new DateTime(year, 1, 1).AddMonths(month).AddDays(dayOfMonth - 1);
        }
    }
}
