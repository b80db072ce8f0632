/*
 * Names two column roles, value and where, each with a fixed integer value.
 */
namespace Ixvirio.DbWatcher
{
	public enum Keywords
	{
		ValueColumn = 0,
		WhereColumn = 1
	}
}
