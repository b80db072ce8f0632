/*
 * Builds a one-statement step that adds a nullable LastChange DATETIME column to the existing
 * TimeframeTemplate table.
 */
using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	public class TimeframeTemplateAddLastChange: BaseUpdate
	{
		public TimeframeTemplateAddLastChange ()
		{           
			Updates.Add("ALTER TABLE TimeframeTemplate ADD COLUMN LastChange DATETIME");
		}
	} 
}
