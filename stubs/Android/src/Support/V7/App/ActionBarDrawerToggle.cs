// Stand-in for Android.Support.V7.App.ActionBarDrawerToggle: ties a screen's drawer to its toolbar's menu
// button; the device opens the drawer by its `nav` command, so the toggle only listens.
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        readonly DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, Android.Support.V7.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.drawerLayout = drawerLayout;
            DrawerIndicatorEnabled = true;
        }

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : this(activity, drawerLayout, null, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
        }

        public bool DrawerIndicatorEnabled { get; set; }

        /// <summary>
        /// Does nothing here; Android updates the indicator from the drawer's state.
        /// </summary>
        public void SyncState()
        {
        }

        /// <summary>
        /// Always false, unlike Android, where the home item toggles the drawer and returns true.
        /// </summary>
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnDrawerOpened(View drawerView) { }
        public virtual void OnDrawerClosed(View drawerView) { }
        public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }
        public virtual void OnDrawerStateChanged(int newState) { }
    }
}
