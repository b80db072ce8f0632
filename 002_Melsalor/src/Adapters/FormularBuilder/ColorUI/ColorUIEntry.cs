using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.ColorUI.Items;
using Melsalor.Modules.FormularBuilder.UI;
using Ixvirio.Extensions;

namespace Melsalor.Adapters.FormularBuilder.ColorUI
{
    /// <summary>
    /// Rows of the colour picker form.
    /// </summary>
    public enum EntryType { Header, Items }

    public interface ITextValue
    {
        int Id { get; }

        string Text { get; set; }

        string ColorRGB { get; }
    }
}
