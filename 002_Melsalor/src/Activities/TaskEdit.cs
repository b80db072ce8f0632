/*
 * Creates or edits a task through a form backed by a static TaskModel draft that outlives each
 * activity instance. SectionSelection writes into that draft through the static SetSection, and
 * OnResume rebuilds the form from the draft. The static start methods choose the mode through
 * intent extras: an existing task, a task or fixed section coming from timeframe editing, or a
 * default section. The save button validates the draft, copies it onto a new or loaded task and
 * stores it. In timeframe mode with direct assignment, it also hands the saved task to the
 * timeframe screens. Back and save both clear the draft, so the next start begins empty.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.SectionUI;
using Ixvirio.Model;

namespace Melsalor.Activities
{
    [Activity(Label = "Erfassung", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class TaskEdit : BaseActivity
    {
        private ViewManager<BaseEntry, BaseEntry> viewManager;
        /// <summary>
        /// Last section loaded by SetFilterSection; its colour tints the toolbar.
        /// </summary>
        private Section _FilterSection;
        private const string INTENT_ID = "Selected";
        private const string INTENT_DEFAULT_SECTION = "DefaultSection";
        private const string INTENT_FIXEDSECTION = "Section";
        private const string INTENT_TASK_ID = "TaskId";
        private const string INTENT_DIRECT_ASSIGNMENT = "DirectAssignment";

        /// <summary>
        /// Static so the draft survives the trip through SectionSelection and is reachable from
        /// SetSection.
        /// </summary>
        private static TaskModel _SavedInstance;
        /// <summary>
        /// Set when started with a task id or a fixed section; it locks the section row and enables
        /// assignment on save.
        /// </summary>
        private bool IsFromTimeframeEdit = false;
        /// <summary>
        /// Defaults to true when the intent lacks the extra.
        /// </summary>
        private bool HasDirectAssignment = false;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TaskEdit);

            // InitRestore must run first because InitColor and InitContent both read the draft it
            // prepares.
            InitRestore(savedInstanceState);
            InitFrame();
            InitColor();
            InitContent();
            InitActionButton(Resource.Drawable.icon_48_save, true);
        }

        /// <summary>
        /// Builds the form again on return from SectionSelection, so the picked section shows.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // InitColor reloads the section from the draft's IdSection, which also refreshes
            // SectionText after SetSection changed only the id.
            InitColor();
            InitContent();
        }

        /// <summary>
        /// With no section from the draft or intent the toolbar keeps its colour.
        /// </summary>
        private void InitColor()
        {
            if (_SavedInstance != null)
            {
                if (_SavedInstance.IdSection.HasValue)
                {
                    SetFilterSection(_SavedInstance.IdSection.Value);
                }
            }

            if (_FilterSection != null)
                SetToolbarColor("#" + _FilterSection.Color.RGBCode);
        }

        public bool IsValid
        {
            get
            {
                // Reading validity copies the form's text fields into the draft first, so it needs
                // viewManager built. It holds only with non-empty Text and a section.
                StoreData();
                return !string.IsNullOrEmpty(_SavedInstance.Text) && _SavedInstance.IdSection.HasValue;
            }
        }

        private void InitRestore(Android.OS.Bundle savedInstanceState)
        {
            // A new start begins a new draft (one left through the drawer would edit its task);
            // a screen recreated by the system keeps its draft and the chosen section.
            if (_SavedInstance == null || savedInstanceState == null)
            {
                _SavedInstance = new TaskModel();
            }

            // Each extra below is checked in turn and may replace the draft, so with both
            // INTENT_ID and INTENT_TASK_ID present the later task wins.
            int id= this.Intent.GetIntExtra(INTENT_ID, -1);

            if (id > -1)
            {
                _SavedInstance = new TaskModel(Core.Context.Task.Load(id));
            }

            int idTask = this.Intent.GetIntExtra(INTENT_TASK_ID, -1);

            if (idTask > -1)
            {
                _SavedInstance = new TaskModel(Core.Context.Task.Load(idTask));
                IsFromTimeframeEdit = true;
            }

            // A default section only preselects and can still be changed; the fixed section below
            // also locks it via IsFromTimeframeEdit.
            int idSection = this.Intent.GetIntExtra(INTENT_DEFAULT_SECTION, -1);
            if (idSection > -1)
            {
                SetFilterSection(idSection);
            }

            idSection = this.Intent.GetIntExtra(INTENT_FIXEDSECTION, -1);
            if (idSection > -1)
            {
                SetFilterSection(Core.Context.Section.Load(idSection).Id.Value);
                IsFromTimeframeEdit = true;
            }
            
            HasDirectAssignment= this.Intent.GetBooleanExtra(INTENT_DIRECT_ASSIGNMENT, true);
        }

        private void SetFilterSection(int idSection)
        {
            // Sets both id and display text on the draft; Id.Value throws if the loaded section
            // has no id.
            _FilterSection = Core.Context.Section.Load(idSection);
            _SavedInstance.IdSection = _FilterSection.Id.Value;
            _SavedInstance.SectionText = _FilterSection.Bezeichnung;
        }

        private void StoreData()
        {
            // Single throws unless the form holds exactly one Memo entry and one Text entry; a
            // null Value is stored as null.
            _SavedInstance.Notice = (viewManager.ViewCreator.Items.Single(x => x.EntryType == EntryType.Memo) as Entry).Value?.ToString();
            _SavedInstance.Text = (viewManager.ViewCreator.Items.Single(x => x.EntryType == EntryType.Text) as Entry).Value?.ToString();
        }

        private void InitContent()
        {
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().GetTaskEdit(_SavedInstance));
            // Any action other than ItemSelected on the recurring switch sets Recurring to false.
            // The handler sits on a fresh ViewCreator each rebuild, so it never stacks.
            viewManager.ViewCreator.OnActionTriggered += (triggeredItem, action) =>
            {
                var entry = triggeredItem as Entry;
                if (entry != null && entry.EntryType== EntryType.RecurringSwitch)
                {
                    _SavedInstance.Recurring = action == TriggerAction.ItemSelected;
                }
            };

            var lstContent = FindViewById<ListView>(Resource.Id.lstContent);
            lstContent.Adapter = viewManager.Adapter;
            // InitContent runs in OnCreate and again in every OnResume on the same list and
            // button, so without removal the handlers would pile up and fire several times.
            lstContent.ItemClick -= ListView_ItemClick;
            lstContent.ItemClick += ListView_ItemClick;

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry != null)
            {
                if (entry.EntryType == EntryType.Section && IsFromTimeframeEdit == false)
                {
                    // Typed text is stored first because the return rebuilds the form from the
                    // draft.
                    StoreData();
                    SectionSelection.Start(this, typeof(TaskEdit));
                }
            }
        }

        public override void OnBackPressed()
        {
            // Dropping the draft here means leaving by back discards unsaved input.
            _SavedInstance = null;
            base.OnBackPressed();
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            if (IsValid == false)
            {
                Toast.MakeText(this, "Lebensbereichauswahl und Bezeichnung sind Pflichtfelder!", ToastLength.Long).Show();
                return;
            }
            // A fresh task is used unless the draft carries an id, in which case the stored task
            // is loaded and overwritten.
            var task = Core.Context.Task.New();
            if (_SavedInstance.Id.HasValue)
            {
                task = Core.Context.Task.Load(_SavedInstance.Id.Value);
            }
            task = _SavedInstance.Transfer(task, Core.Context.Section.Load(_SavedInstance.IdSection.Value));
            // The draft is cleared before saving, so a later start opens a new draft.
            _SavedInstance = null;
            task = Core.Context.Task.Save(task);
            if (IsFromTimeframeEdit == true && HasDirectAssignment)
            {
                // Save's result is handed on so the timeframe screens get the stored task;
                // TaskSelection is told to close when it resumes.
                TimeframeEdit.SetTaskForAssignment(task);
                Melsalor.Activities.TimeframeTemplateEdit.SetTaskForAssignment(task);
                TaskSelection.ForceCloseOnResume();
                Finish();
            }
            else
            {
                Finish();
            }
        }    

        /// <summary>
        /// Does nothing without a draft. Only the id changes here; the name follows in InitColor.
        /// </summary>
        public static void SetSection(int idSection)
        {
            if (_SavedInstance != null)
            {
                _SavedInstance.IdSection = idSection;
            }
        }

        /// <summary>
        /// With directAssignment false the task is saved but not handed to the timeframe screens.
        /// </summary>
        public static void StartFromTimeframeEdit(Activity context, int taskId, bool directAssignment= true)
        {
            var intent = new Intent(context, typeof(TaskEdit));
            intent.PutExtra(INTENT_TASK_ID, taskId);
            intent.PutExtra(INTENT_DIRECT_ASSIGNMENT, directAssignment);
            context.StartActivity(intent);
        }

        /// <summary>
        /// The section becomes fixed: it cannot be changed in the form, and timeframe mode is on.
        /// </summary>
        public static void StartFromTimeframeEdit(Activity context, Section item)
        {
            var intent = new Intent(context, typeof(TaskEdit));
            intent.PutExtra(INTENT_FIXEDSECTION, item.Id.Value);
            context.StartActivity(intent);
        }


        public static void StartWithSection(Activity context, int idSection)
        {
            var intent = new Intent(context, typeof(TaskEdit));
            intent.PutExtra(INTENT_DEFAULT_SECTION, idSection);
            context.StartActivity(intent);
        }

        /// <summary>
        /// Opens the stored task with this id for editing.
        /// </summary>
        public static void Start(Activity context, int idTask)
        {
            var intent = new Intent(context, typeof(TaskEdit));
            intent.PutExtra(INTENT_ID, idTask);
            context.StartActivity(intent);
        }

        public static void Start(Activity context)
        {
            var intent = new Intent(context, typeof(TaskEdit));
            context.StartActivity(intent);
        }
    }
}
