/*
 * Holds the calendar's layout model, mapping each Column to its list of containers. Adding
 * containers gives them increasing Z indexes, groups overlapping ones of the same day into lanes
 * through AllocateSegments, splits the column width between the lanes and sets each container's
 * vertical position from its times. SetWidth and SetHeight lay the columns out from the view size,
 * and Update runs the add path again so changed containers get a fresh layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CustomCalendar.DrawModel
{
    public class Calendar
    {
        public Dictionary<Column, List<Container>> Content
        {
            get;
            private set;
        }

        public int Width
        {
            get;
            private set;
        }

        public int Height
        {
            get;
            private set;
        }

        public Container Selected
        {
            get;
            private set;
        }

        public Calendar()
        {
            Content = new Dictionary<Column, List<Container>>();
        }

        public void Clear(Column column)
        {
            if (Content.ContainsKey(column))
            {
                Content[column].Clear();
            }
        }

        /// <summary>
        /// Searches all columns for the first container with the id; a null id or no match clears
        /// the selection.
        /// </summary>
        public void SetSelected(int? id)
        {
            if (id.HasValue)
            {
                foreach (var key in Content.Keys)
                {
                    foreach (var container in Content[key])
                    {
                        if (container.Id == id)
                        {
                            Selected = container;
                            return;
                        }
                    }
                }
            }

            Selected = null;
        }

        /// <summary>
        /// Clearing first makes GetLastZIndex start at 0, so Z indexes are renumbered 1..n in the
        /// current list order.
        /// </summary>
        public void Update(Column column)
        {
            if (Content.ContainsKey(column))
            {
                var copy = Content[column].ToList();
                Content[column].Clear();
                Add(column, copy);
            }            
        }

        /// <summary>
        /// Removing by Id and adding again moves the container to the end of the list with the
        /// highest Z index. A missing column or a null container is ignored.
        /// </summary>
        public void Update(Column column, Container container)
        {
            if (Content.ContainsKey(column) && container != null)
            {
                var index = Content[column].FindIndex(x => x.Id == container.Id);

                if (index >= 0)
                {
                    Content[column].RemoveAt(index);
                }

                this.Add(column, new List<Container> { container });
            }
        }

        /// <summary>
        /// Z indexes are assigned before AddRange so GetLastZIndex sees only the containers already
        /// present; e.g. with a current maximum of 3, two new items get 4 and 5. A missing column
        /// is created and the call repeats; a null or empty sequence then only creates the column.
        /// </summary>
        public void Add(Column column, IEnumerable<Container> containers)
        {
            if (Content.ContainsKey(column))
            {
                if (containers != null && containers.Any())
                {
                    SetZIndex(column, containers);
                    Content[column].AddRange(containers);
                    AllocateSegments(column);
                    SetContainerWidths(column);

                    foreach (var container in containers)
                    {
                        SetContainerOffsets(container);
                    }
                }
            }
            else
            {
                Content.Add(column, new List<Container>());
                Add(column, containers);
            }
        }

        public void SetZIndex(Column column, IEnumerable<Container> containers)
        {
            var zIndex = GetLastZIndex(Content[column]);

            foreach (var container in containers)
            {
                container.Section.Z_Index = ++zIndex;
            }
        }

        /// <summary>
        /// Columns are placed left to right in dictionary order; e.g. 0.25 of 1080 gives a width of
        /// 270, and the next column starts at 270.
        /// </summary>
        public void SetWidth(int totalWidth)
        {
            Width = totalWidth;
            var startOffsetX = 0f;

            foreach (var column in Content.Keys)
            {
                column.StartOffsetX = startOffsetX;
                column.Width = Convert.ToInt32(column.WidthPercent * totalWidth);
                SetContainerWidths(column);

                startOffsetX = column.Width + column.StartOffsetX;
            }
        }

        public void SetHeight(int totalHeight)
        {
            Height = totalHeight;

            foreach (var column in Content.Keys)
            {
                column.Height = totalHeight;

                foreach (var container in Content[column])
                {
                    SetContainerOffsets(container);
                }
            }
        }

        /// <summary>
        /// First pass: each container's group is every overlapping container with the same Begin
        /// and End dates, ordered by current lane. Second pass: a container takes a larger group
        /// from one of its members, so overlapping neighbours share a width. Third pass: a
        /// container being dragged goes back to the lane it had when the drag started (or the last
        /// lane), and every member gets that order.
        /// </summary>
        public void AllocateSegments(Column column)
        {
            var rows = Content[column].OrderBy(x => x.RowIndex).ToList();

            for (var i = 0; i < Content[column].Count; i++)
            {
                var container = Content[column][i];
                container.RowItems = this.GetRowItems(container, rows.Where(x => x.Begin.Date == container.Begin.Date && x.End.Date == container.End.Date));
            }
     
            for (var i = 0; i < Content[column].Count; i++)
            {
                var container = Content[column][i];

                foreach (var row in container.RowItems)
                {
                    if (row.RowItems.Count() > container.RowItems.Count())
                    {
                        container.RowItems = row.RowItems;
                    }
                }
            }

            for (var i = 0; i < Content[column].Count; i++)
            {
                var container = Content[column][i];
                var dragged = container.RowItems.Where(x => x.OnDragStartIndex > -1).FirstOrDefault();

                if (dragged != null)
                {
                    var copy = container.RowItems.ToList();
                    var index = dragged.OnDragStartIndex < copy.Count() ? dragged.OnDragStartIndex : copy.Count - 1;
                    copy.RemoveAt(copy.FindIndex(x => x.Id == dragged.Id));
                    copy.Insert(index, dragged);
                    container.RowItems = copy;

                    foreach (var row in container.RowItems)
                    {
                        row.RowItems = copy;
                    }
                }
            }
        }

        /// <summary>
        /// Returns every item that overlaps needle, including needle itself through the equal-range
        /// check; the two checks exclude each other, so no item is added twice. Ranges that only
        /// touch, such as 09:00–10:00 and 10:00–11:00, do not overlap.
        /// </summary>
        private IEnumerable<Container> GetRowItems(Container needle, IEnumerable<Container> haystack)
        {
            var result = new List<Container>();

            foreach (var item in haystack)
            {
                if (needle.Begin < item.Begin && needle.End > item.Begin
                    || (needle.Begin < item.End && needle.End > item.End)
                    || (needle.Begin > item.Begin && needle.Begin < item.End)
                    || (needle.End > item.Begin && needle.End < item.End))
                {
                    result.Add(item);
                }

                if (needle.Begin == item.Begin && needle.End == item.End)
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Each lane gets an equal share of the column; e.g. a width of 300 with three overlapping
        /// containers gives 100 each.
        /// </summary>
        public void SetContainerWidths(Column column)
        {
            foreach (var container in Content[column])
            {
                container.Width = column.Width / container.DividedBy;
            }
        }

        /// <summary>
        /// Seconds are ignored; e.g. HeightOfHour 100 and 09:30–10:15 give a top of 950 and a
        /// height of 75. The section strip gets the same vertical extent as its container.
        /// </summary>
        public void SetContainerOffsets(Container container)
        {
            var startOffsetY = Drawing.Configuration.HeightOfHour * (container.Begin.Hour + container.Begin.Minute / 60f);
            var endOffsetY = Drawing.Configuration.HeightOfHour * (container.End.Hour + container.End.Minute / 60f);

            container.StartOffsetY = startOffsetY;
            container.Height = endOffsetY - startOffsetY;
            container.Section.StartOffsetY = startOffsetY;
            container.Section.Height = endOffsetY - startOffsetY;
        }

        /// <summary>
        /// Highest Z index in the list, or 0 when the list is empty.
        /// </summary>
        public int GetLastZIndex(IEnumerable<Container> items)
        {
            if (items.Count() > 0)
            {
                return items.OrderByDescending(x => x.Section.Z_Index).First().Section.Z_Index;
            }

            return 0;
        }
    }
}
