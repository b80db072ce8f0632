/*
 * Exposes a change context, sets up instruction and change contexts on a SQLite connection, and
 * creates, updates or sets structure from a context object.
 */
using Ixvirio.Persistence.Sqlite;

namespace Ixvirio.DbWatcher
{
	public interface IWatcher
	{
		ContextChange Context { get; }

		void InitInstructionContext(ISqliteConnection connection);
		void InitChangeContext(ISqliteConnection connection);

		void Dispose();
		void UpdateStructure(object contextClass);
		void CreateStructure(object contextClass);
		void SetStructure(object contextClass);
	}
}
