/*
 * Turns a press on a calendar container into a drag that moves the container in time, or into a
 * resize of its end when the press lands on the bottom edge. OnActionDown records the container
 * and starts a thread that turns dragging on, after a delay for non-internal containers, if the
 * finger is still down. OnActionMove then maps the finger's y to hours, and UpdateContainer
 * rewrites Begin and End and writes the container back into the model's second column. While
 * dragging, a second thread scrolls the view when the finger stays near the top or bottom of the
 * screen. OnActionUp commits the new times through the view's Changed call and resets the drag
 * flags, which are static, shared by all instances and written from worker threads as well as the
 * touch thread.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using CustomCalendar.DrawModel;
using System;
using System.Linq;
using System.Threading;

namespace CustomCalendar.CCalendar.Drawing.Touch
{
    public class DragProcessor
    {
        /// <summary>
        /// Static, so every DragProcessor shares it; StartDrag sets it on its worker thread and
        /// StopDragging clears it.
        /// </summary>
        public static bool IsDraggingActive = false;
        public static bool HasBeenDragged = false;

        private CustomCalendar.Drawing.Calendar ViewGroup;
        private Container _DraggedContainer;
        private DateTime _LongPressStarted;
        private DateTime _DragStartDate;
        /// <summary>
        /// Distance from the container's top to the touch point at press time; subtracting it from
        /// later y values keeps the container's top at the same place under the finger.
        /// </summary>
        private float _DragDiffStartOffsetY;        
        private float _LastPositionInDragArea;
        
        private int _ScrolledPixels = 0;
        
        private int _ScrollDownThreshold; // Pixels
        private int _ScrollUpThreshold; // Pixels
        private int _DisplayHeight;
        private int _ScrollSpeed; // Pixels per scroll step
        /// <summary>
        /// True from press until release or stop; the activation thread only starts dragging if
        /// this is still true after its delay, so a quick tap never becomes a drag.
        /// </summary>
        private bool _IsDragOperationStarted = false;
        private bool _AbortDragging = false;
        private bool _IsTopArea = false;
        private bool _IsBottomArea = false;

        private bool _IsResizingActive;

        public DragProcessor(CustomCalendar.Drawing.Calendar viewGroup, int displayHeight, int scrollSpeed)
        {
            this.ViewGroup = viewGroup;
            this._ScrollSpeed = scrollSpeed;
            InitAreas(displayHeight);
        }

        /// <summary>
        /// Raw y above the first third of the display scrolls up and raw y in the last fifth
        /// scrolls down; e.g. a height of 1920 gives 640 and 1920 − 384 = 1536.
        /// </summary>
        private void InitAreas(int displayHeight)
        {
            this._DisplayHeight = displayHeight;
            this._ScrollUpThreshold = displayHeight / 3;
            this._ScrollDownThreshold = displayHeight - (displayHeight / 5);
        }

        /// <summary>
        /// A null container, meaning a press on empty space, is ignored. The start state is stored
        /// before the thread starts because StartDrag reads _DraggedContainer from that thread.
        /// </summary>
        public void OnActionDown(Container container, float x, float y, float xRAW, float yRAW)
        {
            if (container != null)
            {
                this._LongPressStarted = DateTime.Now;
                this._IsDragOperationStarted = true;

                this._DraggedContainer = container;
                this._DragStartDate = container.Begin;
                this._DragDiffStartOffsetY = y - container.StartOffsetY;

                var activationThread = new Thread(() =>
                {
                    StartDrag(container.IsCalendarInternal);
                });

                activationThread.Start();
            }
        }

        /// <summary>
        /// Stores the current length in seconds as OriginDuration, e.g. 09:00–10:30 gives 5400,
        /// which UpdateContainer adds to the finger position to get the new end; the flag is set
        /// before OnActionDown so every later update runs in resize mode.
        /// </summary>
        public void OnActionDownForResize(Container container, float x, float y, float xRaw, float yRaw)
        {
            if (container != null)
            {
                _IsResizingActive = true;
                container.OriginDuration = new TimeSpan(container.End.Ticks - container.Begin.Ticks).TotalSeconds;
                OnActionDown(container, x, y, xRaw, yRaw);
            }
        }

        /// <summary>
        /// Keeps a running total of scrolled pixels, clamped between 0 and 3600 minus the display
        /// height.
        /// </summary>
        public void OnViewScrolled(int pixels)
        {
            _ScrolledPixels += pixels;

            if (_ScrolledPixels < 0) // reach top
            {
                _ScrolledPixels = 0;
            }
            else if (_ScrolledPixels > 3600 - _DisplayHeight) // reach bottom
            {
                _ScrolledPixels = 3600 - _DisplayHeight;
            }
        }

        /// <summary>
        /// Does nothing until StartDrag has turned dragging on. The container follows every move;
        /// the raw screen y then picks the scroll zone, and the local y is remembered only inside a
        /// zone, for DoScrolling to continue from.
        /// </summary>
        public void OnActionMove(float x, float y, float xRAW, float yRAW)
        {
            if (IsDraggingActive && !_AbortDragging)
            {
                UpdateContainer(GetCurrentPosition(x, y), _IsResizingActive);

                if (yRAW > _ScrollDownThreshold)
                {
                    _LastPositionInDragArea = y;
                    _IsBottomArea = true;
                    _IsTopArea = false;
                }
                else if (yRAW < _ScrollUpThreshold)
                {
                    _LastPositionInDragArea = y;
                    _IsTopArea = true;
                    _IsBottomArea = false;
                }
                else
                {
                    _IsTopArea = false;
                    _IsBottomArea = false;
                }
            }
        }

        /// <summary>
        /// Releasing before activation clears the started flag, so the pending StartDrag thread
        /// finds it false after its sleep and does nothing.
        /// </summary>
        public void OnActionUp(float x, float y, float xRAW, float yRAW)
        {
            if (IsDraggingActive)
            {
                StopDragging();
            }
            else
            {
                _IsDragOperationStarted = false;
            }

            HasBeenDragged = false;
        }

        /// <summary>
        /// Converts a local y into hours from the start of the day, measured at the container's
        /// top: e.g. HeightOfHour 100, y 950 and a grab offset of 50 give 9.0. Values above the top
        /// clamp to 0; the end of the day is limited in UpdateContainer.
        /// </summary>
        private float GetCurrentPosition(float x, float y)
        {
            double hours = (y - _DragDiffStartOffsetY) / CustomCalendar.Drawing.Configuration.HeightOfHour;

            if (hours < 0d)
            {
                hours = 0d;
            }

            return (float)hours;
        }

        /// <summary>
        /// Runs on its own thread. Non-internal containers need a 750 ms hold; internal ones start
        /// dragging at once.
        /// </summary>
        private void StartDrag(bool isInternal)
        {
            if (!isInternal)
            {
                Thread.Sleep(750);
            }

            if (_IsDragOperationStarted)
            {
                // Keeps the parent from intercepting the following move events, so moves drive the
                // container instead of scrolling the parent.
                ViewGroup.Parent.RequestDisallowInterceptTouchEvent(true);
                IsDraggingActive = true;
                HasBeenDragged = true;
                // Records the container's lane so AllocateSegments keeps it in place while it
                // moves.
                _DraggedContainer.DragStarted();
                ViewGroup.Context.GetSystemService(Context.VibratorService).JavaCast<Vibrator>().Vibrate(20);

                var scrollThread = new Thread(DoScrolling);
                scrollThread.Start();
            }
        }

        /// <summary>
        /// Polls every 35 ms while dragging. The scroll and the container update are posted to the
        /// UI thread's synchronization context because they touch the view, and the stored y only
        /// moves by the scroll speed when ScrollUp or ScrollDown reports that the view moved.
        /// </summary>
        private void DoScrolling()
        {
            while (IsDraggingActive && !_AbortDragging)
            {
                var currentY = _LastPositionInDragArea;

                if (_IsTopArea)
                {
                    Application.SynchronizationContext.Post(new SendOrPostCallback(
                        delegate(object d)
                        {
                            if (ViewGroup.ScrollUp())
                            {
                                _LastPositionInDragArea -= _ScrollSpeed;
                                var newY = GetCurrentPosition(0f, currentY);
                                UpdateContainer(newY, _IsResizingActive);
                            }
                        }), ViewGroup.Context);
                }
                else if (_IsBottomArea)
                {
                    Application.SynchronizationContext.Post(new SendOrPostCallback(
                        delegate(object d)
                        {
                            if (ViewGroup.ScrollDown())
                            {
                                _LastPositionInDragArea += _ScrollSpeed;
                                var newY = GetCurrentPosition(0f, currentY);
                                UpdateContainer(newY, _IsResizingActive);
                            }
                        }), ViewGroup.Context);
                }

                Thread.Sleep(35);
            }
        }

        private void DoResizeScrolling()
        {
            while (IsDraggingActive && !_AbortDragging)
            {
                var currentY = _LastPositionInDragArea;

                if (_IsTopArea)
                {
                    Application.SynchronizationContext.Post(new SendOrPostCallback(
                        delegate(object d)
                        {
                            if (ViewGroup.ScrollUp())
                            {
                                _LastPositionInDragArea -= _ScrollSpeed;
                                var newY = GetCurrentPosition(0f, currentY);
                                
                                UpdateContainer(newY, true);
                            }
                        }), ViewGroup.Context);
                }
                else if (_IsBottomArea)
                {
                    Application.SynchronizationContext.Post(new SendOrPostCallback(
                        delegate(object d)
                        {
                            if (ViewGroup.ScrollDown())
                            {
                                _LastPositionInDragArea += _ScrollSpeed;
                                var newY = GetCurrentPosition(0f, currentY);

                                UpdateContainer(newY, true);
                            }
                        }), ViewGroup.Context);
                }

                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Reports the final Begin and End to the view, then clears the drag state whether or not
        /// that succeeded, and lets the parent intercept touches again.
        /// </summary>
        private void StopDragging()
        {
            if (IsDraggingActive)
            {
                try
                {
                    ViewGroup.Changed(_DraggedContainer.Id, _DraggedContainer.Begin, _DraggedContainer.End);
                    _DraggedContainer.DragStopped();
                    ViewGroup.Context.GetSystemService(Context.VibratorService).JavaCast<Vibrator>().Vibrate(20);
                }
                catch (Exception)
                {

                }
            }

            HasBeenDragged = false;
            IsDraggingActive = false;
            _IsResizingActive = false;
            _IsDragOperationStarted = false;
            _IsTopArea = false;
            _IsBottomArea = false;

            ViewGroup.Parent.RequestDisallowInterceptTouchEvent(false);
        }

        /// <summary>
        /// In move mode the duration is kept and Begin becomes the hour value on Begin's date; e.g.
        /// a 60-minute item dropped at 23.5 would end at 00:30 the next day, so End is pinned to
        /// 23:59 and Begin to 22:59. An End at or before Begin is treated as 5 minutes long.
        /// </summary>
        private void UpdateContainer(double? time, bool resize)
        {
            if (time != null && _DraggedContainer != null)
            {
                var originEnd = _DraggedContainer.End;

                if (!resize)
                {
                    if (IsDraggingActive && !_AbortDragging)
                    {
                        var date = _DraggedContainer.Begin.Date.AddSeconds((time ?? 0d) * 60 * 60);

                        var diff = new TimeSpan();

                        if (_DraggedContainer.End <= _DraggedContainer.Begin)
                        {
                            diff = new TimeSpan(0, 5, 0);
                        }

                        if (_DraggedContainer.Begin == default(DateTime)) throw new InvalidOperationException("_DraggedContainer.Begin == default(DateTime)");
                        if (_DraggedContainer.End == default(DateTime)) throw new InvalidOperationException("_DraggedContainer.End == default(DateTime)");
                        if (diff == new TimeSpan(0)) diff = new TimeSpan(_DraggedContainer.End.Ticks - _DraggedContainer.Begin.Ticks);

                        var end = date.AddMinutes(diff.TotalMinutes);

                        if (end.Day != date.Day)
                        {
                            _DraggedContainer.End = date.Date.AddHours(23).AddMinutes(59);
                            _DraggedContainer.Begin = _DraggedContainer.End.Subtract(diff);
                        }
                        else
                        {
                            _DraggedContainer.Begin = date;
                            _DraggedContainer.End = _DraggedContainer.Begin.AddMinutes(diff.TotalMinutes);
                        }
                    }

                }
                else
                {
                    // The hour value is the top position shifted by the finger's movement, so
                    // adding the original duration gives the new end; e.g. 09:00–10:00 dragged
                    // down half an hour gives 9.5 h + 3600 s = 10:30. Ends no more than 5 minutes
                    // after Begin are rejected, and a day overflow is pinned to 23:59.
                    var end = _DraggedContainer.End.Date.AddSeconds((time ?? 0d) * 60 * 60 + _DraggedContainer.OriginDuration);
                    var diff = end.Subtract(_DraggedContainer.Begin);

                    if(diff.TotalMinutes > 5)
                    {
                        if (end.Day == originEnd.Day)
                        {
                            _DraggedContainer.End = end;
                        }
                        else
                        {
                            _DraggedContainer.End = originEnd.Date.AddHours(23).AddMinutes(59);
                        }
                    }                    
                }              

                // Applies to both modes: End may not move to a later day than it had before this
                // update.
                if (_DraggedContainer.End.Day != originEnd.Day)
                {
                    if (_DraggedContainer.End.Ticks > originEnd.Ticks)
                    {
                        _DraggedContainer.End = originEnd.Date.AddHours(23).AddMinutes(59);
                    }
                }
            }
            
            // Re-adding through the model gives the container the highest Z index and recomputes
            // lanes and widths; the second dictionary key is the same column that GestureProcessor
            // hit-tests.
            ViewGroup.CalendarModel.Update(ViewGroup.CalendarModel.Content.Keys.ElementAt(1), _DraggedContainer);
            ViewGroup.Invalidate();

            if (_AbortDragging)
            {
                StopDragging();
                _AbortDragging = false;
                IsDraggingActive = false;
            }
        }

        private void SetFocus(Container container)
        {
            foreach (var item in ViewGroup.CalendarModel.Content[ViewGroup.CalendarModel.Content.Keys.ElementAt(1)])
            {
                item.HasFocus = false;
            }

            if (container != null)
            {
                container.HasFocus = true;
            }

            SetZIndex(container);
        }

        private void SetZIndex(Container container)
        {
            var list = ViewGroup.CalendarModel.Content[ViewGroup.CalendarModel.Content.Keys.ElementAt(1)];
            var z_index = ViewGroup.CalendarModel.GetLastZIndex(list);
            list.Find(x => x.Id == container.Id).Section.Z_Index = ++z_index;
        }
    }
}
