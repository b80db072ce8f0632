/*
 * A custom ViewGroup that shows one day as stacked full-size drawing layers spanning 24 hours and
 * relays interaction to its host through events. Initialize supplies the model, date, gesture
 * processor and scroller, so touches are processed and scrolling works only after it has been
 * called. Touches go to the GestureProcessor, and scroll requests go out through OnScrolledUp and
 * OnScrolledDown to CalendarScroller, whose deltas come back through OnViewScrolled. Selection and
 * new-entry requests are throttled against a shared timestamp, _LastAction.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using CustomCalendar.Auxiliaries;
using CustomCalendar.DrawModel;
using System;
using System.Collections.Generic;
using Util = CustomCalendar.CCalendar.Drawing.Utils.Util;
using CustomCalendar.CCalendar.Drawing.Touch;
using System.Diagnostics;

namespace CustomCalendar.Drawing
{
    public class Calendar : ViewGroup, IModel
    {
        #region Delegates
        public delegate bool        onScrolledUp();
        public delegate bool        onScrolledDown();
        public delegate void        onSelected(int id);
        public delegate void        onChanged(int id, DateTime begin, DateTime end);
        public delegate void        onNewInvoked(DateTime begin, DateTime end);
        #endregion


        #region Events
        public event onScrolledUp   OnScrolledUp;
        public event onScrolledDown OnScrolledDown;
        public event onSelected     OnSelected;
        public event onChanged      OnChanged;
        public event onNewInvoked   OnNewInvoked;
        #endregion


        #region Properties
        public DrawModel.Calendar   CalendarModel { get; private set; }
        public DateTime             Current { get; private set; }
        #endregion


        #region Fields
        private List<Base>          _Layers;

        private CalendarScroller    _Scroller;

        private GestureProcessor    _GestureProcessor;

        /// <summary>
        /// Set by scroll requests and by accepted select and new calls; select and new calls are
        /// ignored within one second of it.
        /// </summary>
        private DateTime            _LastAction;

        #endregion


        #region CTOR
        public Calendar(Context context, IAttributeSet attr) : base(context, attr)
        {
            this.SetWillNotDraw(false);
            InitLayers(context);
        }
        public void Initialize(DrawModel.Calendar calendarModel, CustomScrollView scrollView, DateTime currentDate, int scrollSpeed)
        {
            this.CalendarModel  = calendarModel;
            this.Current        = currentDate;
            // A fresh gesture processor is created on every Initialize call, bound to the new
            // model.
            this._GestureProcessor = new GestureProcessor(this.CalendarModel, this, scrollSpeed);
            // The scroller subscribes to the scroll view's events, so one is enough for the view's life.
            this._Scroller = this._Scroller ?? new CalendarScroller(this, scrollView, scrollSpeed);
        }
        #endregion


        #region IToucheable
        public void OnViewScrolled(int pixels)
        {
            _GestureProcessor.OnViewScrolled(pixels);
        }
        #endregion


        #region Methods
        private void InitLayers(Context context)
        {
            // List order is drawing order: the layers are added as children in sequence, so the
            // content layer draws above the time layer, which draws above the skeleton.
            _Layers = new List<Base> { new SkeletonLayer(context, this), new TimeLayer(context, this), new ContentLayer(context, this)};
            foreach (Base layer in _Layers)
            {
                AddView(layer);
            }
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Before Initialize there is no processor, so the base handling applies.
            if (_GestureProcessor != null)
            {
                return _GestureProcessor.Process(e);
            }
            return base.OnTouchEvent(e);
        }
        public void Goto(int hour)
        {
            // Hour 3 scrolls to pixel 450; posting defers the scroll until the view can
            // process it.
            int destination = hour * Configuration.HeightOfHour;
            _Scroller.ScrollView.Post(() =>
            {
                _Scroller.ScrollView.ScrollTo(0, destination);
            });
        }
        public bool ScrollDown()
        {
            // A scroll also counts as an action, so a selection or new-entry call within the next
            // second is suppressed.
            _LastAction = DateTime.Now;
            // Returns the handler's answer, which is false when nothing is subscribed or when the
            // scroller is still busy.
            if (this.OnScrolledDown != null)
                return this.OnScrolledDown();
            return false;
        }
        public bool ScrollUp()
        {
            _LastAction = DateTime.Now;
            if (this.OnScrolledUp != null)
                return this.OnScrolledUp();
            return false;
        }
        public void Changed(int id, DateTime begin, DateTime end)
        {
            if (this.OnChanged != null)
                this.OnChanged(id, begin, end);
        }
        public void Selected(int id)
        {
            // With a last action at 10.0 s, a call at 10.6 s is ignored, and one at 11.1 s goes
            // through.
            if (_LastAction.AddMilliseconds(1000) > DateTime.Now)
            {
                return;
            }
            _LastAction = DateTime.Now;
            // The model marks the selection before listeners are notified.
            this.CalendarModel.SetSelected(id);
            if (this.OnSelected != null)
                this.OnSelected(id);
        }
        public void InvokeNew(DateTime begin, DateTime end)
        {
            if (_LastAction.AddMilliseconds(1000) > DateTime.Now)
            {
                return;
            }
            _LastAction = DateTime.Now;
            if (this.OnNewInvoked != null)
                this.OnNewInvoked(begin, end);
        }
        /// <summary>
        /// Each layer is a separate child view, so each must be invalidated as well as the group.
        /// </summary>
        public override void Invalidate()
        {
            foreach (Base layer in _Layers)
            {
                layer.Invalidate();
            }
            base.Invalidate();
        }

        /// <summary>
        /// Left empty because the layers are positioned in OnSizeChanged instead.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            foreach (Base layer in _Layers)
            {
                // Every layer covers the whole area, so they overlap exactly.
                layer.Layout(0, 0, w, h);
            }
        }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = MeasureSpec.GetSize(widthMeasureSpec);
            // The height is always 24 × 150 = 3600 px, whatever the spec allows; the surrounding
            // scroll view shows part of it.
            int height = Configuration.HeightOfHour * 24;

            if (CalendarModel != null)
            {
                // The measured size is passed to the model whenever one is present.
                CalendarModel.SetWidth(width);
                CalendarModel.SetHeight(height);
            }
            SetMeasuredDimension(width, height);
        }
        #endregion
    }
}
