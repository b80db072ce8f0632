/*
 * Edits one model-week slot through a static TimeframeModel that outlives this activity while the
 * selection screens run. Start clears it, InitRestore fills it once from a stored template or from
 * the given begin and end, and the static setters change it from other screens. Each OnResume adds
 * a pending task, then rebuilds the toolbar colour, the list and the title from the model. Row
 * clicks dispatch on the entry type. The floating button checks the required fields, copies the
 * model onto a loaded or new template of the active week, saves it and clears the static state, as
 * a confirmed back or delete does too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;

using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.TimeframeUI;
using Melsalor.Service;

using Ixvirio.Model;

using UI = Melsalor.Adapters.FormularBuilder.TemplateUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// Edit screen for one slot of the model week. Like TimeframeEdit, the state being edited lives
    /// in the static _SavedInstance, and the selection screens write back through the static
    /// setters below; each setter does nothing while no slot is being edited.
    /// </summary>
    [Activity(
        Label = "Musterwoche",
        Icon = "@drawable/Icon",
        WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class TimeframeTemplateEdit : BaseActivity
    {
        /// ========================================
        #region VARIABLES & CONSTANTS

        private readonly Dictionary<DayOfWeek, string> DAYS_OF_WEEK = new Dictionary<DayOfWeek, string>
        {
            {DayOfWeek.Monday, "Montag"},
            {DayOfWeek.Tuesday, "Dienstag"},
            {DayOfWeek.Wednesday, "Mittwoch"},
            {DayOfWeek.Thursday, "Donnerstag"},
            {DayOfWeek.Friday, "Freitag"},
            {DayOfWeek.Saturday, "Samstag"},
            {DayOfWeek.Sunday, "Sonntag"}
        };

        // Row ids of TemplateUI.Layout.Get, by their position in TemplateUI.EntryType.
        private const int SectionEntryType = (int)UI.EntryType.Lebensbereich;
        private const int DurationEntryType = (int)UI.EntryType.Uhrzeit;
        private const int AimEntryType = (int)UI.EntryType.Vorsatz;
        private const int BarrierEntryType = (int)UI.EntryType.Stolperstein;
        private const int TaskAddEntryType = (int)UI.EntryType.Hinzufügen;
        private const int TaskEntryType = (int)UI.EntryType.SortableTask;
        private const int DeleteEntryType = (int)UI.EntryType.Delete;

        /// <summary>
        /// Intent extra keys. The id and the start/end pair are alternatives: InitRestore looks at
        /// the id first and reads start and end only when no id of 0 or more was given.
        /// </summary>
        private const string INTENT_ID = "Selected";
        private const string INTENT_SOURCE = "Source";
        private const string INTENT_START = "Start";
        private const string INTENT_END = "End";

        /// <summary>
        /// Replaced on every InitContent; ListView_ItemClick reads the rows of the current one.
        /// </summary>
        private ViewManager<BaseEntry, BaseEntry> viewManager;

        #endregion


        /// ========================================
        #region INTENT METHODS

        /// <summary>
        /// Opens the stored slot with the given id.
        /// </summary>
        public static void Start(Activity context, int idTemplate, Type source)
        {
            Intent intent = new Intent(context, typeof(TimeframeTemplateEdit));
            intent.PutExtra(INTENT_ID, idTemplate);
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);

            // Cleared first because InitRestore keeps any existing model, so without this a slot
            // left over from an earlier open would be shown instead of this template.
            TimeframeTemplateEdit.ResetInstance();

            context.StartActivity(intent);
        }

        /// <summary>
        /// Opens a new slot from begin to end; the weekday is the one of begin.
        /// </summary>
        public static void Start(Activity context, DateTime start, DateTime end, Type source)
        {
            Intent intent = new Intent(context, typeof(TimeframeTemplateEdit));
            intent.PutExtra(INTENT_START, Util.ConvertDatetime(start));
            intent.PutExtra(INTENT_END, Util.ConvertDatetime(end));
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);

            TimeframeTemplateEdit.ResetInstance();

            context.StartActivity(intent);
        }

        #endregion


        /// ========================================
        #region METHODS (OVERRIDES)

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Edit);

            // Must run before OnResume, whose Init methods all dereference _SavedInstance; Android
            // calls OnCreate before OnResume.
            InitRestore();
            InitFrame();
            InitActionButton(Resource.Drawable.fea_checkfinal, true);
        }

        /// <summary>
        /// The form is rebuilt from the model on every resume, so the choices made on the
        /// selection screens show.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Runs before InitContent so a task chosen on another screen is already in the model
            // when the list is rebuilt.
            InitAssignment();
            InitColor();
            InitContent();
            InitTitle();
        }

        public override void OnBackPressed()
        {
            // Only the yes branch drops the changes and leaves; the no branch keeps the screen and
            // the model as they are.
            DialogService.GetInstance().CreateYesNo(this, "Möchten Sie zurückgehen ohne zu speichern?", delegate {
                TimeframeTemplateEdit.ResetInstance();
                base.OnBackPressed();
            }, delegate { });
        }

        #endregion


        /// ========================================
        #region METHODS

        private void InitRestore()
        {
            // An existing model means this edit is already under way (for example after the
            // activity was recreated), so its changes are kept rather than reloaded.
            if (_SavedInstance != null)
                return;

            int idTemplate = Intent.GetIntExtra(INTENT_ID, -1);
            // A missing id extra gives -1 and falls through to a new model; any id from 0 up is
            // loaded.
            if (idTemplate > -1)
            {
                _SavedInstance = new TimeframeModel(Core.Context.TimeframeTemplate.Load(idTemplate));
                return;
            }

            _SavedInstance = new TimeframeModel();

            string start = Intent.GetStringExtra(INTENT_START);
            string end = Intent.GetStringExtra(INTENT_END);
            // If either extra is missing, Start and End stay as the new TimeframeModel leaves
            // them, and Fab_Click refuses to save while either equals the default DateTime.
            if (!string.IsNullOrEmpty(start) && !string.IsNullOrEmpty(end))
            {
                _SavedInstance.Start = Util.ConvertDatetime(start);
                _SavedInstance.End = Util.ConvertDatetime(end);
            }
        }

        private void InitAssignment()
        {
            // A task picked or made on another screen is added once and then cleared.
            if (_TaskToAssign != null)
            {
                _SavedInstance.Add(new TaskClassAdapter(_TaskToAssign));
                _TaskToAssign = null;
            }
        }

        private void InitColor()
        {
            // A '#' is put in front, so Section.Value is expected to hold the colour code without
            // one; with no life area the toolbar keeps its colour.
            if (_SavedInstance.Section != null)
                SetToolbarColor("#" + _SavedInstance.Section.Value);
        }

        private void InitTitle()
        {
            // DAYS_OF_WEEK holds all seven DayOfWeek values, so the lookup cannot miss; a Start on
            // a Wednesday gives "Musterwoche Mittwoch".
            Title = string.Format("Musterwoche {0}", DAYS_OF_WEEK[_SavedInstance.Start.DayOfWeek]);
        }

        private void InitContent()
        {
            // A new ViewManager and ViewCreator are made on each call, so the handlers added below
            // attach to fresh objects and never stack.
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new UI.Layout()
                .SetSection(_SavedInstance.Section)
                .SetAim(_SavedInstance.Aim)
                .SetBarrier(_SavedInstance.Barrier)
                .SetDuration(_SavedInstance)
                .SetTasks(_SavedInstance)
                .Get(Settings.SimpleMode, Settings));
            viewManager.ViewCreator.OnActionTriggered += ViewCreator_OnActionTriggered;
            viewManager.ViewCreator.OnItemsSwapped += ViewCreator_OnItemsSwapped;

            var listView = FindViewById<ListView>(Resource.Id.ListView);
            listView.Adapter = viewManager.Adapter;
            // The list view and the button persist across calls (resume, task deletion), so each
            // handler is removed before it is added, keeping exactly one.
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        private void ViewCreator_OnItemsSwapped(object swapped, object with)
        {
            // Only Entry rows can be swapped; the model swaps its tasks by the rows' IdValue
            // strings.
            var a = swapped as Entry;
            var b = with as Entry;

            if (a != null && b != null)
                _SavedInstance.SwapTasks(a.IdValue, b.IdValue);
        }

        private void ViewCreator_OnActionTriggered(object triggeredItem, TriggerAction action)
        {
            var item = triggeredItem as Entry;
            if (item == null)
                return;

            // Task rows are matched to the model's values by comparing Id.ToString() with IdValue;
            // with no match nothing changes. InitContent runs afterwards because this happens
            // outside OnResume and the row must disappear.
            if (item.EntryType == TaskEntryType && action == TriggerAction.ItemDeleted)
            {
                var value = _SavedInstance.TextValues.FirstOrDefault(x => x.Id.ToString() == item.IdValue);
                if (value == null)
                    return;

                _SavedInstance.Remove(value);
                InitContent();
            }
            else if (item.EntryType == DeleteEntryType && action == TriggerAction.ItemDeleted)
                Delete();
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes ViewCreator.Items, so the adapter has to show the rows in that
            // same order.
            var entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;
            if (entry == null)
                return;

            if (entry.EntryType == SectionEntryType)
                ClickSection();

            else if (entry.EntryType == DurationEntryType)
                TimeSelection.Start(this, _SavedInstance.Start, _SavedInstance.End, false);

            else if (entry.EntryType == AimEntryType)
                ClickAim();

            else if (entry.EntryType == BarrierEntryType)
                ClickBarrier();

            else if (entry.EntryType == TaskAddEntryType)
                ClickTaskAdd();

            else if (entry.EntryType == TaskEntryType)
                TaskEdit.StartFromTimeframeEdit(this, int.Parse(entry.IdValue), true);

            else if (entry.EntryType == DeleteEntryType)
                Delete();
        }

        private void ClickSection()
        {
            // Changing the life area drops the tasks already chosen, so the user confirms first.
            if (_SavedInstance.TextValues.Any())
            {
                // The tasks are cleared only when the user confirms, before the selection opens;
                // SetSection clears them again once a life area is picked. Choosing no leaves
                // everything unchanged.
                DialogService.GetInstance().CreateYesNo(this, "Beim Wechsel des Lebensbereich werden die vorhandenen Aktivitäten wieder freigegeben.", delegate
                {
                    _SavedInstance.ClearTextValues();
                    SectionSelection.Start(this, typeof(TimeframeTemplateEdit));
                }, delegate { });
            }
            else
                SectionSelection.Start(this, typeof(TimeframeTemplateEdit));
        }

        private void ClickAim()
        {
            // Aims are offered per life area, so a life area must be chosen first; ClickBarrier
            // follows the same rule.
            if (_SavedInstance.Section != null)
                AimSelection.Start(this, typeof(TimeframeTemplateEdit), _SavedInstance.Section.Id);
            else
                Toast.MakeText(this, "Zur Zuweisung des Vorsatzes wird ein ausgewählter Lebensbereich benötigt.", ToastLength.Long).Show();
        }

        private void ClickBarrier()
        {
            if (_SavedInstance.Section != null)
                BarrierSelection.Start(this, typeof(TimeframeTemplateEdit), _SavedInstance.Section.Id);
            else
                Toast.MakeText(this, "Zur Zuweisung des Stolpersteins wird ein ausgewählter Lebensbereich benötigt.", ToastLength.Long).Show();
        }

        /// <summary>
        /// Needs a life area. It opens TaskSelection when any stored task, of any life area, is
        /// neither deleted nor in use, and otherwise TaskEdit for a new task of the current life
        /// area.
        /// </summary>
        private void ClickTaskAdd()
        {
            if (_SavedInstance.Section == null)
            {
                Toast.MakeText(this, "Zur Zuweisung einer Aktivität wird ein ausgewählter Lebensbereich benötigt.", ToastLength.Long).Show();
                return;
            }

            // Without a free task the user goes straight to making a new one for this life area.
            if (Core.Context.Task.Load().Any(x => !x.Deleted && !x.IsInUse))
                TaskSelection.Start(this, typeof(TimeframeTemplateEdit), _SavedInstance.Section.Id);
            else
                TaskEdit.StartFromTimeframeEdit(this, Core.Context.Section.Load(_SavedInstance.Section.Id));
        }

        private void Delete()
        {
            // A null Id means the slot was never saved, so there is nothing to delete; both the
            // delete row and its delete action end up here.
            if (_SavedInstance.Id == null)
            {
                Toast.MakeText(this, "Die Vorlage wurde noch nicht angelegt.", ToastLength.Short).Show();
                return;
            }

            DialogService.GetInstance().CreateYesNo(this, "Möchten Sie die Vorlage wirklich löschen?", delegate
            {
                // The stored template is deleted and the unsaved model dropped together, then the
                // screen closes without saving.
                Core.Context.TimeframeTemplate.Delete(_SavedInstance.Id.Value);
                TimeframeTemplateEdit.ResetInstance();
                Finish();
            }, delegate { });
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            // Life area, start and end are required; aim, obstacle and tasks are optional. A
            // default DateTime counts as "not set".
            if (_SavedInstance.Section == null || _SavedInstance.Start == new DateTime() || _SavedInstance.End == new DateTime())
            {
                Toast.MakeText(this, "Lebensbereichauswahl und Uhrzeit sind Pflichtfelder!", ToastLength.Long).Show();
                return;
            }

            // A known id reloads the stored template, so fields that Transfer leaves alone keep
            // their stored values; otherwise a new template is made for the active week template.
            var template = _SavedInstance.Id.HasValue
                ? Core.Context.TimeframeTemplate.Load(_SavedInstance.Id.Value)
                : Core.Context.TimeframeTemplate.New(Core.Context.WeekTemplate.LoadActive());

            // The result of Transfer is used from here on, whether or not it is the same object.
            template = _SavedInstance.Transfer(template);

            // Transfer sets the ids only. A loaded slot that has already resolved its life area,
            // aim or obstacle writes those back over the ids when saved, so they are set too.
            template.Section = Core.Context.Section.Load(template.SectionId);
            // An id of 0 means "none", so null is stored instead of loading id 0.
            template.Aim = template.AimId == 0 ? null : Core.Context.Aim.Load(template.AimId);
            template.Barrier = template.BarrierId == 0 ? null : Core.Context.Barrier.Load(template.BarrierId);
            // Tasks are loaded in the order of TextValues, so any order set through row swaps is
            // what gets saved.
            template.Tasks = _SavedInstance.TextValues.Select(x => Core.Context.Task.Load(x.Id)).ToList();

            Core.Context.TimeframeTemplate.Save(template);

            // Cleared after saving so the static setters do nothing until the next edit starts.
            TimeframeTemplateEdit.ResetInstance();
            Finish();
        }

        #endregion


        /// ========================================
        #region METHODS (Setter)

        /// <summary>
        /// The tasks already chosen for the slot being edited; null when none is edited.
        /// </summary>
        public static IEnumerable<ITextValue> GetAssignedTasks()
        {
            return _SavedInstance?.TextValues;
        }

        public static void SetDateTime(DateTime start, DateTime end)
        {
            if (_SavedInstance != null)
            {
                _SavedInstance.Start = start;
                _SavedInstance.End = end;
            }
        }

        /// <summary>
        /// The tasks, aim and obstacle belong to the old life area, so they are cleared.
        /// </summary>
        public static void SetSection(int idSection)
        {
            if (_SavedInstance != null)
            {
                // DefaultEvaluation is taken from the new life area, replacing any earlier value.
                var section = Core.Context.Section.Load(idSection);
                _SavedInstance.Section = new SectionClassAdapter(section);
                _SavedInstance.DefaultEvaluation = section.DefaultEvaluate;
                _SavedInstance.ClearTextValues();
                _SavedInstance.Aim = null;
                _SavedInstance.Barrier = null;
            }
        }

        public static void SetAim(int idAim)
        {
            if (_SavedInstance != null)
                _SavedInstance.Aim = new AimClassAdapter(Core.Context.Aim.Load(idAim));
        }

        public static void SetBarrier(int idBarrier)
        {
            if (_SavedInstance != null)
                _SavedInstance.Barrier = new BarrierClassAdapter(Core.Context.Barrier.Load(idBarrier));
        }

        /// <summary>
        /// The task is added when the screen resumes.
        /// </summary>
        public static void SetTaskForAssignment(Task item)
        {
            // A task is kept only while a slot is being edited; one chosen after ResetInstance is
            // dropped.
            if (_SavedInstance != null)
                _TaskToAssign = item;
        }

        /// <summary>
        /// Drops all unsaved changes.
        /// </summary>
        public static void ResetInstance()
        {
            // Both fields are cleared together so a pending task cannot attach to the next slot
            // that is opened.
            _SavedInstance = null;
            _TaskToAssign = null;
        }

        #endregion


        /// ========================================
        #region PRIVATE

        private static TimeframeModel _SavedInstance = null;

        /// <summary>
        /// Static like _SavedInstance, so it survives while other screens run and is shared by
        /// every instance of this screen; only one slot is edited at a time.
        /// </summary>
        private static Task _TaskToAssign = null;

        #endregion
    }
}
