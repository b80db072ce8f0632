// Stand-in for Android.App.PendingIntent: an intent kept by the device to start a screen or deliver a broadcast
// later (an alarm, a notification tapped). Two pending intents of the same kind, request code,
// class and action are the same one (the device keeps them), as on Android: UpdateCurrent takes the new extras, CancelCurrent replaces it.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        internal enum Kind { Activity, Broadcast }

        internal readonly Kind Target;
        internal readonly int RequestCode;
        internal readonly Context Context;
        internal Intent[] Intents;
        bool cancelled;

        PendingIntent(Kind target, Context context, int requestCode, Intent[] intents)
        {
            Target = target;
            Context = context;
            RequestCode = requestCode;
            Intents = intents;
        }

        internal Intent Intent { get { return Intents[Intents.Length - 1]; } }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Activity, context, requestCode, new[] { intent }, flags);
        }

        internal static PendingIntent GetActivities(Context context, int requestCode, Intent[] intents, PendingIntentFlags flags)
        {
            return Get(Kind.Activity, context, requestCode, intents, flags);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Broadcast, context, requestCode, new[] { intent }, flags);
        }

        /// <summary>
        /// OneShot and Immutable are never read here, so a OneShot pending intent stays usable
        /// after Send, whereas Android cancels it once it is sent.
        /// </summary>
        static PendingIntent Get(Kind target, Context context, int requestCode, Intent[] intents, PendingIntentFlags flags)
        {
            Intent intent = intents[intents.Length - 1];
            List<PendingIntent> kept = context.Device.PendingIntents;
            lock (kept)
            {
                // Only kind, request code, class and action are compared, whereas Android's
                // Intent.filterEquals also compares data, type, package and categories, so intents
                // that differ only there share one pending intent here but not on Android.
                PendingIntent existing = kept.FirstOrDefault(pending => pending.Target == target && pending.RequestCode == requestCode
                    && pending.Intent.ComponentType == intent.ComponentType && pending.Intent.Action == intent.Action);
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    existing.Cancel();
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                        existing.Intents = intents.Select(copy => new Intent(copy)).ToArray();
                    return existing;
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                    return null;
                PendingIntent created = new PendingIntent(target, context, requestCode, intents.Select(copy => new Intent(copy)).ToArray());
                kept.Add(created);
                return created;
            }
        }

        public void Cancel()
        {
            cancelled = true;
            List<PendingIntent> kept = Context.Device.PendingIntents;
            lock (kept)
                kept.Remove(this);
        }

        public void Send()
        {
            if (cancelled)
                throw new CanceledException();
            Device device = Context.Device;
            switch (Target)
            {
                case Kind.Activity:
                    foreach (Intent intent in Intents)
                        device.StartActivity(device.Application, new Intent(intent), -1);
                    break;
                case Kind.Broadcast:
                    device.SendBroadcast(new Intent(Intent));
                    break;
            }
        }

        // What the device lists: the class (or action) it reaches.
        public override string ToString()
        {
            Intent intent = Intent;
            return Target.ToString().ToLowerInvariant() + " " + (intent.Component != null ? intent.Component.ShortClassName : intent.Action);
        }

        public class CanceledException : Java.Lang.Throwable
        {
        }
    }
}
