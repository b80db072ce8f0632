/*
 * Carries out a single Instruction; how it runs is left to the implementer.
 */
using Ixvirio.Persistence.Sqlite;

namespace Ixvirio.DbWatcher
{
	public interface IScript
	{
		void Execute(Instruction item);
	}
}
