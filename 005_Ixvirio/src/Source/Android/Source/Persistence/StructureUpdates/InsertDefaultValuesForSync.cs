/*
 * Builds a step of UPDATE statements that set LastRelevantChange on every row of seventeen tables
 * to one timestamp, taken when the object is constructed rather than when the statements run. The
 * column must already exist on each table, as NewSyncStructure adds it. That step therefore has to
 * be applied first, or these statements fail.
 */
using System;
using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	internal class InsertDefaultValuesForSync:BaseUpdate
	{
		public InsertDefaultValuesForSync ()
		{           
			
			// Uses local time in 24-hour form, so a clock at 2:05:09 PM gives a time part of
			// 14:05:09. The same text is embedded as a quoted literal in all seventeen statements.
			string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			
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
