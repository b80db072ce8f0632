/*
 * Models the strip a container occupies inside its column. The horizontal geometry and paddings
 * are read from the column on every access, so a column resize moves the strip at once.
 * Calendar.SetContainerOffsets sets the vertical offset and height, and Z_Index decides which
 * container hit testing finds first.
 */
using System.Drawing;

namespace CustomCalendar.DrawModel
{
    public class Section : IDrawObject
    {
        /// <summary>
        /// Text followed by the container's Id, e.g. "Room" and 7 give "Room7"; Container must
        /// already be set, which the Container constructor does.
        /// </summary>
        public string Key
        {
            get
            {
                return string.Format("{0}{1}", Text, this.Container.Id);
            }
        }

        public Container Container
        {
            get;
            set;
        }

        public Color Color
        {
            get;
            private set;
        }

        public string Text
        {
            get;
            set;
        }

        public Column Column
        {
            get;
            private set;
        }
        public float StartOffsetX
        {
            get
            {
                return this.Column.StartOffsetX + HorizontalPadding;
            }
        }

        public float StartOffsetY
        {
            get;
            set;
        }

        /// <summary>
        /// Column width minus the padding on both sides; e.g. 300 and 10 give 280.
        /// </summary>
        public float Width
        {
            get
            {
                return Column.Width - (2 * HorizontalPadding);
            }
        }

        public int HorizontalPadding
        {
            get
            {
                return Column.HorizontalPadding;
            }
        }

        public int VerticalPadding
        {
            get
            {
                return Column.VerticalPadding;
            }
        }

        public float Height
        {
            get;
            set;
        }

        public int Z_Index
        {
            get;
            set;
        }

        public Section(Column column, Color color, string text)
        {
            this.Column = column;
            this.Color = color;
            this.Text = text;
        }
    }
}
