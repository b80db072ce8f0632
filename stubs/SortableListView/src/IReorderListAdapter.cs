// Stand-in for SortableListView.IReorderListAdapter: an adapter whose rows a sortable list can move; the list asks
// CanMove before a row is dragged and calls Swap when it passes another row. The device has no drag, so nothing calls
// them here.
namespace SortableListView
{
    public interface IReorderListAdapter
    {
        void Swap(int index1, int index2);

        bool CanMove(int index);
    }
}
