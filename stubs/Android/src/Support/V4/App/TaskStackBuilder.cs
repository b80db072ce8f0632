// Stand-in for Android.Support.V4.App.TaskStackBuilder: the screens a notification starts, parent screens first.
// A parent is the ParentActivity of a screen's [Activity].
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        readonly Context context;
        readonly List<Intent> intents = new List<Intent>();

        TaskStackBuilder(Context context)
        {
            this.context = context;
        }

        public static TaskStackBuilder Create(Context context)
        {
            return new TaskStackBuilder(context);
        }

        public TaskStackBuilder AddNextIntent(Intent nextIntent)
        {
            intents.Add(nextIntent);
            return this;
        }

        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass)
        {
            int at = intents.Count;
            ActivityAttribute activity = sourceActivityClass.Type.GetCustomAttribute<ActivityAttribute>();
            for (System.Type parent = activity == null ? null : activity.ParentActivity; parent != null; )
            {
                intents.Insert(at, new Intent(context, parent));
                ActivityAttribute parentActivity = parent.GetCustomAttribute<ActivityAttribute>();
                parent = parentActivity == null ? null : parentActivity.ParentActivity;
            }
            return this;
        }

        /// <summary>
        /// With no intents, this throws ArgumentOutOfRangeException rather than Android's
        /// IllegalStateException; Android also adds TaskOnHome to the first intent's flags.
        /// </summary>
        public PendingIntent GetPendingIntent(int requestCode, int flags)
        {
            intents[0].AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            return PendingIntent.GetActivities(context, requestCode, intents.ToArray(), (PendingIntentFlags)flags);
        }
    }
}
