/*
 * Lists, creates, saves, bulk-deletes and backup-inserts ChangeRecord items; it does not extend
 * IUserUpdater.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextChangeRecord 
	{
		IEnumerable<ChangeRecord> Load();

		ChangeRecord New();
		ChangeRecord Save(ChangeRecord item);
		void DeleteAll();
		void InsertBackup(ChangeRecord[] items);
	}
}
