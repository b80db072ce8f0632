using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Source.Android.Source.Persistence.StructureUpdates
{
	/// <summary>
	/// Empties the template tables, so the week plan starts over; ContextWeekTemplate then creates
	/// the "Default" template on its next LoadActive.
	/// </summary>
	public class ClearTemplateWeek: BaseUpdate
	{
		public ClearTemplateWeek ()
		{
			// The links go first, then the slots, then the weeks they point to.
			Updates.Add("DELETE FROM TimeframeTemplateTasks");
			Updates.Add("DELETE FROM TimeframeTemplate");
			Updates.Add("DELETE FROM WeekTemplate");
		}
	}
}
