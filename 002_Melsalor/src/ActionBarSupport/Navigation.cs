/*
 * Wraps an activity's navigation drawer. The constructor finds the DrawerLayout and NavigationView
 * by id and subscribes to item selection and to the drawer opening. Picking a menu item starts the
 * matching activity from the host activity and then closes every drawer. Open and Close slide only
 * the NavigationView's drawer, and MenuOpened reports each completed opening.
 */
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Melsalor.Activities;
using System;

namespace Melsalor.ActionBarSupport
{
    public class Navigation
    {
        public delegate void OnMenuOpened();

        /// <summary>
        /// Raised from the DrawerOpened handler; with no subscribers, the null-conditional call
        /// does nothing.
        /// </summary>
        public event OnMenuOpened MenuOpened;

        private DrawerLayout _DrawerLayout;
        private NavigationView _NavigationView;
        private AppCompatActivity _AppCompatActivity;

        /// <summary>
        /// Both ids must resolve in the activity's current layout, because the found views are used
        /// at once.
        /// </summary>
        public Navigation(AppCompatActivity activity, int drawerLayoutId, int navigationViewId)
        {
            _AppCompatActivity = activity;
            _DrawerLayout = activity.FindViewById<DrawerLayout>(drawerLayoutId);
            _NavigationView = activity.FindViewById<NavigationView>(navigationViewId);
            _NavigationView.NavigationItemSelected += _NavigationView_NavigationItemSelected;

            _DrawerLayout.DrawerOpened += (object sender, DrawerLayout.DrawerOpenedEventArgs args) =>
            {
                MenuOpened?.Invoke();
            };
        }

        public void Open()
        {
            _DrawerLayout.OpenDrawer(_NavigationView);
        }

        /// <summary>
        /// Closes only the NavigationView's drawer, unlike CloseDrawers in the selection handler.
        /// </summary>
        public void Close() => _DrawerLayout.CloseDrawer(_NavigationView);

        /// <summary>
        /// An id that matches no case starts nothing, but the drawers still close. Date-based
        /// screens receive DateTime.Now, so they open on the current moment.
        /// </summary>
        private void _NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.NavViewItemSections:
                    Sections.Start(_AppCompatActivity);
                    break;

                case Resource.Id.NavViewItemCalendar:
                    CalendarActivity.Start(_AppCompatActivity, DateTime.Now);
                    break;

                case Resource.Id.NavViewItemTemplateWeek:
                    TemplateActivity.Start(_AppCompatActivity);
                    break;

                case Resource.Id.NavViewItemTodo:
                    Todo.Start(_AppCompatActivity, DateTime.Now);
                    break;

                case Resource.Id.NavViewItemEvaluationDaily:
                    DailyEvaluationNew.Start(_AppCompatActivity, DateTime.Now);
                    break;

                case Resource.Id.NavViewItemEvaluationOverall:
                    EvaluationActivity.Start(_AppCompatActivity);
                    break;

                case Resource.Id.NavViewItemSettings:
                    SettingsActivity.Start(_AppCompatActivity);
                    break;

                case Resource.Id.NavViewItemSamples:
                    FeedbackFormActivity.Start(_AppCompatActivity);
                    break;

                case Resource.Id.NavViewItemExercise:
                    ExercisePlayerActivity.Start(_AppCompatActivity);
                    break;
            }

            _DrawerLayout.CloseDrawers();
        }
    }
}
