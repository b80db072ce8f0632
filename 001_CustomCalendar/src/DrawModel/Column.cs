/*
 * Describes one calendar column. Its share of the total width is fixed at construction, while
 * Calendar.SetWidth and SetHeight fill in its position and size; sections read its offset, width
 * and paddings for their own geometry.
 */
namespace CustomCalendar.DrawModel
{
    public class Column : IDrawObject
    {
        public float StartOffsetX
        {
            get;
            set;
        }

        public float StartOffsetY
        {
            get;
            set;
        }

        /// <summary>
        /// Fraction of the calendar's total width, e.g. 0.25 for a quarter.
        /// </summary>
        public float WidthPercent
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

        public Column(float widthPercent, int horizontalPadding, int verticalPadding)
        {
            WidthPercent = widthPercent;
            HorizontalPadding = horizontalPadding;
            VerticalPadding = verticalPadding;
        }
    }
}
