using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvirio.Model
{
	/// <summary>
	/// A scheduled time block of a section, possibly repeated through the calendar. LastBegin and
	/// LastEnd keep the dates as loaded or last saved, so a move can be found in the calendar.
	/// </summary>
	public class Timeframe
	{
		DateTime _begin;
		DateTime _end;
		bool _beginSet;
		bool _endSet;

		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public Section Section { get; set; }

		/// <summary>
		/// The repetition mode; 0 means no repetition.
		/// </summary>
		public int IdRepetition { get; set; }

		/// <summary>
		/// The first value set becomes LastBegin until ResetLastDates is called.
		/// </summary>
		public DateTime Begin
		{
			get { return _begin; }
			set
			{
				_begin = value;
				if (!_beginSet)
				{
					LastBegin = value;
					_beginSet = true;
				}
			}
		}

		public DateTime End
		{
			get { return _end; }
			set
			{
				_end = value;
				if (!_endSet)
				{
					LastEnd = value;
					_endSet = true;
				}
			}
		}

		public DateTime LastBegin { get; private set; }

		public DateTime LastEnd { get; private set; }

		public string Title { get; set; }

		public virtual Aim Aim { get; set; }

		public virtual Barrier PlannedBarrier { get; set; }

		/// <summary>
		/// Id of the series' first timeframe; null for the series origin itself.
		/// </summary>
		public int? OriginTimeframeId { get; set; }

		public bool Master { get; set; }

		public bool? Evaluate { get; set; }

		public bool IsDetached { get; set; }

		public bool IsDeleted { get; set; }

		public int ReminderDurationMinutes { get; set; }

		public string NotRealizedReason { get; set; }

		public bool IsEvaluated { get; set; }

		public DateTime LastChanged { get; set; }

		public DateTime LastRelevantChange { get; set; }

		public virtual IEnumerable<AssignedTask> Tasks { get; set; }

		public bool Started
		{
			get { return Begin <= DateTime.Now; }
		}

		/// <summary>
		/// False once a reason for not realizing it was given, true once it was rated, otherwise
		/// null.
		/// </summary>
		public bool? IsRealized
		{
			get
			{
				if (!string.IsNullOrEmpty(NotRealizedReason))
				{
					return false;
				}
				if (IsEvaluated)
				{
					return true;
				}
				return null;
			}
		}

		public Timeframe()
		{
			Tasks = new List<AssignedTask>();
		}

		public Timeframe(Section section) : this()
		{
			Section = section;
		}

		public void ChangeSection(Section section)
		{
			Section = section;
		}

		/// <summary>
		/// Takes the current Begin and End as the last saved dates.
		/// </summary>
		public void ResetLastDates()
		{
			LastBegin = Begin;
			LastEnd = End;
		}

		/// <summary>
		/// Detaches the assigned task. Tasks is replaced, not changed, so a loop over it goes on.
		/// </summary>
		public void Remove(AssignedTask item)
		{
			Tasks = Tasks.Where(x => x != item).ToList();
		}

		internal void Add(AssignedTask item)
		{
			Tasks = Tasks.Concat(new[] { item }).ToList();
		}
	}
}
