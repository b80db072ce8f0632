/*
 * Resolves a Color from its integer colour id.
 */
using Ixvirio.Model;

namespace Ixvirio.Persistence
{
	public interface IColorProvider
	{
		Color GetColor(int colorId);
	}
}
