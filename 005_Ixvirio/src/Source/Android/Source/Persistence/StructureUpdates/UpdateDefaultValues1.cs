/*
 * Builds a step with the same seventeen UPDATE statements as InsertDefaultValuesForSync, setting
 * LastRelevantChange on every row of each table to a timestamp fixed when this object is
 * constructed. ContextUpdates records steps by identifier, so this step's application is tracked
 * apart from that one's. Where both are applied, each row ends with the value of whichever step
 * runs last.
 */
using System;
using Ixvirio.Source.Android.Source.Persistence.StructureUpdates;
using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	internal class UpdateDefaultValues1: BaseUpdate
	{
		public UpdateDefaultValues1 ()
		{           
            // Formatted once, so all statements share one value. An UPDATE without WHERE touches
            // every row and does nothing on an empty table.
            string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Each statement needs the LastRelevantChange column that NewSyncStructure adds. On a
            // table without it, SQLite raises an error and the step stops there.
            Updates.Add(string.Format("UPDATE Timeframe SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE Section SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE TimeframeTemplate SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE TimeframeTemplateTasks SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE WeekTemplate SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE Aim SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE Barrier SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE Answer SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE AnswerRangeType SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE AnswerRangeTypeDescription SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE AnswerType SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE AssignedTask SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE DailyEvaluation SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE Evaluation SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE Survey SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE SurveysCompleted SET LastRelevantChange = '{0}'", date));
            Updates.Add(string.Format("UPDATE Task SET LastRelevantChange = '{0}'", date));
		}
	}
}
