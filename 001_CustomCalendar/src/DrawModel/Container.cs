/*
 * Represents one timed entry drawn inside a column. The constructor rejects a begin after the end,
 * cuts a range that ends on a later date back to 23:59 of the begin day, and links itself to its
 * Section. The horizontal position comes from the section and from the lane index inside RowItems,
 * the overlap group that Calendar.AllocateSegments assigns; the Calendar sets the vertical
 * position and size.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CustomCalendar.DrawModel
{
    public class Container : IDrawObject
    {
        private DateTime _end;

        /// <summary>
        /// Lane index saved when a drag starts, -1 otherwise; AllocateSegments uses it to keep a
        /// dragged item in its lane.
        /// </summary>
        public int OnDragStartIndex
        {
            get;
            private set;
        }

        public int Id
        {
            get;
            private set;
        }

        public Section Section
        {
            get;
            private set;
        }

        public IEnumerable<IContentItem> Items
        {
            get;
            set;
        }

        public Color BgColor
        {
            get;
            set;
        }

        public bool IsCalendarInternal
        {
            get;
            set;
        }
        
        /// <summary>
        /// Placed to the right of the section strip, one container width per lane; e.g. a section
        /// at 10 that is 280 wide, width 100, lane 1 and padding 5 give 395.
        /// </summary>
        public float StartOffsetX
        {
            get
            {
                return this.Section.StartOffsetX + this.Section.Width + (Width * RowIndex) + HorizontalPadding;
            }
        }

        public float StartOffsetY
        {
            get;
            set;
        }

        public float Width
        {
            get;
            set;
        }

        public float Height
        {
            get;
            set;
        }

        public IEnumerable<Container> RowItems
        {
            get;
            set;
        }

        /// <summary>
        /// Position of this container in its group, found by Id; 0 with no group, -1 if the group
        /// does not contain it.
        /// </summary>
        public int RowIndex
        {
            get
            {
                if (RowItems != null)
                {
                    return this.RowItems.ToList().FindIndex(x => x.Id == this.Id);
                }

                return 0;
            }
        }

        /// <summary>
        /// Number of lanes sharing the column width, at least 1.
        /// </summary>
        public int DividedBy
        {
            get
            {
                if (RowItems != null && RowItems.Count() > 0)
                {
                    return RowItems.Count();
                }

                return 1;
            }
        }

        public int HorizontalPadding
        {
            get;
            private set;
        }

        public int VerticalPadding
        {
            get;
            private set;
        }

        public string Text
        {
            get;
            set;
        }

        public DateTime Begin
        {
            get;
            set;
        }

        public DateTime End
        {
            get
            {
                return _end;
            }
            set
            {
                _end = value;
            }
        }

        public bool HasFocus
        {
            get;
            set;
        }

        public double OriginDuration
        {
            get;
            set;
        }

        public Container(int id, DateTime begin, DateTime end, Section section, Color bgColor, int paddingX, int paddingY)
        {
            if (begin.Ticks > end.Ticks)
            {
                throw new ArgumentException("invalid datetime's");
            }

            this.Id = id;
            this.BgColor = bgColor;
            this.Begin = begin;
            this.End = end;

            // E.g. 22:00 to 02:00 the next day becomes 22:00 to 23:59 on the first day.
            if (End.Date > Begin.Date)
            {
                // in diesem Fall die Verfügbarkeit schlecht anzeigen (Mitten am Tag, erscheint ganztägig)
                End = new DateTime(Begin.Year, Begin.Month, Begin.Day, 23, 59, 0);
            }

            VerticalPadding = paddingY;
            HorizontalPadding = paddingX;
            OnDragStartIndex = -1;

            this.Section = section;
            this.Section.Container = this;
        }

        public void DragStarted()
        {
            OnDragStartIndex = RowIndex;
        }

        public void DragStopped()
        {
            OnDragStartIndex = -1;           
        }
    }
}
