/*
 * Builds the row lists for the timeframe editor and its pickers from values set through chainable
 * setters. Get assembles the main form under three headers. The selection methods build picker
 * lists, and the task, aim and barrier pickers end with a "Neu erstellen" row. Only the
 * single-value rows, TaskHolder and Duration are null-checked. The Tasks, Aims and Barriers lists
 * must therefore be set before their pickers are built.
 */
using System;
using System.Collections.Generic;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class Layout
	{
		/// <summary>
		/// Null means no value was chosen, and Get then shows the default from Settings instead.
		/// </summary>
		public int? ReminderDurationMinutes { get; set; }

		public IEnumerable<ITextValue> Tasks { get; set; }

		public IEnumerable<ITextValue> Aims { get; set; }

		public IEnumerable<IMultiLineTextValue> Barriers { get; set; }

		public ITextValue Barrier { get; set; }

		public ITextValue Section { get; set; }

		public ITextValue Aim { get; set; }

		public IMultiLineTextValue BarrierWithSolution { get; set; }

		public ITextValue Recurrence { get; set; }

		/// <summary>
		/// Feeds the sortable task rows in Get; it is separate from Tasks, which feeds
		/// GetTaskSelection.
		/// </summary>
		public ITextValuesHolding TaskHolder { get; set; }

		public IDuration Duration { get; set; }

		public bool Evaluate { get; set; }

		/// <summary>
		/// Builds the timeframe editor. Entry ids identify rows when they are clicked, so they must
		/// stay stable even where rows are hidden (Vorsatz and Stolperstein in simple mode).
		/// </summary>
		public IEnumerable<BaseEntry> Get(bool simpleMode, Settings settings)
		{
			var entries = new List<BaseEntry>();

			entries.Add(new HeaderEntry((int)EntryType.HeaderAllgemein, "Zeitfenster"));

			entries.Add(GetValuedTextEntry((int)EntryType.Lebensbereich, "Lebensbereich", Section));

			entries.Add(GetDurationEntry((int)EntryType.Uhrzeit, "Uhrzeit"));

			if (simpleMode == false)
			{
				entries.Add(GetValuedTextEntry((int)EntryType.Vorsatz, "Vorsatz", Aim));
				entries.Add(GetValuedTextEntry((int)EntryType.Stolperstein, "Stolperstein", Barrier));
			}

			entries.Add(new HeaderEntry((int)EntryType.HeaderInhalt, "Aktivitäten"));

			// Without a TaskHolder, no task rows appear, but the add row still follows.
			entries.AddRange(TaskHolder == null ? new List<Entry>() : GetSortableItems(EntryType.SortableTask, TaskHolder.TextValues));
			entries.Add(new Entry((int)EntryType.Hinzufügen, "Hinzufügen", ItemStyle.ArrowRight));

			entries.Add(new HeaderEntry((int)EntryType.HeaderSonstiges, "Sonstiges"));

			entries.Add(GetValuedTextEntry((int)EntryType.Wiederholung, "Wiederholung", Recurrence));

			// The toggle value is "True" when Evaluate is set and an empty string otherwise; it is
			// never "False".
			entries.Add(new Entry((int)EntryType.Bewerten, "Bewerten", Evaluate ? Evaluate.ToString() : string.Empty, ItemStyle.Toggle));

			// Shows the stored minutes or, when none are stored,
			// Settings.DefaultTimeframeReminder. For example, null minutes with a default of 15
			// shows "15". Settings is only read in that case.
			entries.Add(new Entry((int)EntryType.ReminderTimeframe, "Erinnerung an Zeitfenster", ReminderDurationMinutes.HasValue ? ReminderDurationMinutes.Value.ToString() : settings.DefaultTimeframeReminder.ToString(), ItemStyle.NumberInput));

			entries.Add(new Entry((int)EntryType.Delete, "Zeitfenster löschen", ItemStyle.KeyDeletable));

			return entries;
		}

		/// <summary>
		/// Requires SetTasks with a list; a null list throws. Items marks a picked item and
		/// Hinzufügen the create row.
		/// </summary>
		public IEnumerable<BaseEntry> GetTaskSelection()
		{
			var entries = new List<BaseEntry>();

			foreach (var item in Tasks)
			{
				// The item id is passed as both of the string arguments after the text.
				entries.Add(new Entry((int)EntryType.Items, item.Text, item.Id.ToString(), item.Id.ToString(), ItemStyle.KeyOnly));
			}

			entries.Add(new Entry((int)EntryType.Hinzufügen, "Neu erstellen", ItemStyle.ArrowRight));

			return entries;
		}

		public IEnumerable<BaseEntry> GetAimSelection()
		{
			var entries = new List<BaseEntry>();

			foreach (var item in Aims)
			{
				entries.Add(new Entry((int)EntryType.Items, item.Text, item.Id.ToString(), item.Id.ToString(), ItemStyle.KeyOnly));
			}

			entries.Add(new Entry((int)EntryType.Hinzufügen, "Neu erstellen", ItemStyle.ArrowRight));

			return entries;
		}

		public IEnumerable<BaseEntry> GetBarrierSelection()
		{
			var entries = new List<BaseEntry>();

			foreach (var item in Barriers)
			{
				// Unlike the other pickers, the row label is the barrier id, and the dictionary
				// from IMultiLineTextValue goes in as the row value.
				entries.Add(new Entry((int)EntryType.Items, item.Id.ToString(), item.Value, item.Id.ToString(), ItemStyle.MultiLineTextView));
			}

			entries.Add(new Entry((int)EntryType.Hinzufügen, "Neu erstellen", ItemStyle.ArrowRight));

			return entries;
		}

		/// <summary>
		/// A DateTime left at its default counts as unset, so its row gets an empty value and the
		/// arrow style. The Date row, fed by year, is left out entirely when dateSelectionEnabled
		/// is false.
		/// </summary>
		public IEnumerable<BaseEntry> GetTimeSelection(DateTime year, DateTime begin, DateTime end, bool dateSelectionEnabled = true)
		{
			var entries = new List<BaseEntry>();

			entries.Add(new HeaderEntry((int)EntryType.HeaderAllgemein, "Zeitangabe"));

			if (dateSelectionEnabled)
			{
				// Dates and times use the current culture's short formats.
				entries.Add(new Entry((int)EntryType.Date, "Datum", year != default(DateTime) ? year.ToShortDateString() : string.Empty,
					year != default(DateTime) ? ItemStyle.Value : ItemStyle.ArrowRight) );
			}

			entries.Add(new Entry((int)EntryType.Start, "Start", begin != default(DateTime) ? begin.ToShortTimeString() : string.Empty,
				begin != default(DateTime) ? ItemStyle.Value : ItemStyle.ArrowRight) );

			entries.Add(new Entry((int)EntryType.End, "Ende", end != default(DateTime) ? end.ToShortTimeString() : string.Empty,
				end != default(DateTime) ? ItemStyle.Value : ItemStyle.ArrowRight) );

			return entries;
		}

		/// <summary>
		/// This list has no "Neu erstellen" row; it holds just the header and the given kinds, with
		/// each id as value and key.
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

		public Layout SetReminderDuration(int minutes)
		{
			ReminderDurationMinutes = minutes;
			return this;
		}

		public Layout SetSection(ITextValue value)
		{
			Section = value;
			return this;
		}

		public Layout SetAim(ITextValue value)
		{
			Aim = value;
			return this;
		}

		public Layout SetBarrier(ITextValue value)
		{
			Barrier = value;
			return this;
		}

		public Layout SetBarrierWithSolution(IMultiLineTextValue value)
		{
			BarrierWithSolution = value;
			return this;
		}

		public Layout SetRecurrence(ITextValue value)
		{
			Recurrence = value;
			return this;
		}

		public Layout SetDuration(IDuration value)
		{
			Duration = value;
			return this;
		}

		public Layout SetEvaluation(bool value)
		{
			Evaluate = value;
			return this;
		}

		/// <summary>
		/// Sets the holder whose tasks Get shows as sortable rows; the other overload sets the list
		/// for the task picker.
		/// </summary>
		public Layout SetTasks(ITextValuesHolding holder)
		{
			TaskHolder = holder;
			return this;
		}

		public Layout SetTasks(IEnumerable<ITextValue> values)
		{
			Tasks = values;
			return this;
		}

		public Layout SetAims(IEnumerable<ITextValue> values)
		{
			Aims = values;
			return this;
		}

		public Layout SetBarriers(IEnumerable<IMultiLineTextValue> values)
		{
			Barriers = values;
			return this;
		}

		private IEnumerable<Entry> GetSortableItems(EntryType id, IEnumerable<ITextValue> values)
		{
			var entries = new List<Entry>();

			foreach (var item in values)
			{
				// item.Value carries the sort position; TaskClassAdapter, for example, gives its
				// Sort number as text. Rows keep the order of the holder's sequence.
				entries.Add(new Entry( (int)id, item.Text, item.Value.ToString(), item.Id.ToString(), ItemStyle.SortableClickable) );
			}

			return entries;
		}

		/// <summary>
		/// A null value gives a bare arrow row that prompts for a choice; otherwise the row shows
		/// the chosen text with its id.
		/// </summary>
		private Entry GetValuedTextEntry(int id, string label, ITextValue valuedText)
		{
			if (valuedText == null)
			{
				return new Entry(id, label, ItemStyle.ArrowRight);
			}
			else
			{
				return new Entry(id, label, valuedText.Text, valuedText.Id.ToString(), ItemStyle.Value);
			}
		}

		private Entry GetMultiLineTextEntry(int id, string label, IMultiLineTextValue text)
		{
			if (text == null)
			{
				return new Entry(id, label, ItemStyle.ArrowRight);
			}
			else
			{
				return new Entry(id, label, text.Value, text.Id.ToString(), ItemStyle.MultiLineTextView);
			}
		}

		private Entry GetDurationEntry(int id, string label)
		{
			// A range is shown only when both ends are set. For example, a start of 08:00 and an
			// end of 09:30 gives "08:00 - 09:30" in the culture's short time format, while an
			// unset end leaves only the arrow.
			if (Duration == null || Duration.Start == default(DateTime) || Duration.End == default(DateTime))
			{
				return new Entry(id, label, ItemStyle.ArrowRight);
			}
			else
			{
				return new Entry(id, label, string.Format("{0} - {1}", Duration.Start.ToShortTimeString(), Duration.End.ToShortTimeString()), ItemStyle.Value);
			}
		}
	}
}
