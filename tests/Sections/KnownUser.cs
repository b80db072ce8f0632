using System;
using Ixvirio.Model;
using Task = Ixvirio.Model.Task;

namespace Melsalor.Tests.Sections
{
    /// <summary>
    /// The app of a user who has logged in before (UserId=7), unlocked and on today's to-do list.
    /// </summary>
    public abstract class KnownUser : IDisposable
    {
        /// <summary>
        /// The questionnaire is next offered in a year, so that its dialog does not stand before the screens.
        /// </summary>
        public static readonly string NoSurveyOffer = "LastSurveyDialogDateTime=" + DateTime.Now.AddYears(1).Ticks;

        protected readonly AppDevice phone = App.AppProcess.SignedIn(NoSurveyOffer);

        public void Dispose() { phone.Dispose(); }

        /// <summary>
        /// The app started anew on its data, as after the phone was switched off.
        /// </summary>
        protected void Restart()
        {
            App.AppProcess.Restart(phone);
        }

        /// <summary>
        /// A life area stored through the core library, before the screens read it.
        /// </summary>
        protected Section NewSection(string name, int color)
        {
            var database = phone.Database;
            var section = database.Section.New();
            section.Bezeichnung = name;
            section.Color = database.Color.Load(color);
            return database.Section.Save(section);
        }

        protected Task NewTask(Section section, string text)
        {
            var database = phone.Database;
            var task = database.Task.New();
            task.Section = section;
            task.Text = text;
            return database.Task.Save(task);
        }
    }
}
