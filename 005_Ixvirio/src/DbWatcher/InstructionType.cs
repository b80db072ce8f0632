/*
 * Kinds of instruction; the explicit numbers fix each member's integer value.
 */
namespace Ixvirio.DbWatcher
{
	public enum InstructionType
	{
		Insert = 0,
		InsertUserId = 1,
		Remove = 2,
		SetAsSystemSection = 3
	}
}
