/*
 * Read access to Aims: a sequence of them, or a single one by Id.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IAimProvider
	{
		IEnumerable<Aim> Load();

		Aim Load(int Id);
	}        
}
