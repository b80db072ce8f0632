/*
 * Shows the smartphone-usage screen as a list whose rows come from a Layout filled with
 * SocioDataActivity.SavedInstance and rendered through a ViewManager. OnCreate inflates the
 * listing layout, and InitContent then builds the rows and wires the floating action button.
 * Clicking that button writes the row values back into SocioDataActivity as SmartphoneAppFlags,
 * one flag per recognised row type, and then closes the activity. Start opens the screen with a
 * slide animation.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.AppUsageUI;
using Ixvirio.Source.Android.Source.Model;

namespace Melsalor.Activities
{
    [Activity(Label = "Smartphonenutzung", ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/Icon")]
    public class AppUsageSelection : BaseActivity
    {
        #region fields

        /// <summary>
        /// Created in InitContent. Fab_Click reads the user's choices from its ViewCreator.Items,
        /// the same rows the adapter shows.
        /// </summary>
        ViewManager<BaseEntry, BaseEntry> viewManager;

        #endregion fields

        #region overriden methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ListingLayout);

            this.InitFrame();

            // InitContent must run after SetContentView, because it looks up ListingView and fab
            // in that inflated layout.
            this.InitContent();
            this.InitActionButton(Resource.Drawable.done_inactive, true);
        }

        #endregion overriden methods

        #region init

        void InitContent()
        {
            var viewCreator = new ViewCreator(this.LayoutInflater);

            var layout = new Layout();
            // Rows are built once, with Get(false). The resulting list backs both the adapter and
            // the values read on click.
            this.viewManager = new ViewManager<BaseEntry, BaseEntry>(viewCreator, layout.SetSocioData(SocioDataActivity.SavedInstance).Get(false));

            var list = FindViewById<ListView>(Resource.Id.ListingView);
            list.Adapter = this.viewManager.Adapter;

            var fab = FindViewById<Android.Support.Design.Widget.FloatingActionButton>(Resource.Id.fab);
            // Removing the handler before adding it keeps one subscription from this instance even
            // if InitContent runs again on the same button.
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        void Fab_Click(object sender, EventArgs e)
        {
            // The stored selection is reset first. Each recognised row then adds or removes its
            // flag, so the outcome follows the current row values.
            SocioDataActivity.ClearApps();

            var items = this.viewManager.ViewCreator.Items;

            foreach(var item in items)
            {
                var entry = item as Entry;

                // Only the six app categories are handled. Rows with any other EntryType leave the
                // selection as it is.
                switch((EntryType)entry.EntryType)
                {
                    case EntryType.Games:
                        // Value is a string compared with true.ToString(), which is "True". A row
                        // holding "True" adds the flag, while "False", "true" or an empty string
                        // removes it.
                        if(entry.Value.Equals(true.ToString()))
                        {
                            SocioDataActivity.AddApp(SmartphoneAppFlags.Games);
                        }
                        else
                        {
                            SocioDataActivity.RemoveApp(SmartphoneAppFlags.Games);
                        }
                        break;
                    case EntryType.Calendar:
                        if (entry.Value.Equals(true.ToString()))
                        {
                            SocioDataActivity.AddApp(SmartphoneAppFlags.Calendar);
                        }
                        else
                        {
                            SocioDataActivity.RemoveApp(SmartphoneAppFlags.Calendar);
                        }
                        break;
                    case EntryType.SocialMedia:
                        if (entry.Value.Equals(true.ToString()))
                        {
                            SocioDataActivity.AddApp(SmartphoneAppFlags.SocialMedia);
                        }
                        else
                        {
                            SocioDataActivity.RemoveApp(SmartphoneAppFlags.SocialMedia);
                        }
                        break;
                    case EntryType.Email:
                        if (entry.Value.Equals(true.ToString()))
                        {
                            SocioDataActivity.AddApp(SmartphoneAppFlags.Email);
                        }
                        else
                        {
                            SocioDataActivity.RemoveApp(SmartphoneAppFlags.Email);
                        }
                        break;
                    case EntryType.Phone:
                        if (entry.Value.Equals(true.ToString()))
                        {
                            SocioDataActivity.AddApp(SmartphoneAppFlags.Phone);
                        }
                        else
                        {
                            SocioDataActivity.RemoveApp(SmartphoneAppFlags.Phone);
                        }
                        break;
                    case EntryType.SMS:
                        if (entry.Value.Equals(true.ToString()))
                        {
                            SocioDataActivity.AddApp(SmartphoneAppFlags.SMS);
                        }
                        else
                        {
                            SocioDataActivity.RemoveApp(SmartphoneAppFlags.SMS);
                        }
                        break;
                }
            }

            this.Finish();
        }

        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var entry = this.viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;
        }

        #endregion init

        #region static methods

        public static void Start(Activity context)
        {
            var intent = new Android.Content.Intent(context, typeof(AppUsageSelection));
            // With PreviousIsTop, Android treats the calling activity, not the new one, as the top
            // when deciding whether to deliver the intent to an existing activity.
            intent.AddFlags(Android.Content.ActivityFlags.PreviousIsTop);

            context.StartActivity(intent);
            // Called right after StartActivity, so this launch slides in from the left and out to
            // the right instead of using the default transition.
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }

        #endregion static methods
    }
}
