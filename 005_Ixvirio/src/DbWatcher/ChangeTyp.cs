/*
 * Internal by default, this enum names two kinds of change: an addition or a removal.
 */
namespace Ixvirio.DbWatcher
{
	enum ChangeTyp
	{
		Add,
		Remove
	}
}
