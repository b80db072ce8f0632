/*
 * Fires when a scheduled reminder is due. It reads the reminder's id, title, text and trigger time
 * from the intent extras. Under a partial wake lock it shows a system notification and marks the
 * stored reminder as delivered through Provider. It then calls NotificationService.Run so the next
 * pending reminder gets scheduled.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Widget;
using Melsalor.Activities;
using Melsalor.Notification.Model;
using Core = Melsalor.Core;
using Melsalor;

namespace Melsalor.Notification
{
    [BroadcastReceiver(Exported = false)]
    public class Alarm : BroadcastReceiver {
        public override void OnReceive (Context context, Intent intent)
        {
            Provider Provider = Provider.GetInstance(context);

            // NotificationService.SetAlarm writes these extras under the Item constant keys; a
            // missing id falls back to 0.
            int itemMessageId = intent.GetIntExtra(Item.INTENT_MESSAGE_ID, 0);
            string itemTitle = intent.GetStringExtra(Item.INTENT_TITLE);
            string itemText = intent.GetStringExtra(Item.INTENT_TEXT);
            // The trigger was written with DateTime.ToString() and is parsed back in the current
            // culture; Provider.IsDone then matches stored items by their string form.
            DateTime itemTrigger = Convert.ToDateTime(intent.GetStringExtra(Item.INTENT_TRIGGER));

            WakeLockForAction(context, () =>
            {
                Build(context, itemMessageId, itemTitle, itemText);
                Provider.IsDone(itemTrigger);
            });

            // nächsten alarm starten
            NotificationService.Run(context);
        }

        private void WakeLockForAction(Context context, Action action)
        {
            var pm = (PowerManager) context.GetSystemService(Android.Content.Context.PowerService);
            PowerManager.WakeLock wl = pm.NewWakeLock(WakeLockFlags.Partial, "NotificationReceiver");
            wl.Acquire();

            action();

            wl.Release();
        }

        private PendingIntent GetLaunchIntent (Context context, Type classType, Bundle bundle = null)
        {
            Intent intent = new Intent(context, classType);

            if (bundle != null)
            {
                intent.PutExtras(bundle);
            }

            // TaskStackBuilder places the target activity's declared parents beneath it, so Back
            // from the notification leads into the app rather than out of it.
            var stackBuilder = Android.Support.V4.App.TaskStackBuilder.Create(context);
            stackBuilder.AddParentStack(Java.Lang.Class.FromType(classType));
            stackBuilder.AddNextIntent(intent);

            // CancelCurrent drops any earlier pending intent with request code 0, so the activity
            // gets this alarm's bundle rather than a stale one.
            return stackBuilder.GetPendingIntent(0, (int) PendingIntentFlags.CancelCurrent);
        }

        private void Build (Context context, int messageId, string title, string text)
        {
            var bundle = new Bundle();
            bundle.PutString("Date", Melsalor.Util.ConvertDatetime(DateTime.Now));
            bundle.PutBoolean("Alarm", true);

            PendingIntent pendingIntent = GetLaunchIntent(context, typeof (Todo), bundle);

            var builder = new Android.Support.V4.App.NotificationCompat.Builder (context)
                .SetContentTitle(title)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetContentIntent(pendingIntent)
                .SetContentText(text)
                .SetLights(Color.Green.ToArgb(), 1000, 1500);
            // Android reads the pattern as alternating off/on durations in milliseconds: start at
            // once and vibrate 500 ms, then, after zero-length gaps, another 500 ms.
            builder.SetVibrate(new long[]{0, 500, 0, 0, 0, 500});
            builder.SetSound(RingtoneManager.GetDefaultUri (RingtoneType.Notification));
            builder.SetAutoCancel(true);

            var notificationManager = (NotificationManager) context.GetSystemService(Context.NotificationService);
            // The message id is used as the notification id, so a later alarm with the same id
            // replaces this notification instead of adding one.
            notificationManager.Notify(messageId, builder.Build ());
        }
    }
}
