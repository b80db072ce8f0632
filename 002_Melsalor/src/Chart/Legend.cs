/*
 * Draws a two-column legend, one coloured square and name per item, row by row. Sizes come from
 * helpers that scale a value given in thousandths of the current bounds, and OnSizeChanged sets
 * those bounds, so drawing depends on the view having been sized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Melsalor.Chart
{
    public class Legend : Android.Views.View
    {
        public RectF Bounds { get; private set; }
		public IEnumerable<IItemInformation> Items { get; set; }

        public Legend(Context context, IAttributeSet attrs) : base(context, attrs)
        {
			Bounds = new RectF();
		}

        protected override void OnDraw(Canvas canvas)
        {
			base.OnDraw(canvas);
			if (Items.Count() > 0)
			{
				DrawLegendRectangles(canvas);
			}
		}

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
			var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
			var widthSize = MeasureSpec.GetSize(widthMeasureSpec);

			var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
			var heightSize = MeasureSpec.GetSize(heightMeasureSpec);

			int finalWidth = widthSize;
			// Height is half a 60-thousandths row per item plus a 100-thousandths margin, e.g.
			// width 1000 and 4 items give 4*60/2+100 = 220.
			int finalHeight = Items.Count() * GetRelativeValue(finalWidth, 60) / 2 + GetRelativeValue(finalWidth, 100);
			SetMeasuredDimension(finalWidth, finalHeight);
		}

        protected void DrawLegendRectangles(Canvas canvas)
        {
			var offsetY = GetRelativeWidth(50);
			var offsetX = GetRelativeWidth(550);
			int rowIndex = 0;
			// Count/2 uses integer division before the 0.5 is added, so 3 items give two passes
			// and 4 give three; a pass after the last item draws nothing because the inner loop
			// also stops at Count.
			for (int i = 0; i < Items.Count() / 2 + 0.5f; i++)
			{
				for (int j = 0; j < 2 && rowIndex < Items.Count(); rowIndex++, j++)
				{
					var item = Items.ElementAt(rowIndex);

					Paint paintBox = new Paint(PaintFlags.AntiAlias);
					paintBox.SetStyle(Paint.Style.FillAndStroke);
					paintBox.Color = item.Color;

					canvas.DrawRect(new Rect(offsetX * j + (int)Bounds.Left, offsetY * i, offsetX * j + GetRelativeWidth(35) + (int)Bounds.Left, offsetY * i + GetRelativeWidth(35)), paintBox);

					// A dashed item gets a white band across the middle of its square, from 15 to
					// 20 units down.
					if (item.IsDashed)
					{
						paintBox.Color = Color.White;

						canvas.DrawRect(new Rect(offsetX * j + (int)Bounds.Left, offsetY * i + GetRelativeWidth(15), offsetX * j +
							GetRelativeWidth(35) + (int) Bounds.Left, offsetY * i + GetRelativeWidth(20)), paintBox);
					}

					Paint paintText = new Paint(PaintFlags.AntiAlias);
					paintText.Color = Color.Black;
					paintText.TextSize = GetRelativeWidth(30);
					canvas.DrawText(item.Name, offsetX * j + (int)Bounds.Left + GetRelativeWidth(45), offsetY * i + GetRelativeWidth(33), paintText);
				}
			}
		}

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
			base.OnSizeChanged(w, h, oldw, oldh);
			// The full-size bounds are set first so the relative helpers in the next line scale
			// from w and h, e.g. w=1000, h=500 gives an inset of 50 left/right and 20 top/bottom.
			Bounds = new RectF(0, 0, w, h);
			Bounds = new RectF(GetRelativeWidth(50), GetRelativeHeight(40), w - GetRelativeWidth(50), h - GetRelativeHeight(40));
		}

        protected int GetRelativeWidth(int width)
        {
			return (int)(Bounds.Right/1000f * width);
		}

        protected int GetRelativeHeight(int height)
        {
			return (int)(Bounds.Bottom/1000f * height);
		}

        /// <summary>
        /// Returns the smaller of the width-based and height-based scalings, so sizes fit the
        /// narrower dimension.
        /// </summary>
        protected int GetLowestRelativeValue(int val)
        {
			if (GetRelativeWidth(val) <= GetRelativeHeight(val))
			{
				return GetRelativeWidth(val);
			}
			return GetRelativeHeight(val);
		}

		protected int GetRelativeValue(int f, int val)
		{
			return (int)(f / 1000f * val);
		}
    }
}
