/*
 * Holds the help text for each Guidance value and tracks which guidances the user has already
 * seen. The constructor fills a fixed Guidance-to-text table and copies the seen list passed in.
 * Callers then ask IsGuideAlreadyUsed, mark or unmark entries with the chainable AddGuidanceUsed
 * and ResetGuidance, and read the list back through GetUsedGuidances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Help
{
	public class GuidanceService
    {
        /// <summary>
        /// Seen guidances in insertion order; it is a List, so the same value can appear more than
        /// once.
        /// </summary>
        private readonly List<Guidance> _alreadyUsedGuidances;

        public GuidanceService(IEnumerable<Guidance> alreadyUsedGuidances)
        {
            // _texts is initialized at its declaration, which runs before this constructor body,
            // so these Add calls work although the field is declared at the end of the class.
            // Dictionary.Add throws on a repeated key, so each Guidance value may be registered
            // only once here.
            _texts.Add (Guidance.AppDescription, "DE-RENA hilft Ihnen, Ihre Vorsätze umzusetzen und in Balance zu bleiben.");
            _texts.Add (Guidance.LeadToSectionOverview, "Legen Sie zunächst Ihre Lebensbereiche fest. Klicken Sie hierzu im Menü auf Lebensbereiche.");
            _texts.Add (Guidance.ChangeSectionIntroduction, "Legen Sie zunächst die Lebensbereiche fest, die Sie im Alltag berücksichtigen wollen. Sie können Lebensbereiche ändern oder löschen. Klicken Sie hierzu auf den entsprechenden Lebensbereich. Durch Klicken auf „+“ können Sie neue Lebensbereiche anlegen.");
            _texts.Add (Guidance.AddSectionIntroduction, "Durch Klicken auf „+“ können Sie neue Lebensbereiche anlegen.");
            _texts.Add (Guidance.CreateSectionTasks, "Geben Sie Aktivitäten ein, die Sie in diesem Lebensbereich später einplanen wollen. Formulieren Sie Vorsätze für den Lebensbereich. Überlegen Sie, welche Stolpersteine bei der Umsetzung Ihrer Vorsätze auftreten können und mit welcher Strategie Sie diese überwinden können.");
            _texts.Add (Guidance.CreateTemplateWeekEntry, "Fahren Sie nun im Menü mit der Musterwoche fort.");
            _texts.Add (Guidance.CreateSectionBarrier, "Notieren Sie, auf welchen Stolperstein Sie bei der Umsetzung Ihrer Vorsätze in diesem Lebensbereich stoßen könnten. Tragen Sie eine Strategie ein, wie Sie diesen Stolperstein überwindenkönnen.");
            _texts.Add (Guidance.TemplateWeekIntroduction, "Bitte tragen Sie in den Plan ein, wie Sie Ihre Lebensbereiche auf die Wochentage verteilen möchten. Nutzen Sie diesen Zeitplan später als Vorlage bei der täglichen Planung des Alltags im Kalender oder die To-Do-Liste. Wie Sie die Mustertage in den Kalender oder die To-Do-Liste übernehmen, erfahren Sie dort.");
            _texts.Add (Guidance.TemplateWeekIntroduceStatistics, "Klicken Sie auf das Kontext-Menü und wählen \"Verteilung anzeigen\" zur Darstellung der angestrebten Verteilung der Lebensbereiche.");
            _texts.Add (Guidance.TemplateWeekIntroduceCalendar, "Zur konkreten Planung des kommenden Tages steht Ihnen der Kalender zur Verfügung.");
            _texts.Add (Guidance.CalendarIntroduction, "Hier können Sie die Planung für die kommenden Tage vornehmen. Sie können dazu Zeitfenster anlegen und bearbeiten. Achten Sie auf eine ausgewogene Tagesplanung.");
            _texts.Add (Guidance.CalendarIntroduceTemplateCopy, "Übernehmen Sie Zeitfenster aus der Musterwoche ganz einfach über das Kontext-Menü.");
            _texts.Add (Guidance.CalendarIntroduceTodo, "Über die Todo-Liste erhalten Sie eine schnelle Übersicht anstehender Aufgaben und Termine.");
            _texts.Add (Guidance.TimeframeIntroduction, "Ordnen Sie dem Zeitfenster einen Lebensbereich zu. Sie können außerdem einen Vorsatz, einen Stolperstein und Aktivitäten auswählen. Entfernen Sie das Häkchen bei „Bewerten“, wenn Sie am Ende des Zeitfensters keine Bewertung abgeben wollen. ");
            _texts.Add (Guidance.StatisticsWellbeing, "Hier sehen Sie den Wochenverlauf Ihres Befindens. Über den Button „Filter“ können Sie sich zusätzlich Ihr Befinden in einzelnen Lebensbereichen anzeigen lassen.");
            _texts.Add (Guidance.StatisticsDepression, "Dieses Diagramm stellt den Verlauf Ihrer depressiven Symptomatik anhand Ihrer Angaben in dem Depressionsfragebogen dar, den Sie alle 14 Tage bearbeiten. Je höher die Werte, desto stärker ist diedepressive Symptomatik ausgeprägt.");
            _texts.Add (Guidance.StatisticsBalance, "Die von Ihnen unter „Musterwoche“ angegebene Zeitverteilung wird mit der tatsächlichen Zeitverteilung in Ihrem Alltag abgeglichen");
            _texts.Add (Guidance.QuestionnaireIntroduction, "Alle 14 Tage fordert Sie die App dazu auf, den Depressionsfragebogen auszufüllen. Sie haben dafür 4 Tage Zeit. Außerhalb dieses Zeitfensters kann der Fragebogen nicht geöffnet werden.");
            _texts.Add (Guidance.TodoIntroduction, "Nutzen Sie die Todo-Liste, um einen schnellen Überblick über Ihre Aufgaben zu bekommen.");
            _texts.Add (Guidance.TodoIntroduceTimeframe, "Drücken Sie auf ein Zeitfenster, um dieses zu bearbeiten, abzuschließen oder zu bewerten.");
            _texts.Add (Guidance.TodoIntroduceTimeframeAdd, "Erstellen Sie über den grünen Button ganz einfach neue Zeitfenster.");
            _texts.Add (Guidance.MenuIntroduceSections, "Erstellen Sie über den grünen Button ganz einfach neue Zeitfenster.");
            _texts.Add (Guidance.MenuIntroduceCalendar, "Erstellen Sie über den grünen Button ganz einfach neue Zeitfenster.");
            _texts.Add (Guidance.MenuIntroduceTemplateWeek, "Erstellen Sie über den grünen Button ganz einfach neue Zeitfenster.");

            // A null list is rejected; an empty one is valid and means no guidance has been seen
            // yet.
            if (alreadyUsedGuidances == null)
            {
                throw new ArgumentNullException("alreadyUsedGuidances");
            }

            // ToList takes a copy, so later Add and Reset calls leave the caller's sequence
            // untouched, and a lazy query passed in is evaluated only once.
            _alreadyUsedGuidances = alreadyUsedGuidances.ToList();
        }

        /// <summary>
        /// Linear search over the seen list.
        /// </summary>
        public bool IsGuideAlreadyUsed (Guidance guidance)
        {
            return _alreadyUsedGuidances.Contains(guidance);
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so the result reflects later
        /// AddGuidanceUsed and ResetGuidance calls.
        /// </summary>
        public IEnumerable<Guidance> GetUsedGuidances()
        {
            return _alreadyUsedGuidances;
        }

		/// <summary>
		/// Adds without checking for an existing entry and returns this so calls can be chained,
		/// e.g. service.AddGuidanceUsed(a).AddGuidanceUsed(b).
		/// </summary>
		public GuidanceService AddGuidanceUsed (Guidance guidance)
		{
            _alreadyUsedGuidances.Add(guidance);
			return this;
		}

		/// <summary>
		/// List.Remove drops only the first occurrence and does nothing if the value is absent, so
		/// a guidance added twice stays marked as used after one reset.
		/// </summary>
		public GuidanceService ResetGuidance (Guidance guidance)
		{
			_alreadyUsedGuidances.Remove(guidance);
			return this;
		}

		/// <summary>
		/// Indexer lookup, so a Guidance value with no entry in the table throws
		/// KeyNotFoundException rather than returning null.
		/// </summary>
		public string GetText (Guidance guide)
		{
			return _texts [guide];
		}

		/// <summary>
		/// Lookup table filled once in the constructor and not changed afterwards.
		/// </summary>
		private Dictionary<Guidance, string> _texts = new Dictionary<Guidance, string>();
	}
}
