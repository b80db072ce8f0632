using System.Linq;
using Xunit;

namespace Melsalor.Tests.Sections
{
    /// <summary>
    /// B2: an area's tasks, aims and obstacles; a delete hides the entry and keeps it, marked deleted.
    /// </summary>
    public class SectionDetailTests : KnownUser
    {
        [Fact]
        public void TheDetailListsTheAreasEntriesAndADeletedAimIsGoneButKept()
        {
            var database = phone.Database;
            var garten = NewSection("Garten", 9);
            NewTask(garten, "Beete gießen");
            var aim = database.Aim.New(garten);
            aim.Title = "Jeden Tag draußen";
            database.Aim.Save(aim);
            var barrier = database.Barrier.New();
            barrier.Section = garten;
            barrier.Text = "Regen";
            database.Barrier.Save(barrier);

            phone.Run("nav NavViewItemSections", "item lstContent 1");

            string screen = phone.Screen;
            Assert.Contains("== Garten (SectionDetail)", screen);
            // Each entry under its own heading, in the order of the list.
            string[] order = { "Aktivitäten", "Beete gießen", "Vorsätze", "Jeden Tag draußen", "Stolpersteine", "Regen" };
            Assert.Equal(order, order.OrderBy(x => screen.IndexOf("\"" + x + "\"")));
            Assert.DoesNotContain(order, x => screen.IndexOf("\"" + x + "\"") < 0);

            phone.Run("tap listView_SectionDetail 4 imageView_delete");

            Assert.DoesNotContain("Jeden Tag draußen", phone.Screen);
            Assert.Contains("Beete gießen", phone.Screen);
            Assert.True(phone.Database.Aim.Load().Single(x => x.Title == "Jeden Tag draußen").Deleted);
        }
    }
}
