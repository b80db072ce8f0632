/*
 * Builds rows for items that carry an IObjectId id, and reports dataset changes, row actions,
 * selected values and swaps through its events. By position, a host can check IsMoveable,
 * IsEnabled and IsSwapable, swap two positions with Swap, and get each row from GetView, which may
 * reuse convertView.
 */
using Android.Views;
using System.Collections.Generic;

namespace Melsalor.Adapters
{
    public delegate void onActionTriggered(object triggeredItem, TriggerAction action);

    public delegate void onDatasetChanged();

    public delegate void onItemsSwapped(object swapped, object with);

    public delegate void onValueSelected(object triggeredItem, object selectedValue, TriggerAction action);

    public interface IViewCreator<t> where t : IObjectId
    {
        event onDatasetChanged OnDatasetChanged;
        event onActionTriggered OnActionTriggered;
        event onValueSelected OnValueSelected;
        event onItemsSwapped OnItemsSwapped;

        IEnumerable<t> Items { get; set; }

        LayoutInflater Inflater { get; set; }

        int ItemsCount { get; }

        bool IsMoveable(int position);

        bool IsEnabled(int position);

        bool IsSwapable(int swapItem, int with);

        void Swap(int swapItem, int with);

        int GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }
}
