/*
 * Extends aim reading with creating an Aim for a Section, saving, rollback, bulk deletion and
 * backup insertion.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;

namespace Ixvirio.Persistence
{
	public interface IContextAim : IAimProvider, IUserUpdater
	{
		Aim New(Section section);
		Aim Save(Aim item);
		void Rollback();
		void DeleteAll();
		void InsertBackup(Aim[] items);
	}
}
