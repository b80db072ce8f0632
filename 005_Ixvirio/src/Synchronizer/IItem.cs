/*
 * Generic contract exposing a single read-only Item value of type T.
 */
namespace Ixvirio.Synchronizer
{
    public interface IItem<T>
    {
        T Item { get; }
    }
}
