using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.TimeframeUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// Picker of the free tasks of one life area for TimeframeEdit or TimeframeTemplateEdit. The
    /// picked task goes back to the screen that opened it; "Neu erstellen" opens TaskEdit, which
    /// hands the new task to the editors and makes this screen close on resume.
    /// </summary>
    [Activity(Label = "Aktivitätenauswahl", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class TaskSelection : BaseActivity
    {
        private const string INTENT_SOURCE = "Source";
        private const string INTENT_SECTION = "Section";

        private const int TaskEntryType = (int)EntryType.Items;
        private const int CreateEntryType = (int)EntryType.Hinzufügen;

        private static bool _ForceClose = false;

        private ViewManager<BaseEntry, BaseEntry> viewManager;
        private Type _Source;
        private int _IdSection;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TaskSelection);

            InitSource();
            InitFrame();
        }

        /// <summary>
        /// The list is built on every resume, so a task made meanwhile shows up.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (_ForceClose)
            {
                _ForceClose = false;
                Finish();
                return;
            }

            InitContent();
        }

        private void InitSource()
        {
            int sourceId = Intent.GetIntExtra(INTENT_SOURCE, -1);
            _Source = Core.Sources.Single(x => x.Value == sourceId).Key;
            _IdSection = Intent.GetIntExtra(INTENT_SECTION, -1);
        }

        private void InitContent()
        {
            // Tasks already chosen on the editor are not offered again.
            var assigned = (_Source == typeof(TimeframeTemplateEdit) ? TimeframeTemplateEdit.GetAssignedTasks() : TimeframeEdit.GetAssignedTasks())?.Select(x => x.Id).ToList();

            var tasks = Core.Context.Task.Load()
                .Where(x => x.Section?.Id == _IdSection && !x.Deleted && !x.IsInUse && (assigned == null || !assigned.Contains(x.Id.Value)))
                .OrderBy(x => x.Sort);

            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().SetTasks(TaskClassAdapter.Convert(tasks)).GetTaskSelection());

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry == null)
                return;

            if (entry.EntryType == TaskEntryType)
            {
                var task = Core.Context.Task.Load(int.Parse(entry.IdValue));

                if (_Source == typeof(TimeframeTemplateEdit))
                    TimeframeTemplateEdit.SetTaskForAssignment(task);
                else
                    TimeframeEdit.SetTaskForAssignment(task);

                Finish();
            }
            else if (entry.EntryType == CreateEntryType)
            {
                TaskEdit.StartFromTimeframeEdit(this, Core.Context.Section.Load(_IdSection));
            }
        }

        /// <summary>
        /// Called by TaskEdit after it handed a new task to the editor, so this screen closes when
        /// it comes back to the front.
        /// </summary>
        public static void ForceCloseOnResume()
        {
            _ForceClose = true;
        }

        public static void Start(Activity context, Type source, int idSection)
        {
            // A flag left by TaskEdit opened straight from the editor must not close this screen.
            _ForceClose = false;

            var intent = new Intent(context, typeof(TaskSelection));
            intent.AddFlags(ActivityFlags.PreviousIsTop);
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);
            intent.PutExtra(INTENT_SECTION, idSection);
            context.StartActivity(intent);
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
    }
}
