/*
 * Interprets touches on the calendar. A tap on a container selects and focuses it, a tap on the
 * placeholder (id -1) requests a new entry, and holding on empty space for about a second creates
 * a placeholder and starts dragging it. Down records the start point, a large diagonal move
 * cancels a pending long press, and up decides the outcome and resets the drag flags. The
 * long-press wait runs on a worker thread that polls _LongClickStarted, which the other handlers
 * clear to cancel it; the model change is then posted back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using CustomCalendar.Drawing;
using CustomCalendar.DrawModel;
using System.Linq;
using Android.App;
using Android.Content;
using CustomCalendar.Auxiliaries;
namespace CustomCalendar.CCalendar.Drawing.Touch
{
    public class TouchProcessor
    {
        #region Fields
        private readonly CustomCalendar.Drawing.Calendar ViewGroup;

        /// <summary>
        /// Written by the UI-thread handlers and polled by the long-press worker thread; clearing
        /// it cancels the pending press.
        /// </summary>
        private bool _LongClickStarted = false;
        private bool _HasMoved = false;
        private Point _TouchStartPos;
        private float _DragDiffStartOffsetY;
        /// <summary>
        /// The container pressed at down; OnActionUp compares ids against it to recognise a tap.
        /// </summary>
        private Container _TouchedContainer;

        private GestureProcessor _Processor;

        private DateTime _NewBegin;
        private DateTime _NewEnd;
        #endregion


        #region CTOR
        public TouchProcessor(CustomCalendar.Drawing.Calendar viewGroup, GestureProcessor processor)
        {
            this.ViewGroup = viewGroup;
            this._Processor = processor;
        }
        #endregion


        #region Methods
        public void OnActionDown(Container container, float x, float y, float xRAW, float yRAW)
        {
            _TouchStartPos = new Point((int)x, (int)y);
            // A null container means empty space, so a long-press timer starts instead of a
            // container being remembered.
            if (container == null)
            {
                _LongClickStarted = true;
                new Thread(StartLongClick).Start(new DragParameters
                {
                    X = x,
                    Y = y,
                    X_RAW = xRAW,
                    Y_RAW = yRAW
                });
            }
            else
            {
                _TouchedContainer = container;
                // Distance from the container's top to the finger.
                _DragDiffStartOffsetY = y - container.StartOffsetY;
            }
            _HasMoved = false;
        }
        public void OnActionCanceled()
        {
            // While a drag is active, the flags are left as they are.
            if (!DragProcessor.IsDraggingActive)
            {
                _HasMoved = false;
                _LongClickStarted = false;
            }
        }
        public void OnActionMove(float x, float y, float xRAW, float yRAW)
        {
            // Both axes must exceed 50 px. A move of 60 px sideways but 10 px down does not count
            // as movement and does not cancel the long press.
            if (System.Math.Abs(x - this._TouchStartPos.X) > 50 && System.Math.Abs(y - this._TouchStartPos.Y) > 50)
            {
                _HasMoved = true;
                _LongClickStarted = false;
            }
        }
        public void OnActionUp(Container container, float x, float y, float xRAW, float yRAW)
        {
            if (container != null)
            {
                // A tap needs the same real container at down and up, and no movement in between.
                if (container.Id > -1 && _TouchedContainer != null && _TouchedContainer.Id == container.Id && !_HasMoved)
                {
                    if (!DragProcessor.IsDraggingActive)
                    {
                        _HasMoved = false;
                        ViewGroup.Selected(_TouchedContainer.Id);
                        SetFocus(_TouchedContainer);
                    }
                }
                else if (container.Id == -1)
                {
                    // Tapping the placeholder forwards its time range; Calendar ignores the call
                    // within one second of its last action.
                    ViewGroup.InvokeNew(container.Begin, container.End);
                }
                else
                {
                    // A different container than the one pressed, or a moved touch, clears focus
                    // from all containers.
                    SetFocus(null);
                }
            }
            // Drag state is reset on every release, whether or not a container was hit.
            DragProcessor.HasBeenDragged = false;
            _LongClickStarted = false;
        }
        private void StartLongClick(object param)
        {
            // Polls every 50 ms for up to 1000 ms and stops early once the flag is cleared by
            // move, cancel or up.
            for (int i = 0; i < 1000 && _LongClickStarted; i += 50)
            {
                Thread.Sleep(50);
            }
            if (_LongClickStarted)
            {
                DragProcessor.IsDraggingActive = true;
                _LongClickStarted = false;
                // With Y at 375: (375 − 75) / 150 = 2 hours, so the placeholder runs from 02:00 to
                // 05:00 with the default 180 minutes.
                float gotoHour = (_TouchStartPos.Y - 75f) / Configuration.HeightOfHour;
                DateTime begin = ViewGroup.Current.Date.AddHours(gotoHour);
                DateTime end = begin.AddMinutes(Configuration.DefaultLengthTimeframe);
                // Id -1 is what OnActionUp uses to recognise the placeholder; its section takes
                // the first column key.
                var placeholder = new Container(-1, begin, end, new Section(ViewGroup.CalendarModel.Content.Keys.First(), System.Drawing.Color.Red, "Neu"), Android.Graphics.Color.DarkGray, 10, 10);
                placeholder.Items = new List<IContentItem>()
                {
                    new Item(1,0,"Zum Anlegen hier klicken.")
                    {
                        IsCalendarInternal = true
                    }
                };
                placeholder.IsCalendarInternal = true;
                _NewBegin = begin;
                _NewEnd = end;
                DragParameters n = param as DragParameters;
                // The model, the redraw and the drag belong to the UI thread, which draws and
                // hit-tests the same lists, so they are posted to the application's synchronization
                // context from this worker thread. The placeholder is stored under the second
                // column key, the same column the content layer draws and SetFocus scans.
                Android.App.Application.SynchronizationContext.Post((c) => 
                {
                    ViewGroup.CalendarModel.Update(ViewGroup.CalendarModel.Content.Keys.ElementAt(1), placeholder);
                    ViewGroup.Invalidate();
                    _Processor.StartDrag(placeholder, n.X, n.Y, n.X_RAW, n.Y_RAW);
                }, ViewGroup.Context);
            }
        }
        private void SetFocus(Container container)
        {
            // Focus is exclusive: every container in the column at key index 1 loses it before one
            // container gets it.
            foreach (Container c in ViewGroup.CalendarModel.Content[this.ViewGroup.CalendarModel.Content.Keys.ElementAt(1)])
            {
                c.HasFocus = false;
            }
            if (container != null)
            {
                container.HasFocus = true;
                SetZIndex(container);
            }
        }
        /// <summary>
        /// Raises the container above all others by setting its section's Z_Index one past the
        /// highest value the model reports for the column. The container is looked up by id, so
        /// nothing changes if it is not in that list.
        /// </summary>
        private void SetZIndex(Container container)
        {
            List<Container> conts = ViewGroup.CalendarModel.Content[this.ViewGroup.CalendarModel.Content.Keys.ElementAt(1)];
            int max = this.ViewGroup.CalendarModel.GetLastZIndex(conts);
            Container match = conts.Find(x => x.Id == container.Id);
            if (match != null)
            {
                match.Section.Z_Index = max + 1;
            }
        } 
        #endregion
    }
    /// <summary>
    /// Carries the touch coordinates, both view-relative and raw, from the down event to the
    /// long-press worker thread.
    /// </summary>
    public class DragParameters
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float X_RAW { get; set; }
        public float Y_RAW { get; set; }
    }
}
