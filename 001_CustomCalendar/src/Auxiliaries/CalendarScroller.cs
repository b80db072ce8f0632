/*
 * Couples the calendar view with its scroll view so that scroll requests from the calendar move
 * the view in fixed steps, one at a time. The calendar raises OnScrolledUp or OnScrolledDown, and
 * the handler scrolls by ScrollSpeed pixels and marks itself busy. The scroll view's
 * OnScrolledPixel then passes the actual pixel change back to the calendar and clears the busy
 * flag. Requests that arrive while busy are refused with false, and after more than ten refusals
 * the flag is cleared anyway, so a scroll that never reports back cannot block later requests.
 */
using CustomCalendar.Drawing;

namespace CustomCalendar.Auxiliaries
{
    public class CalendarScroller
    {
        #region Fields
        /// <summary>
        /// True from the moment ScrollBy is issued until the next OnScrolledPixel arrives.
        /// </summary>
        bool _IsScrolling = false;
        /// <summary>
        /// Counts refused requests for both directions together; it is reset only when it passes
        /// ten, not when a scroll completes, so refusals from separate busy periods add up.
        /// </summary>
        int _Tries = 0;
        #endregion


        #region Properties
        public Calendar Calendar { get; private set; }
        public CustomScrollView ScrollView { get; private set; }
        public int ScrollSpeed { get; private set; }
        #endregion


        #region CTOR
        public CalendarScroller(Calendar calendar, CustomScrollView scrollView, int scrollSpeed)
        {
            this.Calendar = calendar;
            this.ScrollView = scrollView;
            this.ScrollSpeed = scrollSpeed;

            this.ScrollView.OnScrolledPixel += ScrollView_OnScrolledPixel;
            this.Calendar.OnScrolledUp += Calendar_OnScrolledUp;
            this.Calendar.OnScrolledDown += Calendar_OnScrolledDown;
        } 
        #endregion


        #region EventHandling
        private void ScrollView_OnScrolledPixel(int diff)
        {
            // The delta reaches the calendar before the flag is cleared, so the next request is
            // accepted only after this scroll has been handled.
            this.Calendar.OnViewScrolled(diff);
            this._IsScrolling = false;
        }
        private bool Calendar_OnScrolledUp()
        {
            if (!_IsScrolling)
            {
                _IsScrolling = true;
                ScrollView.ScrollBy(0, -ScrollSpeed);
                return true;
            }
            else
            {
                _Tries += 1;
                // The eleventh refusal releases the flag and returns false; the request after it
                // scrolls again.
                if (_Tries > 10)
                {
                    _Tries = 0;
                    _IsScrolling = false;
                }
                return false;
            }
        }
        private bool Calendar_OnScrolledDown()
        {
            if (!_IsScrolling)
            {
                _IsScrolling = true;
                ScrollView.ScrollBy(0, +ScrollSpeed);
                return true;
            }
            else
            {
                _Tries += 1;
                if (_Tries > 10)
                {
                    _Tries = 0;
                    _IsScrolling = false;
                }
                return false;
            }
        } 
        #endregion
    }
}
