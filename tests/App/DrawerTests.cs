/*
 * Opens each drawer entry from a signed-in app and checks the screen dump for the activity that
 * entry should show.
 */
using System;
using Xunit;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// A3: each of the drawer's 9 entries opens its screen.
    /// </summary>
    public class DrawerTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own device from AppProcess.SignedIn, so user 7 is already past the
        /// PIN and the questionnaire dialog; Dispose deletes its data folder.
        /// </summary>
        readonly AppDevice phone = AppProcess.SignedIn();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void EveryDrawerEntryOpensItsScreen()
        {
            string[,] entries =
            {
                { "NavViewItemCalendar", "CalendarActivity" }, { "NavViewItemTemplateWeek", "TemplateActivity" },
                { "NavViewItemSections", "Sections" }, { "NavViewItemEvaluationDaily", "DailyEvaluationNew" },
                { "NavViewItemEvaluationOverall", "EvaluationActivity" }, { "NavViewItemExercise", "ExercisePlayerActivity" },
                { "NavViewItemSamples", "FeedbackFormActivity" }, { "NavViewItemSettings", "SettingsActivity" },
                { "NavViewItemTodo", "Todo" },
            };
            // GetLength(0) counts the rows (9), not the cells (18).
            for (int i = 0; i < entries.GetLength(0); i++)
            {
                phone.Run("nav " + entries[i, 0]);
                // The entries run one after another on one device, so each nav command starts from
                // the screen the previous entry opened.
                Assert.Contains("(" + entries[i, 1] + ")", phone.Screen);
            }
        }
    }
}
