using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	/// <summary>
	/// Creates the base tables of a new database. Columns and tables that later steps add are left
	/// out here: LastRelevantChange (NewSyncStructure), Timeframe.IsEvaluated
	/// (AddIsEvaluatedFieldToTimeframeModel), the template tables (TemplateWeekUpdate, which also
	/// gets TimeframeTemplate.LastChange from TimeframeTemplateAddLastChange), SurveysCompleted
	/// (SurveysCompletedStructureUpdate) and SyncInformation (NewSyncStructure).
	/// </summary>
	public class DatabaseSetup: BaseUpdate
	{
		public DatabaseSetup ()
		{
			// Life areas and what belongs to them.
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Color' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'RGBCode' VARCHAR(255), 'Sort' INTEGER, 'UseBrightFont' BOOL)");
			// A backup restore leaves Remind out, and Load reads it with no NULL check.
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Section' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdParent' INTEGER, 'IdColor' INTEGER, 'IdUser' INTEGER, 'Bezeichnung' VARCHAR(255), 'Notizen' TEXT, 'Deleted' BOOL, 'DefaultEvaluate' BOOL, 'DaysPerWeek' INTEGER, 'HoursPerDay' INTEGER, 'Remind' BOOL DEFAULT 0, 'IsSystemSection' BOOL)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Aim' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'Title' VARCHAR(255), 'Deleted' BOOL, 'IdSection' INTEGER)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Barrier' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'IdSection' INTEGER, 'Text' TEXT, 'Deleted' BOOL, 'Solution' TEXT)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Task' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdSection' INTEGER, 'IdUser' INTEGER, 'Text' TEXT, 'Notice' TEXT, 'Recurring' BOOL, 'IsInUse' BOOL, 'Deleted' BOOL, 'Sort' INTEGER)");

			// Scheduled time blocks, their tasks and their evaluation.
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Timeframe' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'IdSection' INTEGER, 'IdRepetition' INTEGER, 'IdAim' INTEGER, 'LastChanged' DATETIME, 'Begin' DATETIME, 'End' DATETIME, 'Title' VARCHAR(255), 'OriginTimeframeId' INTEGER, 'Master' BOOL, 'Evaluate' BOOL, 'IdBarrier' INTEGER, 'IsDetached' BOOL, 'ReminderDurationMinutes' INTEGER, 'NotRealizedReason' TEXT)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'AssignedTask' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdTimeframe' INTEGER, 'IdTask' INTEGER, 'Sort' INTEGER, 'Begin' DATETIME, 'RealStart' DATETIME, 'RealEnd' DATETIME, 'DonePercent' INTEGER, 'IdUser' INTEGER)");
			// A backup restore leaves Duration out; -1 is the value for "not recorded yet".
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Evaluation' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'TimeframeId' INTEGER, 'Duration' INTEGER DEFAULT -1, 'Wellbeeing' INTEGER, 'SatisfyAim' INTEGER, 'IsDone' BOOL, 'RealisationOfBarrierSolution' INTEGER)");

			// Daily ratings.
			Updates.Add("CREATE TABLE IF NOT EXISTS 'DailyEvaluation' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'Date' DATETIME, 'Wellbeeing' INTEGER, 'RealizationOfScheduling' INTEGER, 'SatisfactionBalance' INTEGER)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'AimEvaluation' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'IdDaily' INTEGER, 'IdAim' INTEGER, 'Compliance' INTEGER)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'BarrierEvaluation' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'IdDaily' INTEGER, 'IdBarrier' INTEGER, 'Compliance' INTEGER)");

			// Questionnaires. A column named after a table holds that table's Id.
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Survey' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'Headline' TEXT, 'Description' VARCHAR(255))");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'AnswerRangeType' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'Min' INTEGER, 'Max' INTEGER, 'Bezeichnung' VARCHAR(255))");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'AnswerRangeTypeDescription' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdRangeType' INTEGER, 'RangeValue' INTEGER, 'Bezeichnung' VARCHAR(255))");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'AnswerType' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'Type' INTEGER, 'Bezeichnung' VARCHAR(255), 'RangeType' INTEGER)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Question' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'Survey' INTEGER, 'AnswerType' INTEGER, 'Sort' INTEGER, 'Text' TEXT)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'Answer' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'Question' INTEGER, 'AnswerText' TEXT, 'AnswerNum' INTEGER, 'Created' DATETIME)");

			// Planned hours per section and weekday, one SectionAim with its SectionAimItem rows.
			Updates.Add("CREATE TABLE IF NOT EXISTS 'SectionAim' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdUser' INTEGER, 'ProfileName' VARCHAR(255), 'DayOfWeek' INTEGER)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'SectionAimItem' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'IdSectionAim' INTEGER, 'IdSection' INTEGER, 'DayOfWeek' INTEGER, 'PlannedTime' INTEGER)");
		}
	}
}
