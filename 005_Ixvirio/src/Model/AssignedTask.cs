using System;
using System.Linq;

namespace Ixvirio.Model
{
	/// <summary>
	/// A task placed in a timeframe with its planned Begin, its real start and end, and its Sort
	/// within the timeframe.
	/// </summary>
	public class AssignedTask
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public int IdTimeframe { get; set; }

		public Timeframe Timeframe { get; set; }

		public Task Task { get; set; }

		public int Sort { get; set; }

		public DateTime Begin { get; set; }

		public DateTime? RealStart { get; set; }

		public DateTime? RealEnd { get; set; }

		public int? DonePercent { get; set; }

		public AssignedTask()
		{
		}

		/// <summary>
		/// Appends the task to the timeframe's tasks, planned at the timeframe's begin.
		/// </summary>
		public AssignedTask(Timeframe timeframe, Task task)
		{
			Timeframe = timeframe;
			IdTimeframe = timeframe.Id ?? 0;
			Task = task;
			Begin = timeframe.Begin;
			Sort = timeframe.Tasks.Count();
			timeframe.Add(this);
		}

		/// <summary>
		/// Detaches this task from its timeframe's tasks.
		/// </summary>
		public void RemoveSelf()
		{
			if (Timeframe != null)
			{
				Timeframe.Remove(this);
			}
		}
	}
}
