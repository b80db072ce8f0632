/*
 * Sends the calendar view's raw touch events to a tap handler and a drag handler. Each event is
 * hit-tested against the containers of the model's second column, highest Z index first. A press
 * on a container's bottom edge starts a resize; any other press goes to both TouchProcessor and
 * DragProcessor, and the DragProcessor decides whether it becomes a drag. On release, outside or
 * cancel, the column's lanes and widths are recalculated and the view is redrawn, so a moved
 * container settles into its final lane.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using CustomCalendar.DrawModel;
using System.Linq;

namespace CustomCalendar.CCalendar.Drawing.Touch
{
    public class GestureProcessor
    {
        private TouchProcessor _Touch;
        private DragProcessor _Drag;

        private int _OffsetY;

        public CustomCalendar.Drawing.Calendar ViewGroup
        {
            get;
            private set;
        }

        public CustomCalendar.DrawModel.Calendar Model
        {
            get;
            private set;
        }

        public GestureProcessor(CustomCalendar.DrawModel.Calendar model, CustomCalendar.Drawing.Calendar viewGroup, int scrollSpeed)
        {
            this.ViewGroup = viewGroup;
            this.Model = model;
            // The display height is passed on, not the view's height, because the drag handler
            // compares raw screen y against it to find its scroll zones.
            InitProcessors(this.ViewGroup.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Height, scrollSpeed);
        }

        private void InitProcessors(int height, int scrollSpeed)
        {
            _Touch = new TouchProcessor(ViewGroup, this);
            _Drag = new DragProcessor(ViewGroup, height, scrollSpeed);
        }

        /// <summary>
        /// Walks containers from the highest to the lowest Z index, so among overlapping items the
        /// one on top wins. A hit on the container's own box or on its section strip (the column
        /// width over the same time range) counts; null means empty space.
        /// </summary>
        private Container GetContainer(float x, float y)
        {
            foreach (var container in Model.Content[Model.Content.Keys.ElementAt(1)].OrderByDescending(z => z.Section.Z_Index))
            {
                var originEndX = container.StartOffsetX + container.Width;
                var originEndY = container.StartOffsetY + container.Height;
                var sectionEndX = container.Section.StartOffsetX + container.Section.Width;
                var sectionEndY = container.Section.StartOffsetY + container.Section.Height;

                if (x >= container.StartOffsetX && x <= originEndX
                    && y >= container.StartOffsetY && y <= originEndY)
                {
                    return container;
                }
                else if (x >= container.Section.StartOffsetX && x <= sectionEndX
                    && y >= container.Section.StartOffsetY && y <= sectionEndY)
                {
                    return container;
                }
            }

            return null;
        }

        public void OnViewScrolled(int pixels)
        {
            _Drag.OnViewScrolled(pixels);
        }

        public void StartDrag(Container container, float x, float y, float xRAW, float yRAW)
        {
            _Drag.OnActionDown(container, x, y, xRAW, yRAW);
        }

        /**
         * This method processes all Touch events
         * It differentiates between single taps (touch) and longer taps (drag operation)
         * */
        public bool Process(MotionEvent e)
        {
            // _OffsetY is added to the raw y and to the hit-test y, but not to the local y passed
            // to the handlers.
            var rawX = e.RawX;
            var rawY = e.RawY + _OffsetY;
            
            var x = e.GetX();
            var y = e.GetY();

            Container container = GetContainer(x, y + _OffsetY);
            
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // A resize hit takes precedence, and in that case the tap handler is not told
                    // about the press.
                    Container resizeContainer = GetResizeContainer(x, y);

                    if (resizeContainer != null)
                    {
                        _Drag.OnActionDownForResize(resizeContainer, x, y, rawX, rawY);
                    }
                    else
                    {
                        _Touch.OnActionDown(container, x, y, rawX, rawY);
                        _Drag.OnActionDown(container, x, y, rawX, rawY);
                    }
                   
                    break;
                case MotionEventActions.Move:
                    _Drag.OnActionMove(x, y, rawX, rawY);
                    _Touch.OnActionMove(x, y, rawX, rawY);

                    break;
                case MotionEventActions.Cancel:
                    _Touch.OnActionCanceled();
                    // A cancel ends the drag the same way a release does, so a running drag still
                    // commits its times.
                    _Drag.OnActionUp(x, y, rawX, rawY);

                    Model.AllocateSegments(Model.Content.ElementAt(1).Key);
                    Model.SetContainerWidths(Model.Content.ElementAt(1).Key);
                    
                    ViewGroup.Invalidate();
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Outside:                        
                    _Touch.OnActionUp(container, x, y, rawX, rawY);
                    _Drag.OnActionUp(x, y, rawX, rawY);
                    
                    Model.AllocateSegments(Model.Content.ElementAt(1).Key);
                    Model.SetContainerWidths(Model.Content.ElementAt(1).Key);
                    
                    ViewGroup.Invalidate();
                    break;
            }
            
            // Always consumes the event so the view keeps receiving the rest of the gesture.
            return true;
        }

        /// <summary>
        /// Matches a band 10 px above and below the container's bottom edge, both bounds exclusive;
        /// e.g. top 900 and height 100 accept y from just over 990 to just under 1010, with x
        /// strictly inside the container's width.
        /// </summary>
        private Container GetResizeContainer(float x, float y)
        {
            foreach (var container in Model.Content[Model.Content.Keys.ElementAt(1)].OrderByDescending(z => z.Section.Z_Index))
            {
                var withinWidth = x > container.StartOffsetX && x < container.StartOffsetX + container.Width;
                var onBottomEdge = y > container.StartOffsetY + (container.Height - 10) && y < container.StartOffsetY + (container.Height + 10);

                if (withinWidth && onBottomEdge)
                {
                    return container;
                }
            }

            return null;
        }
    }
}
