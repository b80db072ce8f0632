/*
 * Adds saving, creating, bulk deletion and backup insertion to barrier access; Load() is
 * redeclared with new, which hides the base one.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextBarrier : IBarrierProvider, IUserUpdater
	{
		new IEnumerable<Barrier> Load();

		Barrier Save(Barrier item);
		Barrier New();
		void DeleteAll();
		void InsertBackup(Barrier[] items);
	}
}
