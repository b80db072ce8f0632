/*
 * Declares the color form's two entry kinds and the id, editable text and RGB color string its
 * entries expose.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Melsalor.Adapters.FormularBuilder.ColorUI
{
    public enum EntryType { Header, Items }

    public interface ITextValue
    {
        int Id { get; }

        string Text { get; set; }

        string ColorRGB { get; }
    }
}
