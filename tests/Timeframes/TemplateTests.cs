using System;
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Timeframes
{
    /// <summary>
    /// C3: the model week (TemplateActivity with TimeframeTemplateEdit): a Monday slot made, moved, and the week
    /// cleared.
    /// </summary>
    public class TemplateTests : NewUser
    {
        [Fact]
        public void AMondaySlotIsMadeMovedAndClearedWithTheWeek()
        {
            phone.Run("nav NavViewItemTemplateWeek");
            CloseHints();
            Assert.Contains("CurrentButton TextView \"Montag\"", phone.Screen);

            LongPress(8);
            CloseHints();
            Assert.Contains("\"08:00 - 09:00\"", phone.Screen);
            phone.Run("item ListView 1", "item lstContent 1", "tap fab");

            Assert.Contains("Arbeit 08:00", Boxes());
            var slot = phone.Database.WeekTemplate.LoadActive().TimeframeTemplates.Single();
            Assert.Equal(DayOfWeek.Monday, slot.Begin.DayOfWeek);
            Assert.Equal(new TimeSpan(8, 0, 0), slot.Begin.TimeOfDay);
            Assert.Equal("Arbeit", slot.Section.Bezeichnung);

            Drag(8, 8.5);

            Assert.Contains("Arbeit 08:30", Boxes());
            slot = phone.Database.WeekTemplate.LoadActive().TimeframeTemplates.Single();
            Assert.Equal(new TimeSpan(8, 30, 0), slot.Begin.TimeOfDay);
            Assert.Equal(new TimeSpan(9, 30, 0), slot.End.TimeOfDay);

            phone.Run("menu clear");

            Assert.Empty(Boxes());
            Assert.All(phone.Database.WeekTemplate.LoadActive().TimeframeTemplates, x => Assert.True(x.Current.IsDeleted));
        }

        /// <summary>
        /// The date picker of a template week names the week from the picked day.
        /// </summary>
        [Fact]
        public void ThePickedDayNamesItsTemplateWeek()
        {
            new global::Melsalor.Dialogs.DatePickerDialog(phone.Device.TopActivity, null, null, 0).Show();
            phone.Run("type DialogInput 2024-04-03");

            Assert.Contains("\"Wochenvorlage vom 03.04.2024 - 09.04.2024\"", phone.Screen);
        }

        /// <summary>
        /// A day checked in the day selection stays checked when its row is built again.
        /// </summary>
        [Fact]
        public void ACheckedDayStaysCheckedWhenItsRowIsBuiltAgain()
        {
            var dialog = new DaySelectDialog(phone.Device.TopActivity, new DayOfWeek[0]);
            dialog.Show();
            phone.Run("check DaySelectionDialogListView 1 DaySelectionItemBox");
            dialog.GetDialogAdapter().NotifyDataSetChanged();

            Assert.Contains("DaySelectionItemBox CheckBox \"\" [x]", phone.Screen);
        }
    }
}
