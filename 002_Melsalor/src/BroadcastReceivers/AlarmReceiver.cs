/*
 * Delivers stored reminders as system notifications. Initialize sets a repeating wake-up alarm
 * that broadcasts to AlarmReceiver every 30 seconds. On each broadcast, the receiver fetches the
 * next reminder, shows it if its time has come, and deletes it from the store.
 * BootBroadcastReceiver schedules the alarm again after a restart, and OnUpdateReceiver ends the
 * process on a package-replaced broadcast.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using System;
using Melsalor.Notification.Persistence.Json;
using Melsalor.Notification.Model;
using Melsalor.Activities;

namespace Melsalor.BroadcastReceivers
{
    [BroadcastReceiver]
    public class AlarmReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // The handler's repository, once set, keeps the store in memory: a second one on the same
            // file would have the delivered reminder written back by the handler's next save.
            var repository = Melsalor.Notification.NotificationHandler.IsInitialized() ? Melsalor.Notification.NotificationHandler.GetRepository()
                : new Repository(string.Format("{0}/notificationData.json", context.FilesDir.AbsolutePath), new Settings(context).NextNotificationId);
            // The lookup uses a cutoff three minutes before now. One reminder is handled per
            // broadcast, so several that are due together go out on later ticks, 30 seconds apart.
            var next = repository.GetNext(DateTime.Now.AddMinutes(-3));
            if (next == null)
                return;
            // A reminder that isn't due yet stays stored and is checked again on the next tick.
            if (next.PushDateTime > DateTime.Now)
                return;

            // Tapping the notification opens the Start activity.
            var resultIntent = new Intent(context, typeof(Start));
            PendingIntent resultPendingIntent =
                PendingIntent.GetActivity(
                    context,
                    0,
                    resultIntent,
                    PendingIntentFlags.CancelCurrent
                );

            // The light blinks green, 1000 ms on and 1500 ms off.
            var builder = new Android.Support.V7.App.NotificationCompat.Builder(context)
                .SetContentTitle(next.Title)
                .SetSmallIcon(next.IconId)
                .SetContentIntent(resultPendingIntent)
                .SetContentText(next.Message)
                .SetLights(Color.Green.ToArgb(), 1000, 1500);
            // Android reads this as: wait 0, vibrate 500 ms, pause 0, vibrate 0, pause 0, vibrate
            // 500 ms.
            builder.SetVibrate(new long[] { 0, 500, 0, 0, 0, 500 });
            builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));
            builder.SetAutoCancel(true);

            NotificationManager existingNotificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // ReferenceId is the notification id, so a later reminder with the same ReferenceId
            // replaces the one on screen.
            existingNotificationManager.Notify(next.ReferenceId, builder.Build());

            // The reminder is deleted only after Notify, so a failure before this point leaves it
            // stored for the next tick.
            repository.Delete(next);
        }

        public static void Initialize(Context context)
        {
            var manager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            var receiver = new Intent(context, typeof(AlarmReceiver));
            var pending = PendingIntent.GetBroadcast(context, 0, receiver, 0);
            // The first alarm fires after 30000 ms and then repeats every 30000 ms. The same
            // request code and flags give an equal PendingIntent, so calling Initialize again
            // replaces the alarm instead of adding a second one.
            manager.SetRepeating(AlarmType.RtcWakeup, SystemClock.ElapsedRealtime() + 30000, 30000, pending);
        }
    }

    /// <summary>
    /// Alarms don't survive a reboot, so this receiver schedules the repeating alarm again.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Permission = "RECEIVE_BOOT_COMPLETED")]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" })]
    public class BootBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            AlarmReceiver.Initialize(context);
        }
    }

    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { "android.intent.action.PACKAGE_REPLACED" })]
    public class OnUpdateReceiver : BroadcastReceiver
    {
        const int EXIT_CODE = 0;
        public override void OnReceive(Context context, Intent intent)
        {
            // Terminates the running process with exit code 0.
            global::System.Environment.Exit(EXIT_CODE);
        }
    }
}
