/*
 * Builds a pie chart from a container view, a drawing view, slice items and slice labels. PieChart
 * squares its child PieView inside the padding and forwards Add and Clear to it, and relays the
 * child's click event. PieView keeps the item list; every change runs OnDataSetChanged, which
 * gives each item consecutive angles from its Value read as a percentage. Setting an item's angles
 * or content width rebuilds its PieLabel, which places the text at two thirds of the radius along
 * the slice's middle angle. A touch is mapped to an angle and matched against those same ranges.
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

	public class PieChart : ViewGroup
    {
        private PieView _PieView;

		private int _SizeX;
		private int _SizeY;

        public PieChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {

            var ta = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.DonutChart, 0, 0);

			SetUp(context, attrs);
        }

        public delegate void onClick(string label);

        public event onClick OnClick;

        private void SetUp(Context context, IAttributeSet attrs)
        {

            // The PieView is created in code and added as the only child, and its click is
            // re-raised through this container's OnClick.
            _PieView = new PieView(context);
            AddView(_PieView);

            _PieView.OnClick+=(label) =>
            {
                if (OnClick != null)
                {
                    OnClick(label);
                }
            };
        }

        //Public methods

        public void Add(string label, float value, string color)
        {
            _PieView.Add(label, value, color);
        }

        public void Add(string label, float value, string color, string textColor)
        {

            var paint = new Paint(PaintFlags.AntiAlias);
            paint.Color = Color.ParseColor(textColor);
            // Text size is scaled by display density so 11 gives the same physical size on
            // different screens; the light shadow is a soft halo behind the text.
            paint.TextSize = 11 * Resources.DisplayMetrics.Density;
            paint.AntiAlias = true;
            paint.SetShadowLayer(10, 0, 0, Color.ParseColor("#DDDDDD"));

            _PieView.Add(label, value, color, paint);
        }

        public void Clear()
        {
            _PieView.Clear();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            int horizontalPadding = PaddingLeft + PaddingRight;
            int verticalPadding = PaddingTop + PaddingBottom;
            int chartWidth = w - horizontalPadding;
            int chartHeight = h - verticalPadding;
            // The chart is a square set by the smaller padded dimension; the child is laid out
            // here because OnLayout does nothing, and angles are recomputed so labels use the new
            // size.
            int chartDimensions = Math.Min(chartWidth, chartHeight);
            _SizeX = chartDimensions;
            _SizeY = chartDimensions;
            _PieView.Layout(0, 0, _SizeX, _SizeY);
            _PieView.OnDataSetChanged();
        }

        public override void Invalidate()
        {
            base.Invalidate();
            // The child is invalidated too, because redrawing the container alone would not
            // repaint the slices.
            _PieView.Invalidate();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {

        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {

            int horizontalPadding = PaddingLeft + PaddingRight + SuggestedMinimumWidth;

            // Width is at least padding plus the suggested minimum; height is capped at width plus
            // vertical padding so the square chart fits.
            int contentWidth = Math.Max(horizontalPadding, MeasureSpec.GetSize(widthMeasureSpec));

            int verticalPadding = contentWidth + PaddingBottom + PaddingTop;
            int contentHeight = Math.Min(MeasureSpec.GetSize(heightMeasureSpec), verticalPadding);

            SetMeasuredDimension(contentWidth, contentHeight);
        }

    }

    public class PieItem
    {

        private Paint _Paint;
        private string _Color;

        private float _StartAngle;
        private float _EndAngle;
        
        public PieLabel Label { get; private set; }

        public float Value { get; set; }
        public Color TextColor { get; set; }

        /// <summary>
        /// Setting the colour string also builds the fill paint from it, so the two always match.
        /// </summary>
        public string Color
        {
            get
            {
                return _Color;
            }
            set
            {
                _Color = value;
                _Paint = new Paint(PaintFlags.AntiAlias);
                _Paint.SetStyle(Paint.Style.Fill);
                _Paint.Color = Android.Graphics.Color.ParseColor(value);
            }
        }

        public float StartAngle
        {
            get
            {
                return _StartAngle;
            }
            set
            {
                this._StartAngle = value;
                // The label position depends on the angles, so each change rebuilds the label with
                // its current text, width and paint.
                SetLabel(this.Label.Text, this.Label.ContentWidthX, this.Label.PaintText);
            }
        }

        public float EndAngle
        {
            get
            {
                return _EndAngle;
            }
            set
            {
                this._EndAngle = value;
                SetLabel(this.Label.Text, this.Label.ContentWidthX, this.Label.PaintText);
            }
        }

        public Paint Paint
        {
            get
            {
                // An item whose colour was never set gets a default paint on first use.
                if (_Paint == null)
                    _Paint = new Paint();
                return _Paint;
            }
        }

        public PieItem(string label, float value, string color, Paint PaintText)
        {
            this.Value = value;
            this.Color = color;

            // The label starts with width 0, which places it around the origin until
            // SetContentWidth supplies the real size.
            SetLabel(label, 0, PaintText);
        }

        public void SetContentWidth(int widthX)
        {
            SetLabel(this.Label.Text, widthX, this.Label.PaintText);
        }

        private void SetLabel(string label, int contentWidthX, Paint paint)
        {
            this.Label = new PieLabel(this, label, contentWidthX, paint);
        }
    }

    public class PieLabel
    {
        public float X { get; private set; }
        public float Y { get; private set; }
        public int ContentWidthX { get; private set; }

        public string Text { get; set; }

        public PieItem Item { get; private set; }
        public Paint PaintText { get; private set; }


        private double _TextPositionAngle;
        private double _RadianAngle;
        private double _Radius;
        private double _TextRadius;
        private double _CentredX;
        private double _CentredY;


        public PieLabel(PieItem item, string text, int contentWidthX, Paint paint)
        {
            this.Item = item;
            this.Text = text;
            this.ContentWidthX = contentWidthX;
            this.PaintText = paint;
            CalculateAngles();
            CalculateCoordinates();
            SetLabelCoordinates();
        }

        private void CalculateAngles()
        {
            // Angles in the items grow counter-clockwise, but canvas y grows downward, so the
            // middle angle is mirrored with 360 - mid; e.g. a 0–90 slice gives 315 degrees.
            this._TextPositionAngle = 360 - (((this.Item.EndAngle - this.Item.StartAngle) / 2) + this.Item.StartAngle);
            this._RadianAngle = (System.Math.PI / 180) * this._TextPositionAngle;
            this._Radius = this.ContentWidthX / 2;
            // The text sits at two thirds of the radius, between the centre and the rim.
            this._TextRadius = _Radius / 1.5;
        }

        private void CalculateCoordinates()
        {
            float x1 = (float)(System.Math.Cos(_RadianAngle) * _TextRadius);
            float y1 = (float)(System.Math.Sin(_RadianAngle) * _TextRadius);
            // Cosine and sine offsets are added to the centre; e.g. width 300, angle 315: radius
            // 150, text radius 100, giving about (220.7, 79.3), the upper right.
            _CentredX = (float)(_Radius + x1);
            _CentredY = (float)(_Radius + y1);
        }

        private void SetLabelCoordinates()
        {
            var textSize = GetTextSize(this.Text);
            int width = textSize.Right / 2;
            int height = textSize.Bottom;

            // Shifting left by half the text width centres the text horizontally on the computed
            // point; Y is moved by the bottom of the measured bounds.
            this.X = (float)(_CentredX - width);
            this.Y = (float)(_CentredY - height);
        }

        private Rect GetTextSize(string text)
        {
            Rect rect = new Rect();
            this.PaintText.GetTextBounds(this.Text, 0, this.Text.Length, rect);
            return rect;

        }

    }

    public class PieView : Android.Views.View
    {
        public delegate void onClick(string label);

		/// <summary>
		/// Bounds stays null until OnSizeChanged runs, which OnDataSetChanged checks before using
		/// it.
		/// </summary>
		public RectF Bounds;

        public event onClick OnClick;

        private List<PieItem> Items = new List<PieItem>();

        private Paint _Paint = new Paint(PaintFlags.AntiAlias);
        private Paint _PaintStroke = new Paint(PaintFlags.AntiAlias);
        private Paint _PaintText = new Paint(PaintFlags.FakeBoldText);

        public PieView(Context context) : base(context)
        {

            _Paint.SetStyle(Paint.Style.Fill);

            _PaintStroke.SetStyle(Paint.Style.Stroke);
            _PaintStroke.StrokeWidth = 1.3f;
            _PaintStroke.StrokeCap = Paint.Cap.Butt;
            _PaintStroke.Color = Color.Black;
            _PaintStroke.SetShadowLayer(10, 0, 0, Color.ParseColor("#EEEEEE"));

            _PaintText.Color = Color.Black;
            _PaintText.TextSize = (10 * this.Resources.DisplayMetrics.Density);
            _PaintText.AntiAlias = true;
            _PaintText.SetShadowLayer(10f, 0f, 0f, Color.ParseColor("#DDDDDD"));

        }

        public void Add(string label, float value, string color)
        {
            Items.Add(new PieItem(label, value, color, _PaintText));
            OnDataSetChanged();
        }

        public void Add(string label, float value, string color, Paint labelPaint)
        {
            Items.Add(new PieItem(label, value, color, labelPaint));
            OnDataSetChanged();
        }

        public void Update(string label, float value)
        {
            // Items are matched by label text, and only the first match is changed.
            PieItem item = Items.Find(x => x.Label.Text == label);
            if (item != null)
            {
                item.Value = value;
                OnDataSetChanged();
            }
        }

        public void Remove(string label)
        {
            int index = Items.FindIndex(x => x.Label.Text == label);
            if (index >= 0)
            {
                Items.RemoveAt(index);
                OnDataSetChanged();
            }
        }

        public void Clear()
        {
            Items.Clear();
            OnDataSetChanged();
        }

        public void OnDataSetChanged()
        {
            float startFrom = 0;
            foreach (PieItem item in Items)
            {
                if (this.Bounds != null)
                    item.SetContentWidth((int)this.Bounds.Right);
                item.StartAngle = startFrom;
                // Value is a percentage of the full circle, e.g. 25 then 50 give 0–90 and 90–270
                // degrees; totals under 100 leave a gap and over 100 wrap past 360.
                item.EndAngle = startFrom + ((item.Value * 360) / 100);
                startFrom = item.EndAngle;
            }
        }

        private void DrawPie(Canvas canvas, PieItem item)
        {
            // Canvas arcs start at 3 o'clock and sweep clockwise, so starting at 360 - EndAngle
            // and sweeping the slice size draws the counter-clockwise range; fill is drawn first,
            // then the outline.
            canvas.DrawArc(Bounds, 360 - item.EndAngle, item.EndAngle - item.StartAngle, true, item.Paint);
            canvas.DrawArc(Bounds, 360 - item.EndAngle, item.EndAngle - item.StartAngle, true, _PaintStroke);
        }

        private void DrawLabel(Canvas canvas, PieItem item)
        {
            canvas.DrawText(item.Label.Text, item.Label.X, item.Label.Y, item.Label.PaintText);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // All slices are painted before any label so no later slice covers an earlier label.
            foreach (PieItem item in Items)
            {
                DrawPie(canvas, item);
            }

            foreach (PieItem item in Items)
            {
                DrawLabel(canvas, item);
            }

		}

		public override bool OnTouchEvent(MotionEvent e)
		{
            
			if (e.Action == MotionEventActions.Down)
			{
				// The touch is moved to coordinates centred on the pie, with y negated so angles
				// grow counter-clockwise like StartAngle and EndAngle.
				float x = (e.GetX() - (Bounds.Right / 2));
				float y = -1 * (e.GetY() - (Bounds.Bottom / 2));

				double angle;

				angle = (180 / Math.PI) * Math.Atan2(y, x);

				// Atan2 returns -180 to 180, so negative results are shifted into 0–360.
				if (angle < 0)
				{
					angle = 360 + angle;
				}

                foreach (PieItem item in Items)
                {
                    // Only the angle is tested, not the distance from the centre, and both ends
                    // are inclusive, so a touch on a shared edge raises OnClick for both slices.
                    if (item.StartAngle <= angle && item.EndAngle >= angle)
                    {
                        if (OnClick != null)
                        {
                            OnClick(item.Label.Text);
                        }
                    }
                }

			}

			return base.OnTouchEvent(e);
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			// A 2-pixel inset on each side keeps the stroked outline inside the view; labels are
			// then re-placed using the new right edge as the width.
			Bounds = new RectF(2, 2, w - 2, h - 2);
            foreach (PieItem item in Items)
            {
                item.SetContentWidth((int)Bounds.Right);
            }
        }
    }
}
