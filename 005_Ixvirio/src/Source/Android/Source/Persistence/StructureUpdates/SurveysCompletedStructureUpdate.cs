/*
 * Builds a step that creates the SurveysCompleted table only when it is absent, leaving any
 * existing table and its rows untouched.
 */
using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	public class SurveysCompletedStructureUpdate: BaseUpdate
	{
		public SurveysCompletedStructureUpdate ()
		{           
			Updates.Add("CREATE TABLE IF NOT EXISTS SurveysCompleted (SurveyDate DATETIME NOT NULL)");				
		}
	}
}
