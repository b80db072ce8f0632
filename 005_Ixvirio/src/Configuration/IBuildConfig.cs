/*
 * Groups the general, task and timeframe settings behind one read-only entry point.
 */
namespace Ixvirio.Configuration
{
	public interface IBuildConfig
	{
		IGeneralConfiguration GeneralConfig { get; }
		ITaskConfiguration TaskConfig { get; }
		ITimeframeConfiguration TimeframeConfig { get; }
	}
}
