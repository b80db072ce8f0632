/*
 * Shows one of three statistics panels, chosen by an int extra in the launching intent and
 * switched afterwards by three tab buttons. OnCreate inflates the layout, fills the balance
 * fragment for the current Monday-to-Sunday week, sets the range caption, wires the tabs and then
 * shows the requested panel. ShowTab only toggles visibility, so all three panels stay built and
 * the balance is computed once per creation, whichever tab is shown first.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Melsalor.Activities
{
    /// <summary>
    /// The statistics in three tabs: the balance of actual against planned hours per life area for
    /// the current week, the questionnaire scores, and today's wellbeing per life area.
    /// </summary>
    [Activity(Label = "Statistik", Icon = "@drawable/Icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EvaluationActivity : BaseActivity
    {
        /// <summary>
        /// The members travel as ints in the intent extra, so their order decides which panel a
        /// given number opens; Balance, 0, is the fallback when the extra is absent.
        /// </summary>
        public enum ActiveTab
        {
            Balance,
            Questionary,
            Wellbeing
        }

        private const string INTENT_ACTIVE_TAB = "ActiveTab";

        /// <summary>
        /// These properties call FindViewById on every access instead of caching, so they work only
        /// after SetContentView has run.
        /// </summary>
        private Button _balanceTab => FindViewById<Button>(Resource.Id.tabBalance);
        private Button _questionaryTab => FindViewById<Button>(Resource.Id.tabQuestionary);
        private Button _wellbeingTab => FindViewById<Button>(Resource.Id.tabWellbeing);

        private LinearLayout _balanceContainer => FindViewById<LinearLayout>(Resource.Id.balanceContainer);
        private LinearLayout _questionaryContainer => FindViewById<LinearLayout>(Resource.Id.questionaryContainer);
        private LinearLayout _wellbeingContainer => FindViewById<LinearLayout>(Resource.Id.wellbeingContainer);
        private TextView _balanceRange => FindViewById<TextView>(Resource.Id.txtBalanceRange);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.EvaluationActivity);

            InitFrame();
            // Needs the inflated layout, because it looks up both the fragment and the range
            // caption in it.
            InitBalance();

            _balanceTab.Click += (s, e) => ShowTab(ActiveTab.Balance);
            _questionaryTab.Click += (s, e) => ShowTab(ActiveTab.Questionary);
            _wellbeingTab.Click += (s, e) => ShowTab(ActiveTab.Wellbeing);

            // An int outside the enum still casts, and ShowTab then hides all three containers.
            ShowTab((ActiveTab)Intent.GetIntExtra(INTENT_ACTIVE_TAB, (int)ActiveTab.Balance));
        }

        /// <summary>
        /// The planned hours are one template week, so the actual hours are taken from the current
        /// week, Monday to Sunday.
        /// </summary>
        private void InitBalance()
        {
            // Counts back to Monday: DayOfWeek is 0 for Sunday, so (d + 6) % 7 gives Monday 0,
            // Wednesday 2 and Sunday 6; on a Wednesday, from is the Monday two days earlier at
            // midnight.
            var from = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            // Next Monday minus one second, Sunday 23:59:59, so Sunday is included without
            // reaching the following week.
            var to = from.AddDays(7).AddSeconds(-1);

            // The fragment is declared in the layout, so it exists once SetContentView has run;
            // the explicit cast throws if that view holds another fragment type.
            var fragment = (BalanceFragment)SupportFragmentManager.FindFragmentById(Resource.Id.balanceFragment);
            fragment.SetFrom(from);
            fragment.SetTo(to);
            fragment.InitContent();

            _balanceRange.Text = fragment.HasData
                ? string.Format("Ist und Soll vom {0} bis {1}", from.ToString("dd.MM.yyyy"), to.ToString("dd.MM.yyyy"))
                : "Für diese Woche liegen noch keine Zeitfenster oder keine Musterwoche vor.";
        }

        /// <summary>
        /// For a defined tab exactly one container is visible; Gone also removes the hidden ones
        /// from the layout.
        /// </summary>
        private void ShowTab(ActiveTab tab)
        {
            _balanceContainer.Visibility = tab == ActiveTab.Balance ? ViewStates.Visible : ViewStates.Gone;
            _questionaryContainer.Visibility = tab == ActiveTab.Questionary ? ViewStates.Visible : ViewStates.Gone;
            _wellbeingContainer.Visibility = tab == ActiveTab.Wellbeing ? ViewStates.Visible : ViewStates.Gone;
        }

        public static void Start(Activity activity, ActiveTab tab = ActiveTab.Balance)
        {
            var intent = new Intent(activity, typeof(EvaluationActivity));
            intent.PutExtra(INTENT_ACTIVE_TAB, (int)tab);

            activity.StartActivity(intent);
        }
    }
}
