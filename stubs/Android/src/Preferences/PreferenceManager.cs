// Stand-in for Android.Preferences.PreferenceManager: the app's default shared preferences.
using Android.Content;

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        PreferenceManager()
        {
        }

        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences(GetDefaultSharedPreferencesName(context), FileCreationMode.Private);
        }

        internal static string GetDefaultSharedPreferencesName(Context context)
        {
            return context.PackageName + "_preferences";
        }
    }
}
