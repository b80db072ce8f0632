/*
 * Read-only switches for whether rating is allowed and whether timeframes may overlap.
 */
namespace Ixvirio.Configuration
{
	public interface IGeneralConfiguration
	{
		bool AllowRating { get; }
		bool AllowOverlappingOfTimeframes { get; }
	}
}
