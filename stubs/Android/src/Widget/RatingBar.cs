// Stand-in for Android.Widget.RatingBar: a rating of NumStars stars in steps of StepSize; a new rating raises
// RatingBarChange.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// The rating is a plain field here, not seek-bar progress, kept within 0..NumStars and rounded
    /// down to a step (with StepSize 0.5, 2.3 becomes 2.0), and RatingBarChange is raised only when
    /// the value changes; the view asks for a fixed 48 pixels per star and 48 high, where Android
    /// sizes by its star drawables.
    /// </summary>
    public class RatingBar : View
    {
        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBar RatingBar { get; private set; }
            public float Rating { get; private set; }
            public bool FromUser { get; private set; }

            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser)
            {
                RatingBar = ratingBar;
                Rating = rating;
                FromUser = fromUser;
            }
        }

        float rating;

        public int NumStars { get; set; }
        public float StepSize { get; set; }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        // android:numStars, android:stepSize, android:rating.
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutAttributes attributes = attrs as LayoutAttributes;
            NumStars = attributes == null ? 5 : (int)attributes.GetFloat("numStars", 5);
            StepSize = attributes == null ? 0.5f : attributes.GetFloat("stepSize", 0.5f);
            rating = attributes == null ? 0 : Round(attributes.GetFloat("rating", 0));
        }

        public float Rating
        {
            get { return rating; }
            set { SetRating(value, false); }
        }

        // As Android's: the rating is kept within 0..NumStars and rounded down to a step.
        internal void SetRating(float value, bool fromUser)
        {
            float rounded = Round(value);
            if (rounded == rating)
                return;
            rating = rounded;
            if (RatingBarChange != null)
                RatingBarChange(this, new RatingBarChangeEventArgs(this, rating, fromUser));
        }

        // A star is 48 pixels square.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(ResolveSize(NumStars * 48, widthMeasureSpec), ResolveSize(48, heightMeasureSpec));
        }

        float Round(float value)
        {
            value = Math.Max(0, Math.Min(NumStars, value));
            return StepSize > 0 ? (float)(Math.Floor(value / StepSize + 1e-4) * StepSize) : value;
        }
    }
}
