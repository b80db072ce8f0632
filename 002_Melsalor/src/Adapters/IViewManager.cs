/*
 * Exposes a SortableAdapter together with an IViewCreator over the same item type.
 */
namespace Melsalor.Adapters
{
    public interface IViewManager<t, s> where t : IObjectId
    {
        SortableAdapter<t, s> Adapter { get; }

        IViewCreator<t> ViewCreator { get; }
    }
}
