/*
 * Loads assigned tasks unfiltered, per Timeframe or by id; saves one, deletes those of a
 * timeframe, and creates one linking a timeframe to a task.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IAssignedTaskProvider
	{
		IEnumerable<AssignedTask> Load();
		IEnumerable<AssignedTask> Load(Timeframe timeframe);
		AssignedTask Load(int id);
		AssignedTask Save(AssignedTask item);
		void Delete(Timeframe timeframe);
		AssignedTask New(Timeframe timeframe, Task task);
		
	}
}
