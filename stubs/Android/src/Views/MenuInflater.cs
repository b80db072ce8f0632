// Stand-in for Android.Views.MenuInflater: fills a menu from the app's menu file (Resources/menu/NAME.xml).
using Android.Content;

namespace Android.Views
{
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            DeviceViews.Of(context).Layouts.ReadMenu(menuRes, menu);
        }
    }
}
