// Stand-in for Android.Widget.TimePicker: an hour and a minute, at first the time it is made (the device's type
// command sets them, as "HH:mm").
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class TimePicker : FrameLayout
    {
        int hour = System.DateTime.Now.Hour;
        int minute = System.DateTime.Now.Minute;

        public bool Is24HourView { get; private set; }

        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Java.Lang.Integer CurrentHour
        {
            get { return Java.Lang.Integer.ValueOf(hour); }
            set { hour = value.IntValue(); }
        }

        public Java.Lang.Integer CurrentMinute
        {
            get { return Java.Lang.Integer.ValueOf(minute); }
            set { minute = value.IntValue(); }
        }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView)
        {
            Is24HourView = is24HourView.BooleanValue();
        }
    }
}
