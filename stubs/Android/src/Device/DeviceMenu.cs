// Not an Android type: the menu that the device hands to an activity's OnCreateOptionsMenu, and a NavigationView's
// menu: its items in the order added.
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android
{
    internal class DeviceMenu : Java.Lang.Object, IMenu
    {
        internal class Item : Java.Lang.Object, IMenuItem
        {
            public int ItemId { get; private set; }
            public bool IsVisible { get; private set; }
            public bool IsEnabled { get; private set; }
            internal string Title { get; private set; }

            internal Item(int itemId, string title)
            {
                ItemId = itemId;
                Title = title;
                IsVisible = true;
                IsEnabled = true;
            }
        }

        readonly List<Item> items = new List<Item>();

        internal IEnumerable<Item> Items { get { return items; } }

        public int Size()
        {
            return items.Count;
        }

        public IMenuItem GetItem(int index)
        {
            return items[index];
        }

        public IMenuItem FindItem(int id)
        {
            return items.FirstOrDefault(item => item.ItemId == id);
        }

        /// <summary>
        /// The group id and order are ignored in this stub, so items stay in the order added,
        /// unlike Android, which sorts a menu's items by their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            Item item = new Item(itemId, title);
            items.Add(item);
            return item;
        }
    }
}
