/*
 * Loads a single Barrier by its Id, or a sequence of barriers.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio
{
	public interface IBarrierProvider 
	{
		Barrier Load(int Id);
		IEnumerable<Barrier> Load();
	}
}
