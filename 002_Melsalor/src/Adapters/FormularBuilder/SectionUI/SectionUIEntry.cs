using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Pinview;
using Melsalor.Adapters.FormularBuilder.SectionUI;
using Melsalor.Adapters.FormularBuilder.SectionUI.Items;
using Melsalor.Adapters.FormularBuilder.SectionUI.Items.Colors;
using Melsalor.Dialogs;
using Melsalor.Modules.FormularBuilder.Exceptions;
using Melsalor.Modules.FormularBuilder.UI;
using Ixvirio;
using Ixvirio.Controls;
using Ixvirio.Core.Base;
using Ixvirio.Extensions;
using Ixvirio.Service;
using Ixvirio.Service.Lib;
using Ixvirio.Service.Sections;

namespace Melsalor.Adapters.FormularBuilder.SectionUI
{
    /// <summary>
    /// Rows of the life area form; each header comes before its items and add row.
    /// </summary>
    public enum EntryType
    {
        Header, Hinzufügen, Text, Color, Reputate, Remind, Notice, Items, TaskHeader, TaskItems, TaskAdd, AimHeader, AimItems, AimAdd, BarrierHeader, BarrierItems, BarrierAdd, Recurring, SectionSelect, Solution, Delete
    }

    /// <summary>
    /// Text with a colour given as an RGB string.
    /// </summary>
    public interface ITextValue
    {
        int Id { get; }

        string Text { get; }

        string ColorRGB { get; }
    }
}
