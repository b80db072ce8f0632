/*
 * Read-only duration bounds for tasks; the default is nullable, so it may be absent.
 */
namespace Ixvirio.Configuration
{
	public interface ITaskConfiguration
	{
		int MinDuration { get; }
		int MaxDuration { get; } 
		int? DefaultDuration { get; }
	}
}
