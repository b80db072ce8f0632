// Stand-in for Android.Views.LayoutInflater: builds views from the app's layout files (Resources/layout/NAME.axml).
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        public Context Context { get; private set; }

        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        // As Android's: with a root the view gets the root's kind of layout parameters; attached, the root is returned.
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = DeviceViews.Of(Context).Layouts.Read(resource, Context);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }
}
