using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.SectionUI;
using Melsalor.Dialogs;
using Ixvirio;
using Ixvirio.Service;

namespace Melsalor.Adapters.FormularBuilder.SectionUI
{
    /// <summary>
    /// Rows of the life area form; each header comes before its items and add row. Int constants,
    /// because the screens compare them with BaseEntry.EntryType; the second names are the ones
    /// the layout and the screens use for the same rows.
    /// </summary>
    public static class EntryType
    {
        public const int Header = 0, Hinzufügen = 1, Text = 2, Color = 3, Evaluate = 4, Remind = 5, Notice = 6, Items = 7, TaskHeader = 8, TaskItems = 9, TaskAdd = 10, AimHeader = 11, AimItems = 12, AimAdd = 13, BarrierHeader = 14, BarrierItems = 15, BarrierAdd = 16, Recurring = 17, SectionSelect = 18, Solution = 19, Delete = 20;

        public const int Header3 = TaskHeader, NewTask = TaskAdd, Header4 = AimHeader, NewAim = AimAdd, Header5 = BarrierHeader, NewBarrier = BarrierAdd, SectionId = SectionSelect, Abhilfe = Solution;
        public const int Memo = Notice, RecurringSwitch = Recurring, Section = SectionSelect, Navigation = Items;
        public const int TaskEntry = TaskItems, TaskAddEntry = TaskAdd, AimEntry = AimItems, AimAddEntry = AimAdd, BarrierEntry = BarrierItems, BarrierAddEntry = BarrierAdd;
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
