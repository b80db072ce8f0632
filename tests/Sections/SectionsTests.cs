/*
 * Logs in through the screen with code 7 on a device that holds back the questionnaire offer, then
 * checks which areas the Sections screen lists and in what order.
 */
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Sections
{
    /// <summary>
    /// B1: the life areas from the drawer, by name, without system and deleted ones; a tap opens the area.
    /// </summary>
    public class SectionsTests : System.IDisposable
    {
        readonly AppDevice phone = new AppDevice(KnownUser.NoSurveyOffer);

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void ANewUserSeesTheFourDefaultAreasAndATapOpensOne()
        {
            phone.Run("type txtLoginCode 7", "tap btnLogin", "nav NavViewItemSections");

            string screen = phone.Screen;
            Assert.Contains("(Sections)", screen);
            string[] shown = { "\"Arbeit\"", "\"Familie\"", "\"Partnerschaft\"", "\"Sport & Entspannung\"" };
            // Sorting the expected names by their position on screen and comparing with the given
            // order checks that the screen lists them in this order.
            Assert.Equal(shown.OrderBy(x => screen.IndexOf(x)), shown);
            // The system area and the external calendar are left out of the list.
            Assert.DoesNotContain("\"Melsalor\"", screen);
            Assert.DoesNotContain("Externer Kalender", screen);

            // Item 1 is the first area listed, Arbeit, and opens its detail.
            phone.Run("item lstContent 1");
            Assert.Contains("== Arbeit (SectionDetail)", phone.Screen);
        }

        [Fact]
        public void ADeletedAreaIsLeftOut()
        {
            phone.Run("type txtLoginCode 7", "tap btnLogin");
            var database = phone.Database;
            // Familie is marked deleted in the database after login, before the Sections screen is
            // opened.
            var familie = database.Section.Load().Single(x => x.Bezeichnung == "Familie");
            familie.Deleted = true;
            database.Section.Save(familie);

            phone.Run("nav NavViewItemSections");

            string screen = phone.Screen;
            Assert.Contains("\"Arbeit\"", screen);
            Assert.DoesNotContain("\"Familie\"", screen);
        }
    }
}
