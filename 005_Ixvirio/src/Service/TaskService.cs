using System;
using System.Collections.Generic;
using Ixvirio.Model;
using Ixvirio.Persistence;
using System.Linq;

namespace Ixvirio.Service
{
	/// <summary>
	/// Communication class between the UI and database concerning tasks.
	/// </summary>
	public class TaskService : ITaskService
	{
		//-------------------------------------------------------------------
		// Members, Constructors
		//-------------------------------------------------------------------

		#region Members

		/// <summary>
		/// The application database.
		/// </summary>
		private IContext Context;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskService"/> class.
		/// </summary>
		/// <param name="context">The application database.</param>
		public TaskService(IContext context)
		{
			Context = context;
		}

		#endregion Constructors

		//-------------------------------------------------------------------
		// Methods / Functions
		//-------------------------------------------------------------------

		#region ITaskService Member

		#region Public Methods

		/// <summary>
		/// Get all <see cref="Task"/>'s under the specified criterias.
		/// </summary>
		/// <param name="deleted">Specifies if deleted tasks should be fetched.</param>
		/// <param name="inUse">Specifies if unused tasks should be fetched.</param>
		/// <returns>Tasks under the specified criterias.</returns>
		public List<Task> GetItems(bool deleted, bool inUse)
		{
			// Loads every task into memory, then filters. Both flags must match exactly, so
			// (false, true) yields only undeleted tasks that are in use.
			return Context.Task.Load().ToList().FindAll(x => x.Deleted == deleted && x.IsInUse == inUse);
		}

		/// <summary>
		/// Get all <see cref="Task"/>'s under the specified criterias.
		/// </summary>
		/// <param name="deleted">Specifies if deleted tasks should be fetched.</param>
		/// <param name="inUse">Specifies if unused tasks should be fetched.</param>
		/// <param name="idSection">The id of the section to fetch the tasks for.</param>
		/// <returns>Tasks under the specified criterias.</returns>
		public List<Task> GetItems(bool deleted, bool inUse, int idSection)
		{
			// Section.Id is nullable, so a task whose section has no id never matches.
			return Context.Task.Load().ToList().FindAll(x => x.Deleted == deleted && x.IsInUse == inUse && x.Section.Id == idSection);
		}

		/// <summary>
		/// Selects all tasks that are already used in the specified timeframe.
		/// </summary>
		/// <param name="item">The timeframe to look for.</param>
		/// <returns>List of tasks that are used in the timeframe.</returns>
		public List<Task> SelectUsedItems(Timeframe item)
		{
			if (item == null)
				return new List<Task>();

			// Yields in-use tasks of the timeframe's section that are assigned to this timeframe.
			return RemoveSelectedItems(item, GetItems(false, true, item.Section.Id.Value), false);
		}

		/// <summary>
		/// Selects all tasks that can be used in the specified timeframe.
		/// </summary>
		/// <param name="item">The timeframe to look for.</param>
		/// <returns>List of tasks that can be used in the timeframe.</returns>
		public List<Task> SelectUnusedItems(Timeframe item)
		{
			if (item == null)
				return new List<Task>();

			// Yields unused tasks of the section that are not assigned to this timeframe.
			return RemoveSelectedItems(item, GetItems(false, false, item.Section.Id.Value), true);
		}

		/// <summary>
		/// Removes the selected items from the list.
		/// </summary>
		/// <param name="item">The timeframe to remove the selected items for.</param>
		/// <param name="tasks">The list to remove the tasks from.</param>
		/// <param name="selected">Specifies if selected items should be returned or not.</param>
		/// <returns>List of selected or not selected items.</returns>
		private List<Task> RemoveSelectedItems(Timeframe item, List<Task> tasks, bool selected)
		{
			List<Task> result = new List<Task>();

			foreach (var task in tasks)
			{
				bool isSelected = false;

				foreach (var used in item.Tasks)
				{
					if (used.Task.Id == task.Id)
						isSelected = true;
				}

				// With selected false the assigned tasks are kept, and with true the unassigned
				// ones are kept. Example: tasks 1, 2 and 3 with task 2 assigned; false gives [2]
				// and true gives [1, 3].
				if (isSelected == !selected)
					result.Add(task);
			}

			return result;
		}

		/// <summary>
		/// Selects the assignment of the specified id from all the assignments out of all timeframes.
		/// </summary>
		/// <param name="items">All assignments.</param>
		/// <param name="assignmentId">The id of the assigment to fetch.</param>
		/// <returns>The specified assignment or null.</returns>
		public AssignedTask SelectAssignment(List<Timeframe> items, int assignmentId)
		{
			// The scan does not stop early, so with duplicate ids the last match wins. Returns
			// null when there is none.
			AssignedTask result = null;

			foreach (var item in items)
				foreach (var assignment in item.Tasks)
				{
					if (assignment.Id == assignmentId)
						result = assignment;
				}

			return result;
		}

		/// <summary>
		/// Deletes an assignment from the timeframe by task id.
		/// Marks the task as not beeing used anymore.
		/// </summary>
		/// <param name="item">The timeframe.</param>
		/// <param name="taskId">The task id of the assignment.</param>
		public void DeleteAssignment(Timeframe item, int taskId)
		{
			// Only the first assignment with this task id is removed.
			AssignedTask task = item.Tasks.ToList().Find(x => x.Task.Id == taskId);

			if (task != null)
			{
				// The task is freed and detached first, then the task is saved, and only then is
				// the assignment row deleted.
				task.Task.IsInUse = false;
				task.RemoveSelf();

				Context.Task.Save(task.Task);
				Context.AssignedTask.Delete(task);
			}
		}

		/// <summary>
		/// Gets the delay for all the tasks within the specified list.
		/// </summary>
		/// <param name="tasks">The <see cref="AssignedTask"/> of a <see cref="Timeframe"/> to calculcate the <see cref="Timeframe.DelayPast"/>.</param>
		/// <returns>The delay of all tasks in minutes.</returns>
		public int GetAverageDelay(IEnumerable<AssignedTask> tasks)
		{
			// If the item has no tasks avoid a devide by zero error by returning 0.
			if (tasks.Count() == 0)
				return 0;

			// the calculated minutes so far
			int calculcatedMinutes = 0;
			// nummber of realsitc starts
			int count = 0;

			// Tasks without RealStart are skipped and do not count toward the divisor.
			foreach (var item in tasks)
			{
				// If the task has not been started jet ignore it.
				if (item.RealStart == null)
					continue;

				TimeSpan span;
				// switch the time span correct to avoid negative values.
				if (item.Begin > (DateTime)item.RealStart)
					span = new TimeSpan(item.Begin.Ticks - ((DateTime)item.RealStart).Ticks);
				else
					span = new TimeSpan(((DateTime)item.RealStart).Ticks - item.Begin.Ticks);

				// Convert.ToInt32 rounds the minutes to the nearest whole number, with ties going
				// to even.
				calculcatedMinutes = calculcatedMinutes + System.Convert.ToInt32(span.TotalMinutes);
				count++;
			}

			// If we have no tasks, avoid a devide by zero error.
			if (count == 0)
				return 0;

			// Integer division truncates. Example: 25 minutes over 2 tasks gives 12.
			return calculcatedMinutes/count;
		}

		/// <summary>
		/// Retrives the last sort value for a specified section.
		/// </summary>
		/// <param name="section">The section to get the last sort value from.</param>
		/// <returns>The last sort value.</returns>
		public int GetLastSortValue(Section section)
		{
			// Sorting ascending puts null Sort values first, so Last is the highest set value. An
			// empty section gives 0.
			var tasks = Context.Task.Load().ToList().FindAll(x => x.Section.Id == section.Id).OrderBy(x => x.Sort);

			if (tasks.Count() != 0)
				return tasks.Last().Sort ?? 0;

			return 0;
		}

		/// <summary>
		/// Sets the start date of a task.
		/// </summary>
		/// <param name="realStart">The start date to set.</param>
		/// <param name="assignmentId">The id of the assignment to set the start date for.</param>
		public void SetBegin(DateTime realStart, int assignmentId)
		{
			// No null check, so an unknown assignment id throws on the next line.
			AssignedTask item = Context.Timeframe.LoadAssignedTask(assignmentId);
			item.RealStart = realStart;

			// save the assigned task.
			Context.AssignedTask.Save(item);
		}

		/// <summary>
		/// Sets the end of a task.
		/// </summary>
		/// <param name="realEnd">The end date to set.</param>
		/// <param name="assignmentid">The id of the assignment to set the end date for.</param>
		public void SetEnd(DateTime realEnd, int assignmentid)
		{
			var item = Context.Timeframe.LoadAssignedTask(assignmentid);
			item.RealEnd = realEnd;

			// delete task if no recurring
			if (item.Task.Recurring == false)
				item.Task.Deleted = true;

			// save the task
			Context.Task.Save(item.Task);
			
			// save the assigned task.
			Context.AssignedTask.Save(item);
		}

		/// <summary>
		/// Gets the task ids of all assignments of a specified timeframe.
		/// </summary>
		/// <param name="item">The item to get the ids for.</param>
		/// <returns>List of ids.</returns>
		public List<int> GetAssignmentIds(Timeframe item)
		{
			List<int> result = new List<int>();

			if (item != null)
			{
				foreach(var task in item.Tasks)
				{
					// Throws if an assigned task has no id.
					result.Add(task.Task.Id.Value);
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the task ids of all assignments, ordered by the assignment sort value.
		/// </summary>
		/// <param name="item">The item to get the ids from.</param>
		/// <returns>Sorted ids.</returns>
		public List<int> GetSortOrder(Timeframe item)
		{
			List<int> result = new List<int>();

			if (item != null)
			{
				// Ordered by assignment Sort, so the result can differ from GetAssignmentIds
				// order.
				foreach (var task in item.Tasks.OrderBy(x => x.Sort).ToList())
				{
					result.Add(task.Task.Id.Value);
				}
			}

			return result;
		}

		/// <summary>
		/// Compares ids position by position, so the same assignments in another order count as
		/// different. ElementAt re-enumerates non-list sources on each step.
		/// </summary>
		public bool IsDifferent(IEnumerable<AssignedTask> items1, IEnumerable<AssignedTask> items2)
		{
			if (items1.Count() != items2.Count())
				return true;

			for (int index = 0; index < items1.Count(); index++)
			{
				if (items1.ElementAt(index).Id != items2.ElementAt(index).Id)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Save the specified task.
		/// </summary>
		/// <param name="item">The task to safe.</param>
		/// <returns>The saved task.</returns>
		public Task Save(Task item)
		{
			return Context.Task.Save(item);
		}

		#endregion Public Methods

		#region Private Methods

		private DateTime GetStartDate(AssignedTask task)
		{
			if (task.RealStart == null)
				return task.Begin;

			return (DateTime)task.RealStart;
		}

		#endregion Private Methods

		#endregion ITaskService Member
	}
}
