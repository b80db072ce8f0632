/*
 * Notification kinds: timeframe begin and end, task begin and reminder, and schedule reminder.
 */
namespace Melsalor.Notification.Procedures
{
    public enum NotificationType
    {
        Timeframe_Begin,
        Timeframe_End,
        Task_Begin,
        Task_Remind,
        ScheduleReminder
    }
}
