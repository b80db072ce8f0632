// Stand-in for Android.Support.Design.Widget.NavigationView: the drawer's menu, read from the element's app:menu
// ("@menu/x"); an entry selected raises NavigationItemSelected.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class NavigationView : FrameLayout
    {
        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; private set; }

            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }
        }

        public IMenu Menu { get; private set; }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Menu = new DeviceMenu();
            LayoutAttributes attributes = attrs as LayoutAttributes;
            string menu = attributes == null ? null : attributes.Raw("menu");
            if (menu != null)
                DeviceViews.Of(context).Layouts.ReadMenu(menu.Substring(menu.IndexOf('/') + 1), Menu);
        }

        // The user selects the entry with that id.
        internal bool SelectItem(int itemId)
        {
            IMenuItem item = Menu.FindItem(itemId);
            if (item == null || !item.IsVisible || !item.IsEnabled)
                return false;
            // Handled is not read afterward, so the item is never checked; Android's
            // NavigationView checks a checkable item when the listener handles it.
            if (NavigationItemSelected != null)
                NavigationItemSelected(this, new NavigationItemSelectedEventArgs(true, item));
            return true;
        }
    }
}
