/*
 * Editable state of a timeframe or a timeframe template, built from either model and written back
 * with the matching Transfer. The task list is held in TextValues. Add, Remove and SwapTasks
 * replace it with a new sequence instead of changing it in place. RemovedTextValues collects the
 * tasks taken out since construction or since the last ClearTextValues, and Add takes a task out
 * of it again. The Timeframe Transfer loads section, aim and barrier through Core.Context by id,
 * while the template Transfer stores only the ids, using 0 for none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class TimeframeModel : IDuration, ITextValuesHolding
	{
		public IEnumerable<ITextValue> TextValues { get; private set; }

		public DateTime Start { get; set; }

		public DateTime End { get; set; }

		public List<ITextValue> RemovedTextValues { get; private set; }

		public int? Id { get; set; }

		public ITextValue Section { get; set; }

		public ITextValue Aim { get; set; }

		public IMultiLineTextValue BarrierWithSolution { get; set; }

		public ITextValue Barrier { get; set; }

		public ITextValue Recurrence { get; set; }

		public bool? Evaluate { get; set; }

		/// <summary>
		/// Default Config aus der gewählten Section
		/// </summary>
		public bool DefaultEvaluation { get; set; }

		public bool IsMaster { get; set; }
		
		public int ReminderDurationMinutes { get; set; }

		public Timeframe Instance { get; private set; }

		public TimeframeModel()
		{
			TextValues = new List<ITextValue>();
			RemovedTextValues = new List<ITextValue>();
		}

		public TimeframeModel(Timeframe item)
		{
			Id = item.Id;
			Section = new SectionClassAdapter(item.Section);
			Aim = item.Aim == null ? null : new AimClassAdapter(item.Aim);
			Barrier = item.PlannedBarrier == null ? null : new BarrierClassAdapter(item.PlannedBarrier);
			Start = item.Begin;
			End = item.End;
			Evaluate = item.Evaluate;
			// For example, IdRepetition 3 with no OriginTimeframeId gives true, while a repetition
			// of 0 or any origin id gives false.
			IsMaster = item.IdRepetition != 0 && !item.OriginTimeframeId.HasValue; 
			DefaultEvaluation = item.Section.DefaultEvaluate;
			// A repetition of 0 means none, so Recurrence stays null, and Transfer writes 0 back
			// in that case.
			Recurrence = item.IdRepetition == 0 ? null : RecurrenceClassAdapter.GetInterval(item.IdRepetition, item.IsDetached);
			TextValues = TaskClassAdapter.Convert(item.Tasks);
			RemovedTextValues = new List<ITextValue>();
			ReminderDurationMinutes = item.ReminderDurationMinutes;
			Instance = item;
		}

		/// <summary>
		/// Evaluate, Recurrence, IsMaster, ReminderDurationMinutes and Instance keep their default
		/// values here.
		/// </summary>
		public TimeframeModel(TimeframeTemplate item)
		{
			Id = item.Id;
			Section = new SectionClassAdapter(item.Section);
			Barrier = item.Barrier == null ? null : new BarrierClassAdapter(item.Barrier);
			Aim = item.Aim == null ? null : new AimClassAdapter(item.Aim);
			Start = item.Begin;
			End = item.End;
			DefaultEvaluation = item.Section.DefaultEvaluate;
			RemovedTextValues = new List<ITextValue>();
			TextValues = TaskClassAdapter.Convert(item.Tasks);
		}

		public Timeframe Transfer(Timeframe item)
		{
			// Section must be set; unlike Aim and Barrier, a null Section throws here.
			item.ChangeSection(Core.Context.Section.Load(Section.Id));
			item.Aim = Aim != null ? Core.Context.Aim.Load(Aim.Id) : null;
			item.PlannedBarrier = Barrier != null ? Core.Context.Barrier.Load(Barrier.Id) : null;
			item.Begin = Start;
			item.End = End;
			item.Evaluate = Evaluate;
			item.IdRepetition = Recurrence == null ? 0 : Recurrence.Id;
			item.ReminderDurationMinutes = ReminderDurationMinutes;
			return item;
		}

		public TimeframeTemplate Transfer(TimeframeTemplate item)
		{
			// A missing link is stored as id 0.
			item.SectionId = Section == null ? 0 : Section.Id;
			item.AimId = Aim == null ? 0 : Aim.Id;
			item.BarrierId = Barrier == null ? 0 : Barrier.Id;
			item.Begin = Start;
			item.End = End;
			item.ReminderDurationMinutes = this.ReminderDurationMinutes;
			return item;
		}

		/// <summary>
		/// Replacing a value by id keeps its position: with ids [4, 7, 9], adding a new value with
		/// id 7 puts it back at index 1.
		/// </summary>
		public void Add(ITextValue value)
		{
			var textValues = new List<ITextValue>(TextValues);

			if (textValues.Any(x => x.Id == value.Id) )
			{
				var index = textValues.FindIndex(x => x.Id == value.Id);
				textValues.RemoveAt(index);
				textValues.Insert(index, value);
			}
			else
			{
				textValues.Add(value);
			}

			TextValues = textValues;

			// A task that is added back is dropped from the removed list, so it is never both
			// present and removed.
			if (RemovedTextValues.Any(x => x.Id == value.Id))
			{
				RemovedTextValues.RemoveAt( RemovedTextValues.ToList().FindIndex(x => x.Id == value.Id) );
			}
		}

		public void Remove(ITextValue value)
		{
			var textValues = new List<ITextValue>(TextValues);
			// FindIndex returns -1 for an unknown id, and RemoveAt then throws
			// ArgumentOutOfRangeException, so value must already be in TextValues.
			textValues.RemoveAt( TextValues.ToList().FindIndex(x => x.Id == value.Id) );
			TextValues = textValues;
			RemovedTextValues.Add(value);
		}

		public void ClearTextValues()
		{
			TextValues = new List<ITextValue>();
			RemovedTextValues.Clear();
		}

		/// <summary>
		/// Ids arrive as text and are compared against Id.ToString(). Nothing happens when either
		/// id matches no item, or matches an item that is not a TaskClassAdapter. SingleOrDefault
		/// throws when an id matches more than one item.
		/// </summary>
		public void SwapTasks(string swapId, string withId)
		{
			var current = TextValues.SingleOrDefault(x => x.Id.ToString() == swapId) as TaskClassAdapter;
			var next = TextValues.SingleOrDefault(x => x.Id.ToString() == withId) as TaskClassAdapter;

			if (current != null && next != null)
			{
				// The two sort numbers are exchanged; for example, sorts 2 and 5 become 5 and 2.
				var temp = next.Value;
				next.ChangeValue(current.Value);
				current.ChangeValue(temp);
				// OrderBy is deferred, so TextValues becomes a query that parses each Value again
				// every time it is enumerated; every item's Value must therefore parse as an
				// integer.
				TextValues = TextValues.OrderBy(x => int.Parse(x.Value) );
			}
		}
	}
}
