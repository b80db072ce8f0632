/*
 * Supplies instructions, structure strings for a given version, and named values for a version
 * built from the given parameters.
 */
using Ixvirio.Persistence.Sqlite;
using System.Collections.Generic;

namespace Ixvirio.DbWatcher
{
	public interface IDonator 
	{
		List<Instruction> GetInstructions();

		string[] GetStructure(int version);

		Dictionary<string, object> GetValues(int version, object[] parameters);

	}
}
