using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.GraduationUI;
using Melsalor.Chart.Model;
using Melsalor.Modules.FormularBuilder.Model;
using Melsalor.Modules.FormularBuilder.UI;
using Ixvirio.Extensions;

namespace Melsalor.Adapters.FormularBuilder.GraduationUI
{
    /// <summary>
    /// Rows of the graduation form.
    /// </summary>
    public enum EntryType { Header, Item}
}
