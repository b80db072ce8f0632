/*
 * Shows the feedback donut for one day, which Start passes as ticks in the dateTicks extra.
 * OnCreate sets the layout, reads the date and then fills the donut, so InitDate must run before
 * InitDonut. Back presses are ignored, so the only way out is the save button, which just finishes
 * the activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using Android.Support.Design.Widget;
using Melsalor.Dialogs;

namespace Melsalor.Activities
{
    [Activity(Label = "Dein heutiges Feedback",
          Icon = "@drawable/Icon",
          WindowSoftInputMode = Android.Views.SoftInput.AdjustPan,
          ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait
          )]
    public class TimeframeFeedback : BaseActivity
    {
        private DateTime _date;

        public FloatingActionButton ActionButton => FindViewById<FloatingActionButton>(Resource.Id.actionButtonBack);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TimeframeFeedback);

            InitDate();
            InitFrame();
            InitDonut();
            InitActionButton(Resource.Drawable.ic_save, true);
            ActionButton.Click += ActionButton_Click;
        }

        private void InitDate()
        {
            // Falls back to the current time when the extra is missing.
            _date = new DateTime(Intent.GetLongExtra("dateTicks", DateTime.Now.Ticks));
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void InitDonut()
        {
            var frag = (TimeframeStatsFragment)SupportFragmentManager.FindFragmentById(Resource.Id.Graph);
            // Only the date part reaches the fragment: a time of 14:30 becomes midnight of that
            // day.
            frag.SetDonut(_date.Date);
        }

        public override void OnBackPressed()
        {
            //Do Nothing
        }

        public static void Start(Context context, DateTime date)
        {
            var intent = new Intent(context, typeof(TimeframeFeedback));
            // The date is stored as a long of ticks because Intent extras have no DateTime
            // overload.
            intent.PutExtra("dateTicks", date.Ticks);

            context.StartActivity(intent);
        }

        public static void Start(Context context)
        {
            Start(context, DateTime.Now);
        }
    }
}
