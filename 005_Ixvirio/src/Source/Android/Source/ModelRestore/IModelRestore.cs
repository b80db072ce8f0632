/*
 * Returns an array of restored items of the model type.
 */
namespace Ixvirio.Source.Android.Source.ModelRestore {
    public interface IModelRestore<T> {
        T[] Restore();
    }
}
