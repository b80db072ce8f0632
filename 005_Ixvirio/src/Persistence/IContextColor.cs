/*
 * Adds listing, lookup by Id and reloading to colour resolution.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextColor : IColorProvider
	{
		IEnumerable<Color> Load();
		Color Load(int Id);
		void ReloadColors();
	}
}
