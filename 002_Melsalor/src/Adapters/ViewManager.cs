/*
 * Connects a view creator to a new SortableAdapter. The creator's Items are set first, either
 * converted from the source items or cast straight to t, and only then is the adapter built over
 * this manager. After that, the creator's OnDatasetChanged is forwarded to NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;

namespace Melsalor.Adapters
{
    public class ViewManager<t, s> : IViewManager<t, s> where t: IObjectId
    {
        public IViewCreator<t> ViewCreator { get; private set; }
        public SortableAdapter<t, s> Adapter { get; private set; }

        public ViewManager(IViewCreator<t> creator, IEnumerable<s> items, Func<IEnumerable<s>, IEnumerable<t>> convert)
        {
            ViewCreator = creator;
            ViewCreator.Items = convert(items);
            Adapter = new SortableAdapter<t, s>(this);
            ViewCreator.OnDatasetChanged += () => Adapter.NotifyDataSetChanged();
        }

        public ViewManager(IViewCreator<t> creator, IEnumerable<s> items)
        {
            ViewCreator = creator;
            // The cast throws InvalidCastException unless items already implements IEnumerable<t>.
            ViewCreator.Items = (IEnumerable<t>)items;
            Adapter = new SortableAdapter<t, s>(this);

            ViewCreator.OnDatasetChanged += () => Adapter.NotifyDataSetChanged();
        }
    }
}
