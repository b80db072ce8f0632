/*
 * Adds single and bulk deletion and backup insertion to assigned-task access; it redeclares New
 * with the base interface's signature.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;

namespace Ixvirio.Persistence
{
	public interface IContextAssignedTask : IAssignedTaskProvider, IUserUpdater 
	{
		void Delete(AssignedTask item);
		void DeleteAll();
		void InsertBackup(AssignedTask[] item);
		AssignedTask New(Timeframe timeframe, Task task);
	}
}
