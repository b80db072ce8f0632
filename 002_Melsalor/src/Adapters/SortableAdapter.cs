/*
 * Android list adapter for a reorderable list that takes everything from its manager's view
 * creator: row count, ids, enabled state and views. A drag swap goes through only when the creator
 * allows it. GetItem exposes no item objects and returns null.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SortableListView;

namespace Melsalor.Adapters
{
    public class SortableAdapter<t, s> : BaseAdapter, IReorderListAdapter where t: IObjectId
    {
        IViewManager<t, s> Manager;

        /// <summary>
        /// Row ids are the ids returned by the creator's GetItemId.
        /// </summary>
        public override bool HasStableIds => true;

        public SortableAdapter(IViewManager<t, s> manager)
        {
            Manager = manager;
        }

        public override int Count => Manager.ViewCreator.ItemsCount;

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override bool IsEnabled(int position)
        {
            return Manager.ViewCreator.IsEnabled(position);
        }

        public override long GetItemId(int position)
        {
            return Manager.ViewCreator.GetItemId(position);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return Manager.ViewCreator.GetView(position, convertView, parent);
        }

        public void Swap(int index1, int index2)
        {
            // A swap is passed on only if the creator reports the two positions as swapable.
            if (Manager.ViewCreator.IsSwapable(index1, index2))
                Manager.ViewCreator.Swap(index1, index2);
        }

        public bool CanMove(int index)
        {
            return Manager.ViewCreator.IsMoveable(index);
        }
    }
}
