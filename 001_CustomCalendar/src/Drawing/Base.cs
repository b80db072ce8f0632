/*
 * Common base for the calendar's drawing layers. Each layer is a child View of the Calendar view
 * group and reads the shared model and paint set through it. A layer may draw only after
 * Calendar.Initialize has supplied a model.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using CustomCalendar.DrawModel;

namespace CustomCalendar.Drawing
{
    public class Base : View
    {
        #region Properties
        public Calendar BaseView { get; private set; }
        public DrawModel.Calendar Model
        {
            get
            {
                return this.BaseView.CalendarModel;
            }
        }
        public PaintCollection Paints
        {
            get
            {
                return PaintCollection.Instance;
            }
        }
        /// <summary>
        /// False before Initialize, so OnDraw overrides return early instead of dereferencing a
        /// null model.
        /// </summary>
        public bool IsDrawAllowed
        {
            get
            {
                return this.Model != null;
            }
        } 
        #endregion


        #region CTOR
        public Base(Context context, Calendar baseview) : base(context)
        {
            this.BaseView = baseview;
        }
        #endregion
    }
}
