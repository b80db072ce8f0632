// Stand-in for Android.Graphics.Drawables.GradientDrawable: a shape (a <shape> drawable file) filled with a colour.
namespace Android.Graphics.Drawables
{
    public class GradientDrawable : Drawable
    {
        class State
        {
            internal Color Color;
        }

        State state = new State();
        bool mutated;

        public Color Color { get { return state.Color; } }

        public void SetColor(int argb)
        {
            state.Color = new Color(argb);
        }

        // Another drawable of the same resource, sharing this one's state.
        internal GradientDrawable Share()
        {
            return new GradientDrawable { state = state };
        }

        public override Drawable Mutate()
        {
            if (!mutated)
                state = new State { Color = state.Color };
            mutated = true;
            return this;
        }
    }
}
