/*
 * Applies the edit named by editKey to a view and returns the resulting view.
 */
using Android.Views;

namespace Melsalor.Adapters
{
    public interface IViewEditor
    {
        View Edit(string editKey, View view);
    }
}
