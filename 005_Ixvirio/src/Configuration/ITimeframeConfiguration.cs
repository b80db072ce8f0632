/*
 * Same duration bounds as for tasks, kept separately for timeframes; the default may be null.
 */
namespace Ixvirio.Configuration
{
	public interface ITimeframeConfiguration
	{
		int MinDuration { get; }
		int MaxDuration { get; }
		int? DefaultDuration { get; }
	}
}
