/*
 * Builds areas and tasks through the KnownUser database helpers, then adds or edits tasks from an
 * area's detail list and checks the stored Task rows. Row 1 of the detail adds a task when the
 * area has none; with one task listed, row 1 opens that task and row 2 adds a new one.
 */
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Sections
{
    /// <summary>
    /// B4: a task with text, notice and recurring in its area; edited, it keeps its row and may change area.
    /// </summary>
    public class TaskEditTests : KnownUser
    {
        [Fact]
        public void ANewTaskIsSavedRecurringWithItsNoticeInTheArea()
        {
            NewSection("Garten", 9);

            // Row 2 takes the text, row 3 the notice, and the toggle in row 4 sets Recurring.
            phone.Run("nav NavViewItemSections", "item lstContent 1", "item listView_SectionDetail 1",
                "type lstContent 2 editText_input Beete gießen", "type lstContent 3 editText_input Vor 9 Uhr",
                "check lstContent 4 toggle_setting", "tap fab");

            var task = phone.Database.Task.Load().Single();
            Assert.Equal("Beete gießen", task.Text);
            Assert.Equal("Vor 9 Uhr", task.Notice);
            Assert.True(task.Recurring);
            Assert.Equal("Garten", task.Section.Bezeichnung);
            // Saving returns to the area's detail.
            Assert.Contains("(SectionDetail)", phone.Screen);
        }

        [Fact]
        public void AnEditedTaskGetsItsNewTextAndTheAreaPickedInTheSelection()
        {
            // With Arbeit and Garten both stored, Garten is entry 2 on the Sections list.
            NewSection("Arbeit", 1);
            var garten = NewSection("Garten", 9);
            var task = NewTask(garten, "Beete gießen");
            task.Recurring = true;
            phone.Database.Task.Save(task);

            // The two "item lstContent 1" steps open the area selection and pick Arbeit in it,
            // moving the task to another area.
            phone.Run("nav NavViewItemSections", "item lstContent 2", "item listView_SectionDetail 1",
                "type lstContent 2 editText_input Beete abends gießen",
                "item lstContent 1", "item lstContent 1", "tap fab");

            // Single shows the edit kept the one row instead of adding a second.
            var saved = phone.Database.Task.Load().Single();
            Assert.Equal("Beete abends gießen", saved.Text);
            Assert.Equal("Arbeit", saved.Section.Bezeichnung);
            Assert.True(saved.Recurring);
        }

        [Fact]
        public void ATaskLeftThroughTheDrawerIsNotTheOneAddedNext()
        {
            NewTask(NewSection("Garten", 9), "Beete gießen");

            // The existing task is opened, left through the drawer without saving, and then the
            // add row of the same area is chosen.
            phone.Run("nav NavViewItemSections", "item lstContent 1", "item listView_SectionDetail 1",
                "nav NavViewItemSections", "item lstContent 1", "item listView_SectionDetail 2");
            phone.Run("type lstContent 2 editText_input Rasen mähen", "tap fab");

            // The old task stays unchanged and the new text is stored as a second task, so the
            // task left open through the drawer is not overwritten.
            Assert.Equal(new[] { "Beete gießen", "Rasen mähen" }, phone.Database.Task.Load().Select(x => x.Text).OrderBy(x => x));
        }
    }
}
