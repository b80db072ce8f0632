/*
 * Fills in the area form on the Sections screen through the KnownUser device and checks the stored
 * Section row, including after a restart, and the refusal of a form without a name.
 */
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Sections
{
    /// <summary>
    /// B3: a new life area with name, colour and reminders, kept over a restart; without a name the screen says so.
    /// </summary>
    public class SectionEditTests : KnownUser
    {
        [Fact]
        public void ANewAreaIsSavedWithItsColourAndReminders()
        {
            // Row 1 takes the name and row 2 the notes; row 3 opens the colour choice, row 9 picks
            // a colour, and the toggle in row 5 turns reminders on before saving.
            phone.Run("nav NavViewItemSections", "tap fab",
                "type lstContent 1 editText_input Garten", "type lstContent 2 editText_input Hinterm Haus",
                "item lstContent 3", "item lstContent 9",
                "check lstContent 5 toggle_setting", "tap fab");

            var garten = phone.Database.Section.Load().Single(x => x.Bezeichnung == "Garten");
            Assert.Equal("Hinterm Haus", garten.Notizen);
            // The colour picked in row 9 is stored as 81F781, compared without regard to case.
            Assert.Equal("81F781", garten.Color.RGBCode, ignoreCase: true);
            Assert.True(garten.Remind);
            // DefaultEvaluate ends up set although the script never toggles it.
            Assert.True(garten.DefaultEvaluate);

            // The area must still be listed after the app restarts on its data.
            Restart();
            phone.Run("nav NavViewItemSections");
            Assert.Contains("\"Garten\"", phone.Screen);
        }

        [Fact]
        public void AnAreaWithoutANameIsRefusedWithTheScreensMessage()
        {
            // A colour is picked but no name is typed.
            phone.Run("nav NavViewItemSections", "tap fab", "item lstContent 3", "item lstContent 9", "tap fab");

            string screen = phone.Screen;
            Assert.Contains("(SectionEdit)", screen);
            Assert.Contains("toast \"Bezeichnung und Farbe sind Pflichtfelder!\"", screen);
            // After the refusal only system areas remain in the database.
            Assert.DoesNotContain(phone.Database.Section.Load(), x => !x.IsSystemSection);
        }
    }
}
