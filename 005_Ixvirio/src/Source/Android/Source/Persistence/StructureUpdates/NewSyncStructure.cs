/*
 * Builds a step that recreates the SyncInformation table and adds a nullable LastRelevantChange
 * DATETIME column to seventeen existing tables. SQLite rejects an ADD COLUMN when the table is
 * missing or already has that column. The tables must therefore exist beforehand, and the step
 * cannot be replayed over its own result.
 */
using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	public class NewSyncStructure: BaseUpdate
	{
		public NewSyncStructure ()
		{           
			// Dropping first lets the following CREATE, which has no IF NOT EXISTS, succeed on any
			// database; any rows already in SyncInformation are lost.
			Updates.Add("DROP TABLE IF EXISTS SyncInformation");	   
			Updates.Add("CREATE TABLE SyncInformation (Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
			            "EntityType int(10) not null," +
			            "EntityId int(10) not null," +
			            "SyncDate datetime not null);");
			
			// Existing rows get NULL in the new column until the default-value steps fill it.
			Updates.Add("ALTER TABLE Timeframe ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE Section ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE TimeframeTemplate ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE TimeframeTemplateTasks ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE WeekTemplate ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE Aim ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE Barrier ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE Answer ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE AnswerRangeType ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE AnswerRangeTypeDescription ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE AnswerType ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE AssignedTask ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE DailyEvaluation ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE Evaluation ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE Survey ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE SurveysCompleted ADD COLUMN LastRelevantChange DATETIME");
			Updates.Add("ALTER TABLE Task ADD COLUMN LastRelevantChange DATETIME");				
		}
	}
}
