/*
 * The top drawing layer, which paints the entries for the current day. For each container in the
 * content column at key index 1 whose Begin falls on the calendar's current date, it draws a
 * filled rounded box with an outline, the items that fit as text bitmaps, and a grip button
 * centred on the bottom edge. Items are sorted by Sort and cut to the available height. When not
 * all items fit, a final "more" line takes the place of the last row. All shapes share one Paint,
 * so each step sets the style and colour before drawing.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using CustomCalendar.DrawModel;
using System;
using System.Collections.Generic;
using Size = System.Drawing.Size;
using Util = CustomCalendar.CCalendar.Drawing.Utils.Util;
using System.Linq;

namespace CustomCalendar.Drawing
{
    public class ContentLayer : Base
    {
        #region Fields
        /// <summary>
        /// The grip button is 50 × 25 px.
        /// </summary>
        private readonly Size BUTTON_SIZE       = new Size(50, 25);
        private const string ITEMS_TEXT         = "({0} weitere ...)";
        private const int TEXT_PADDING          = 10;
        private const int MIN_ITEM_HEIGHT       = 150;
        private const float DEFAULT_TEXT_SIZE   = 10;
        #endregion


        #region CTOR
        public ContentLayer(Context context, Calendar baseview) : base(context, baseview) { }
        #endregion


        #region Methods
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (!this.IsDrawAllowed)
                return;

            // Key index 1 is the same column that TouchProcessor focuses and places the
            // placeholder in.
            Column col = Model.Content.Keys.ElementAt(1);
            {
                var containers = this.Model.Content[col].Where(x => x.Begin.Date == BaseView.Current.Date).ToList();
                foreach (Container container in containers)
                {
                    this.DrawContainer(canvas, col, container);
                }
            }      
        }
        private void DrawContent(Canvas canvas, Column contentColumn, Container container)
        {
            if (container.Items == null || !container.Items.Any())
                return;

            // The top and bottom padding are excluded from the space available for item rows.
            float availableHeight = container.Height - 2 * container.VerticalPadding;
            // Each item row is 40 px high.
            int itemHeight = 40;
            int itemWidth = (int)(container.Width - 2 * container.HorizontalPadding);

            // Rows stack downward from the container's padded top edge.
            float startY = contentColumn.StartOffsetY + container.StartOffsetY + container.VerticalPadding;
            float startX = container.StartOffsetX + container.HorizontalPadding;
            var drawableItems = GetDrawableItems(container, availableHeight, ref itemHeight);
            foreach (IContentItem item in drawableItems)
            {
                var itemBmp = GetDrawableBitmap(itemHeight, itemWidth, item);
                if (itemBmp != null)
                    canvas.DrawBitmap(itemBmp, startX, startY, Paints.HeaderText);

                startY += itemHeight;
                itemBmp = null;
            }
        }
        private void DrawContainer(Canvas canvas, Column contentColumn, Container container)
        {
            // Each shape is drawn twice with the same geometry: filled first, then outlined.
            Paints.Box.SetStyle(Paint.Style.Fill);
            Paints.Box.Color = container.BgColor;
            this.DrawRectangle(canvas, contentColumn, container);

            Paints.Box.SetStyle(Paint.Style.Stroke);
            Paints.Box.Color = Color.ParseColor("#8b8989");
            this.DrawRectangle(canvas, contentColumn, container);
            this.DrawContent(canvas, contentColumn, container);

            Paints.Box.SetStyle(Paint.Style.Fill);
            Paints.Box.Color = Color.LightBlue;
            this.DrawBottomButton(canvas, contentColumn, container);

            Paints.Box.SetStyle(Paint.Style.Stroke);
            Paints.Box.Color = Color.ParseColor("#8b8989");
            this.DrawBottomButton(canvas, contentColumn, container);

            Paints.Box.SetStyle(Paint.Style.Stroke);
            Paints.Box.Color = Color.White;
            this.DrawBottomButtonTexture(canvas, contentColumn, container);

        }
        
        private void DrawRectangle(Canvas canvas, Column column, Container container)
        {
            // Inset by half the column padding on each side, with a corner radius of 10 taken from
            // DEFAULT_TEXT_SIZE.
            canvas.DrawRoundRect(
                new RectF(
                    container.StartOffsetX + column.HorizontalPadding / 2,
                    column.StartOffsetY + container.StartOffsetY + column.VerticalPadding / 2,
                    container.StartOffsetX + container.Width - column.HorizontalPadding / 2, 
                    column.StartOffsetY + container.StartOffsetY + container.Height - column.VerticalPadding / 2),
                DEFAULT_TEXT_SIZE, DEFAULT_TEXT_SIZE, 
                this.Paints.Box);
        }
        private void DrawBottomButton(Canvas canvas, Column column, Container container)
        {
            // Centred on the box's middle and straddling its bottom edge, so the 25 px button
            // extends 12.5 px above and 12.5 px below it.
            canvas.DrawRoundRect(new RectF(
                container.StartOffsetX + column.HorizontalPadding * 0.5f + container.Width * 0.5f - this.BUTTON_SIZE.Width * 0.5f,
                column.StartOffsetY + container.StartOffsetY + container.Height - column.VerticalPadding * 0.5f - this.BUTTON_SIZE.Height * 0.5f,
                container.StartOffsetX + column.HorizontalPadding * 0.5f + container.Width * 0.5f + this.BUTTON_SIZE.Width * 0.5f,
                column.StartOffsetY + container.StartOffsetY + container.Height - column.VerticalPadding * 0.5f + this.BUTTON_SIZE.Height * 0.5f),
                DEFAULT_TEXT_SIZE, DEFAULT_TEXT_SIZE, 
                this.Paints.Box);
        }
        private void DrawBottomButtonTexture(Canvas canvas, Column column, Container container)
        {
            // The paint is shared, so its stroke width is restored after the grip lines are drawn.
            float strokebefore = this.Paints.Box.StrokeWidth;
            this.Paints.Box.StrokeWidth = 2.2f;
            float start_X = container.StartOffsetX + column.HorizontalPadding / 2 + container.Width / 2f - this.BUTTON_SIZE.Width / 2;
            float start_Y = column.StartOffsetY + container.StartOffsetY + container.Height - column.VerticalPadding / 2 - this.BUTTON_SIZE.Height / 2;
            float stop_Y = column.StartOffsetY + container.StartOffsetY + container.Height - column.VerticalPadding / 2 + this.BUTTON_SIZE.Height / 2;
            int padding = TEXT_PADDING;
            // Integer division gives 50 / 6 = 8, so three lines fall at start_X + 17, +25 and +33.
            // Each runs 25 − 2 × 10 = 5 px tall.
            int part = this.BUTTON_SIZE.Width / 6;
            float currentLinePos = start_X + 2 * part + 1;
            for (int i = 1; i < 4; i++)
            {
                canvas.DrawLine(currentLinePos, start_Y + padding, currentLinePos, stop_Y - padding, this.Paints.Box);
                currentLinePos += part;
            }
            this.Paints.Box.StrokeWidth = strokebefore;
        }
        private Bitmap GetDrawableBitmap(int itemHeight, int itemWidth, IContentItem item)
        {
            // A TextView is created for each item and rendered to a bitmap of the row's size.
            TextView tv = new TextView(this.Context);
            tv.SetWidth(itemWidth);
            tv.SetHeight(itemHeight);
            tv.Text = item.Text;
            tv.SetTextColor(Color.White);
            tv.SetTextSize(Android.Util.ComplexUnitType.Dip, DEFAULT_TEXT_SIZE);
            PaintCollection.MeasureTextHeight(item.Text, itemWidth, tv.Paint);
            tv.SetTextSize(Android.Util.ComplexUnitType.Dip, DEFAULT_TEXT_SIZE);
            return Util.LoadBitmapFromView(tv, itemWidth, itemHeight);
        }
        private List<IContentItem> GetDrawableItems(Container container, float availableHeight, ref int itemHeight)
        {
            List<IContentItem> result = container.Items.ToList();
            bool hasMore = false;
            int items = container.Items.Count();
            // With 40 px rows, 5 items and 130 px available, 200 > 130, so 130 / 40 = 3, reduced
            // to 2 rows plus a "(3 weitere ...)" line. The result is 120 px. A negative available
            // height skips truncation.
            if (itemHeight * container.Items.Count() > availableHeight && availableHeight >= 0)
            {
                items = (int)(availableHeight / itemHeight);
                hasMore = true;
                if (items >= 2)
                    items--;
            }

            // Sorting happens before the cut, so the lowest Sort values are the ones shown; items
            // is below the item count whenever truncation occurs.
            result = container.Items
                .OrderBy(x => x.Sort).ToList()
                .GetRange(0, items);

            if (hasMore && result.Any())
            {
                var next = result.Last();
                // The extra line gets the id and Sort one past the last shown item, and its number
                // counts the hidden items.
                result.Add(new Item(next.Id + 1, next.Sort + 1, string.Format(ITEMS_TEXT, container.Items.Count() - items))
                {
                    IsCalendarInternal = true
                });
            }
            return result;
        } 
        #endregion


        /// <summary>
        /// A local item type whose Text is always shown unchanged, unlike Touch.Item, which adds a
        /// position prefix.
        /// </summary>
        private class Item : IContentItem
        {
            public int Id { get; set; }
            public int Sort { get; set; }
            public string Text { get; set; }
            public bool IsCalendarInternal { get; set; }
            public Item(int id, int sort, string text)
            {
                this.Id = id;
                this.Sort = sort;
                this.Text = text;
            }
        }
    }
}
