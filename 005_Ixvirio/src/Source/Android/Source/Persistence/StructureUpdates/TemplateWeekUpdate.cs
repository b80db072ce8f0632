/*
 * Builds a step that drops and recreates the WeekTemplate, TimeframeTemplate and
 * TimeframeTemplateTasks tables, so all rows in them are lost whenever it is applied.
 */
using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	public class TemplateWeekUpdate:BaseUpdate
	{
		public TemplateWeekUpdate ()
		{
			// IF EXISTS lets the drops pass on a database that lacks these tables. After the
			// drops, the CREATE statements always build fresh tables.
			Updates.Add("DROP TABLE IF EXISTS WeekTemplate");
			Updates.Add("DROP TABLE IF EXISTS TimeframeTemplate");
			Updates.Add("DROP TABLE IF EXISTS TimeframeTemplateTasks");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'WeekTemplate' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'Name' VARCHAR(255), 'IsActive' BOOL)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'TimeframeTemplate' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, 'WeekTemplateId' INTEGER NOT NULL, 'DayOfWeek' INTEGER NOT NULL, 'Title' VARCHAR(255), 'Begin' DATETIME, 'End' DATETIME, 'AimId' INTEGER, 'BarrierId' INTEGER, 'SectionId' INTEGER, 'Version' DATETIME, 'Master' INTEGER, 'IsActive' BOOLEAN NOT NULL, 'IsDeleted' BOOLEAN NOT NULL)");
			Updates.Add("CREATE TABLE IF NOT EXISTS 'TimeframeTemplateTasks' ('TemplateId' INTEGER, 'TaskId' INTEGER)");
		}
	}
}
