/*
 * Runs a two-step alarm chain. Run schedules a broadcast to this receiver for the current moment.
 * OnReceive then schedules an Alarm broadcast at the trigger time of the earliest undelivered
 * item, and Alarm calls Run again after delivering it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Java.Lang;
using Melsalor.Activities;

namespace Melsalor.Notification
{
    [BroadcastReceiver(Exported = true)]
    public class NotificationService : BroadcastReceiver {

        public void SetAlarm (Context context)
        {
            var item = Provider.GetInstance(context).GetNext();

            if (item != null)
            {
                var am = (AlarmManager) context.GetSystemService(Context.AlarmService);
                var intent = new Intent(context, typeof(Alarm));
				intent.PutExtra(Item.INTENT_MESSAGE_ID, item.MessageId);
				intent.PutExtra(Item.INTENT_TITLE, item.Title);
				intent.PutExtra(Item.INTENT_TEXT, item.Text);
				intent.PutExtra(Item.INTENT_TRIGGER, item.TriggerTime.ToString());
				
				// A fixed request code with UpdateCurrent reuses one PendingIntent, so each call
				// replaces the pending Alarm and its extras; only the next item is ever scheduled.
				PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, 1, intent, PendingIntentFlags.UpdateCurrent);

                am.Set (AlarmType.RtcWakeup, NotificationService.GetTriggerAtTime(item.TriggerTime), pendingIntent);
            }
        }

        public static void Run (Context context)
        {
            var am = (AlarmManager) context.GetSystemService(Context.AlarmService);
            Intent intent = new Intent(context, typeof(NotificationService));
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, 1, intent, PendingIntentFlags.UpdateCurrent);
            // A trigger time of now, or one in the past, makes AlarmManager deliver right away.
            am.Set(AlarmType.RtcWakeup, NotificationService.GetTriggerAtTime(DateTime.Now), pendingIntent);
        }

        public override void OnReceive (Context context, Intent intent)
        {
            NotificationService service = new NotificationService();
            service.SetAlarm(context);
        }

        /// <summary>
        /// Returns milliseconds since 1970-01-01 UTC, the form AlarmManager expects; e.g.
        /// 1970-01-01 00:00:01 UTC gives 1000. Local and unspecified times are converted to UTC
        /// first.
        /// </summary>
        public static long GetTriggerAtTime (DateTime triggerTime)
        {
            var unixTimeStamp = new DateTime(1970, 1, 1);
            var timeSpan = new TimeSpan(triggerTime.ToUniversalTime().Ticks - unixTimeStamp.Ticks);

            return Convert.ToInt64(timeSpan.TotalMilliseconds);
        }
    }
}
