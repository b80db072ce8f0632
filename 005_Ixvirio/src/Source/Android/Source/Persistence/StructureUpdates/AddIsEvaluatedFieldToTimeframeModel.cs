using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	/// <summary>
	/// Adds IsEvaluated to Timeframe. Rows made before this step hold NULL, which ContextTimeframe
	/// reads as not evaluated.
	/// </summary>
	public class AddIsEvaluatedFieldToTimeframeModel: BaseUpdate
	{
		public AddIsEvaluatedFieldToTimeframeModel ()
		{
			Updates.Add("ALTER TABLE Timeframe ADD COLUMN IsEvaluated BOOL");
		}
	}
}
