// Stand-in for Android.Content.Intent: what a screen or receiver is started with: its class or action,
// flags and extras.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(Context packageContext, Java.Lang.Class cls) : this(packageContext, cls.Type)
        {
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Component = o.Component;
            Data = o.Data;
            Type = o.Type;
            Flags = o.Flags;
            if (o.extras != null)
                extras = new Bundle(o.extras);
        }

        public string Action { get; set; }
        public ComponentName Component { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }

        // The extras, or null when there are none (as Android's).
        public Bundle Extras { get { return extras == null ? null : new Bundle(extras); } }

        internal Type ComponentType { get { return Component == null ? null : Component.Type; } }

        /// <summary>
        /// Reading an extra creates an empty bundle here, so after GetIntExtra on a bare intent
        /// Extras is empty rather than null; Android leaves it null.
        /// </summary>
        Bundle Values { get { return extras ?? (extras = new Bundle()); } }

        public Intent SetAction(string action) { Action = action; return this; }
        /// <summary>
        /// Unlike Android's setType, the data is kept rather than cleared.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, double value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, float value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Values.Put(name, value); return this; }

        public Intent PutExtras(Bundle extras) { Values.PutAll(extras); return this; }
        public Intent PutExtras(Intent src) { if (src.extras != null) Values.PutAll(src.extras); return this; }

        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value)
        {
            Values.Put(name, value.ToList());
            return this;
        }

        public string GetStringExtra(string name) { return Values.Get<string>(name, null); }
        public int GetIntExtra(string name, int defaultValue) { return Values.Get(name, defaultValue); }
        public long GetLongExtra(string name, long defaultValue) { return Values.Get(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Values.Get(name, defaultValue); }

        public static Intent CreateChooser(Intent target, string title)
        {
            Intent chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            // A null title is put too; Android leaves EXTRA_TITLE out then.
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        /// <summary>
        /// Android prints flags, data and type as well, the component as package/class, and extras
        /// only as (has extras).
        /// </summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();
            if (Action != null)
                parts.Add("act=" + Action);
            if (Component != null)
                parts.Add("cmp=" + Component.ShortClassName);
            if (extras != null && !extras.IsEmpty)
                parts.Add("extras=" + extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }
}
