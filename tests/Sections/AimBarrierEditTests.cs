/*
 * Uses the signed-in KnownUser device, stores an area through the database, then adds entries from
 * its detail list and checks the stored Aim and Barrier rows and the screen's refusal message.
 */
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Sections
{
    /// <summary>
    /// B5: an aim and an obstacle with its solution added to an area; an obstacle without text is refused.
    /// </summary>
    public class AimBarrierEditTests : KnownUser
    {
        [Fact]
        public void AnAimAndAnObstacleWithItsSolutionAreSavedInTheArea()
        {
            NewSection("Garten", 9);
            phone.Run("nav NavViewItemSections", "item lstContent 1");

            // Row 3 of the area's detail adds an aim; the title goes into row 2 of the edit form.
            phone.Run("item listView_SectionDetail 3", "type lstContent 2 editText_input Jeden Tag draußen", "tap fab");
            // The obstacle row is 6 here but 5 in the refusal test below, since the aim just added
            // takes a row above it; text goes in row 2 and solution in row 3.
            phone.Run("item listView_SectionDetail 6",
                "type lstContent 2 editText_input Regen", "type lstContent 3 editText_input Schirm mitnehmen", "tap fab");

            // Single also checks that exactly one aim and one obstacle were stored.
            var aim = phone.Database.Aim.Load().Single();
            Assert.Equal("Jeden Tag draußen", aim.Title);
            Assert.Equal("Garten", aim.Section.Bezeichnung);
            var barrier = phone.Database.Barrier.Load().Single();
            Assert.Equal("Regen", barrier.Text);
            Assert.Equal("Schirm mitnehmen", barrier.Solution);
            Assert.Equal("Garten", barrier.Section.Bezeichnung);
        }

        [Fact]
        public void AnObstacleWithoutTextIsRefusedWithTheScreensMessage()
        {
            NewSection("Garten", 9);

            // Only the solution is filled in and the text is left empty before saving.
            phone.Run("nav NavViewItemSections", "item lstContent 1", "item listView_SectionDetail 5",
                "type lstContent 3 editText_input Schirm mitnehmen", "tap fab");

            string screen = phone.Screen;
            Assert.Contains("(BarrierEdit)", screen);
            Assert.Contains("toast \"Lebensbereichauswahl und Bezeichnung sind Pflichtfelder!\"", screen);
            // The refused obstacle is not stored, and the edit screen stays open.
            Assert.Empty(phone.Database.Barrier.Load());
        }
    }
}
