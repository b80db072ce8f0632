/*
 * Displays the CeProductLayout screen in portrait, panning rather than resizing when the soft
 * keyboard opens. Start opens it from any Context.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Melsalor.Activities
{
    [Activity(Label = "Stolpersteine", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan, Icon = "@drawable/Icon")]
    public class CeProductActivity : BaseActivity
    {
        #region overriden methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.CeProductLayout);
        }

        #endregion overriden methods

        #region static methods

        public static void Start(Context context)
        {
            // Uses the Type-based StartActivity helper, so no intent flags or transition animation
            // are applied here.
            context.StartActivity(typeof(CeProductActivity));
        }

        #endregion static methods
    }
}
