/*
 * Builds the BaseEntry rows for the time-window template forms: the main template form, plus
 * selection lists for tasks, aims, barriers, times and recurrence types. State is filled through
 * chained Set methods, and the Get methods turn it into rows. Each row carries an EntryType id
 * cast to int and an ItemStyle. A set value shows as a Value-style row, while an unset one becomes
 * an arrow row.
 */
using Melsalor.Statistics;
using System;
using System.Collections.Generic;
using Melsalor.Adapters.FormularBuilder.TimeframeUI;

namespace Melsalor.Adapters.FormularBuilder.TemplateUI
{
    public class Layout
    {
        #region properties

        public int? ReminderDurationMinutes { get; set; }
        public IEnumerable<ITextValue> Tasks { get; set; }
        public IEnumerable<ITextValue> Aims { get; set; }
        public IEnumerable<IMultiLineTextValue> Barriers { get; set; }
        public ITextValue Barrier { get; set; }
        public ITextValue Section { get; set; }
        public ITextValue Aim { get; set; }
        public IMultiLineTextValue BarrierWithSolution { get; set; }
        public ITextValue Recurrence { get; set; }
        public ITextValuesHolding TaskHolder { get; set; }
        public IDuration Duration { get; set; }
        public bool Evaluate { get; set; }

        #endregion properties

        #region public methods

        /// <summary>
        /// Rows come in a fixed order: the general header, Lebensbereich and Uhrzeit, then Vorsatz
        /// and Stolperstein unless simpleMode is true. After that come the Aktivitäten header, one
        /// sortable row per task, the add row, the Sonstiges header and the delete row. With
        /// simpleMode and no TaskHolder this gives seven rows.
        /// </summary>
        public IEnumerable<BaseEntry> Get(bool simpleMode, Settings settings)
        {
            var entries = new List<BaseEntry>
            {
                new HeaderEntry((int)EntryType.HeaderAllgemein, "Zeitfenster Vorlage"),

                GetValuedTextEntry((int)EntryType.Lebensbereich, "Lebensbereich", Section),
                GetDurationEntry((int)EntryType.Uhrzeit, "Uhrzeit"),
            };
            if (!simpleMode)
            {
                entries.Add(GetValuedTextEntry((int)EntryType.Vorsatz, "Vorsatz", Aim));
                entries.Add(GetValuedTextEntry((int)EntryType.Stolperstein, "Stolperstein", Barrier));
            }
            // A null TaskHolder yields no task rows, so the add row follows the Aktivitäten header
            // directly. Otherwise tasks appear in TaskHolder.TextValues order.
            entries.Add(new HeaderEntry((int)EntryType.HeaderInhalt, "Aktivitäten")); entries.AddRange(TaskHolder == null ? new List<Entry>() : GetSortableItems(EntryType.SortableTask, TaskHolder.TextValues));
            entries.Add(new Entry((int)EntryType.Hinzufügen, "Hinzufügen", ItemStyle.ArrowRight));
            entries.Add(new HeaderEntry((int)EntryType.HeaderSonstiges, "Sonstiges"));
            entries.Add(new Entry((int)EntryType.Delete, "Zeitfenster löschen", ItemStyle.KeyDeletable));

            return entries;
        }

        public IEnumerable<BaseEntry> GetTaskSelection()
        {
            var entries = new List<BaseEntry>();
            // Tasks must have been set through SetTasks(IEnumerable) first, since a null Tasks
            // throws here. Each task becomes a key-only row with its id as both value and key, and
            // an add row ends the list.
            foreach (var task in Tasks)
            {
                entries.Add(new Entry((int)EntryType.Items, task.Text, task.Id.ToString(), task.Id.ToString(), ItemStyle.KeyOnly));
            }
            entries.Add(new Entry((int)EntryType.Hinzufügen, "Neu erstellen", ItemStyle.ArrowRight));

            return entries;
        }

        public IEnumerable<BaseEntry> GetAimSelection()
        {
            var entries = new List<BaseEntry>();
            foreach (var aim in Aims)
            {
                entries.Add(new Entry((int)EntryType.Items, aim.Text, aim.Id.ToString(), aim.Id.ToString(), ItemStyle.KeyOnly));
            }
            entries.Add(new Entry((int)EntryType.Hinzufügen, "Neu erstellen", ItemStyle.ArrowRight));

            return entries;
        }

        public IEnumerable<BaseEntry> GetBarrierSelection()
        {
            var entries = new List<BaseEntry>();
            foreach (var barrier in Barriers)
            {
                // Unlike tasks and aims, the barrier row uses the id as its label and the
                // multi-line Value as its shown value.
                entries.Add(new Entry((int)EntryType.Items, barrier.Id.ToString(), barrier.Value, barrier.Id.ToString(), ItemStyle.MultiLineTextView));
            }
            entries.Add(new Entry((int)EntryType.Hinzufügen, "Neu erstellen", ItemStyle.ArrowRight));

            return entries;
        }

        /// <summary>
        /// DateTime.MinValue marks an unset time, which gives an empty value and an arrow row. A
        /// set begin of 8:30 instead shows its culture's short time string, such as "08:30", in
        /// Value style.
        /// </summary>
        public IEnumerable<BaseEntry> GetTimeSelection(DateTime year, DateTime begin, DateTime end)
        {
            var entries = new List<BaseEntry>
            {
                new HeaderEntry((int)EntryType.HeaderAllgemein, "Zeitangabe"),

                new Entry((int)EntryType.Start, "Start", begin != DateTime.MinValue ? begin.ToShortTimeString() : string.Empty, begin != DateTime.MinValue ? ItemStyle.Value : ItemStyle.ArrowRight),
                new Entry((int)EntryType.End, "Ende", end != DateTime.MinValue ? end.ToShortTimeString() : string.Empty, end != DateTime.MinValue ? ItemStyle.Value : ItemStyle.ArrowRight),
            };

            return entries;
        }

        /// <summary>
        /// Starts with an "Arten" header, then one key-only row per item, and no add row is
        /// appended.
        /// </summary>
        public IEnumerable<BaseEntry> GetRecurrenceSelection(IEnumerable<ITextValue> items)
        {
            var entries = new List<BaseEntry>();
            entries.Add(new HeaderEntry((int)EntryType.HeaderAllgemein, "Arten"));

            foreach (var item in items)
            {
                entries.Add(new Entry((int)EntryType.Items, item.Text, item.Id.ToString(), item.Id.ToString(), ItemStyle.KeyOnly));
            }

            return entries;
        }

        #endregion public methods

        #region set methods

        /// <summary>
        /// Each Set method only stores its argument and returns this, so calls chain, e.g. new
        /// Layout().SetSection(s).SetDuration(d). A later call for the same property replaces the
        /// earlier value.
        /// </summary>
        public Layout SetReminderDuration(int minutes)
        {
            this.ReminderDurationMinutes = minutes;

            return this;
        }

        public Layout SetSection(ITextValue value)
        {
            this.Section = value;

            return this;
        }

        public Layout SetAim(ITextValue value)
        {
            this.Aim = value;

            return this;
        }

        public Layout SetBarrier(ITextValue value)
        {
            this.Barrier = value;

            return this;
        }

        public Layout SetBarrierWithSolution(IMultiLineTextValue value)
        {
            this.BarrierWithSolution = value;

            return this;
        }

        public Layout SetRecurrence(ITextValue value)
        {
            this.Recurrence = value;

            return this;
        }

        public Layout SetDuration(IDuration value)
        {
            this.Duration = value;

            return this;
        }

        public Layout SetEvaluation(bool value)
        {
            this.Evaluate = value;

            return this;
        }

        /// <summary>
        /// The two SetTasks overloads fill different properties. This one feeds the sortable rows
        /// in Get, while the other feeds GetTaskSelection.
        /// </summary>
        public Layout SetTasks(ITextValuesHolding holder)
        {
            this.TaskHolder = holder;

            return this;
        }

        public Layout SetTasks(IEnumerable<ITextValue> values)
        {
            this.Tasks = values;

            return this;
        }

        public Layout SetAims(IEnumerable<ITextValue> values)
        {
            this.Aims = values;

            return this;
        }

        public Layout SetBarriers(IEnumerable<IMultiLineTextValue> values)
        {
            this.Barriers = values;

            return this;
        }

        #endregion set methods

        #region private methods

        private IEnumerable<Entry> GetSortableItems(EntryType id, IEnumerable<ITextValue> values)
        {
            var entries = new List<Entry>();
            foreach (var value in values)
            {
                entries.Add(new Entry((int)id, value.Text, value.Value.ToString(), value.Id.ToString(), ItemStyle.SortableClickable));
            }
            return entries;
        }

        private Entry GetValuedTextEntry(int id, string label, ITextValue valuedText)
        {
            // A set value shows its text with its id as key. Null gives an arrow row with no
            // value.
            return valuedText != null ? new Entry(id, label, valuedText.Text, valuedText.Id.ToString(), ItemStyle.Value) : new Entry(id, label, ItemStyle.ArrowRight);
        }

        private Entry GetMultiLineTextEntry(int id, string label, IMultiLineTextValue text)
        {
            return text != null ? new Entry(id, label, text.Value, text.Id.ToString(), ItemStyle.MultiLineTextView) : new Entry(id, label, ItemStyle.ArrowRight);
        }

        private Entry GetDurationEntry(int id, string label)
        {
            // The range is shown only when Duration exists and both ends differ from
            // DateTime.MinValue, formatted like "08:00 - 09:30". If only one end is set, the row
            // stays an arrow row.
            return Duration != null && Duration.Start != DateTime.MinValue && Duration.End != DateTime.MinValue ?
                new Entry(id, label, string.Format("{0} - {1}", Duration.Start.ToShortTimeString(), Duration.End.ToShortTimeString()), ItemStyle.Value) :
                new Entry(id, label, ItemStyle.ArrowRight);
        }

        #endregion private methods
    }
}
