/*
 * A ScrollView that reports each vertical scroll change as a signed pixel delta through
 * OnScrolledPixel. CalendarScroller uses this delta to forward the movement to the calendar and to
 * release its busy flag.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace CustomCalendar.Auxiliaries
{
    public class CustomScrollView : ScrollView
    {
        #region Delegates
        public delegate void scrolledPixel(int diff);
        #endregion


        #region Events
        public event scrolledPixel OnScrolledPixel;
        #endregion


        #region CTOR
        public CustomScrollView(Context context) : base(context) { }
        public CustomScrollView(Context context, IAttributeSet attr) : base(context, attr) { }
        #endregion


        #region Methods
        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            // Positive when scrolling down: moving from 300 to 450 reports 150. The event is
            // raised only when something has subscribed.
            if (this.OnScrolledPixel != null)
                OnScrolledPixel(t - oldt);
        } 
        #endregion
    }
}
