/*
 * Presents a Task as ITextValue whose Value is its sort number as text, with a missing sort
 * reading as "0". ChangeValue parses text back into Sort, which TimeframeModel.SwapTasks uses to
 * exchange positions. Both Convert overloads wrap tasks eagerly, and one of them unwraps
 * AssignedTask.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class TaskClassAdapter : ITextValue
	{
		private Task instance;

		public string ColorRGB { get { return string.Empty; } }

		public int Id { get { return instance.Id.Value; } }

		public string Text { get { return instance.Text; } }

		public string Value { get { return instance.Sort.GetValueOrDefault().ToString(); } }

		public TaskClassAdapter(Task item)
		{
			instance = item;
		}

		public void ChangeValue(string newValue)
		{
			// int.Parse throws FormatException on non-numeric text, so the argument should be a
			// string of the kind Value produces.
			instance.Sort = int.Parse(newValue);
		}

		public static IEnumerable<TaskClassAdapter> Convert(IEnumerable<AssignedTask> items)
		{
			var collection = new List<TaskClassAdapter>();

			foreach (var item in items)
			{
				collection.Add(new TaskClassAdapter(item.Task));
			}

			return collection;
		}

		public static IEnumerable<TaskClassAdapter> Convert(IEnumerable<Task> items)
		{
			var collection = new List<TaskClassAdapter>();

			foreach (var item in items)
			{
				collection.Add(new TaskClassAdapter(item));
			}

			return collection;
		}
	}
}
