/*
 * Sets an AppCompat activity's toolbar as its support action bar and links a navigation drawer to
 * a toggle button on that toolbar. Both methods find views by id, so the activity's content view
 * must be set before either is called.
 */
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;

namespace Melsalor.ActionBarSupport
{
    public static class Helper
    {
        public static Toolbar InitToolBar(AppCompatActivity item, int toolbarId)
        {
            Toolbar toolbar = item.FindViewById<Toolbar>(toolbarId);

            if (toolbar == null)
            {
                return null;
            }

            toolbar?.ShowOverflowMenu();                          
            item.SetSupportActionBar(toolbar);
            return toolbar;
        }

        public static DrawerLayout InitDrawerToggle(AppCompatActivity item, int toolbarId, int drawerLayoutId)
        {
            DrawerLayout drawerLayout = item.FindViewById<DrawerLayout>(drawerLayoutId);
            Toolbar toolbar = item.FindViewById<Toolbar>(toolbarId);

            ActionBarDrawerToggle toggle = new ActionBarDrawerToggle(
                item, drawerLayout, toolbar, Resource.String.action_drawer_open, Resource.String.action_drawer_close
            );

            drawerLayout.SetDrawerListener(toggle);
            // SyncState sets the toggle icon to match the drawer's current open or closed state.
            toggle.SyncState();

            return drawerLayout;
        }
    }
}
