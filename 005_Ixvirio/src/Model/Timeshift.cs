namespace Ixvirio.Model
{
	/// <summary>
	/// A shift of a timeframe.
	/// </summary>
	public class Timeshift
	{
		public int? Id { get; set; }

		public Timeframe Timeframe { get; set; }
	}
}
