/*
 * Runs the screen for creating or editing one timeframe. It shows the timeframe's fields as a list
 * of entries, opens other screens to pick them, and on the floating button writes the timeframe,
 * its task assignments and its notification through Core.Context. All edit state lives in the
 * static _SavedInstance model and _TaskToAssign, so it lasts while other screens are in front and
 * can be changed through the public static setters. Each Start overload clears that state before
 * launching. OnCreate fills an empty model from the intent extras, and both OnCreate and OnResume
 * rebuild the list from the model. Save and delete run inside an ActionProcessor that closes the
 * screen when done, for save only on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.TimeframeUI;
using Melsalor.Help;
using Melsalor.Service;
using Melsalor.Services;

using Ixvirio.Model;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using UI = Melsalor.Adapters.FormularBuilder.TimeframeUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// Locked to portrait. AdjustPan moves the window so a focused input stays visible above the
    /// soft keyboard, instead of resizing the layout.
    /// </summary>
    [Activity(
        Label = "Erfassung", 
        Icon = "@drawable/Icon"
        , WindowSoftInputMode=SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class TimeframeEdit : BaseActivity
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

        /// <summary>
        /// Entry.EntryType is compared as an int, so each EntryType value the screen reacts to is
        /// kept here as an int constant.
        /// </summary>
        private const int SectionEntryType = (int)EntryType.Lebensbereich;
        private const int DurationEntryType = (int)EntryType.Uhrzeit;
        private const int AimEntryType = (int)EntryType.Vorsatz;
        private const int BarrierEntryType = (int)EntryType.Stolperstein;
        private const int TaskAddEntryType = (int)EntryType.Hinzufügen;
        private const int RecurrenceEntryType = (int)EntryType.Wiederholung;
        private const int EvaluateEntryType = (int)EntryType.Bewerten;
        private const int TaskEntryType = (int)EntryType.SortableTask;
        private const int DeleteEntryType = (int)EntryType.Delete;
        private const int ReminderDurationEntryType = (int)EntryType.ReminderTimeframe;

        /// <summary>
        /// Rebuilt on every InitContent call. It builds the rows from the current model and raises
        /// the row action and swap events handled below.
        /// </summary>
        private ViewManager<BaseEntry, BaseEntry> viewManager;
        private ListView _ListView = null;
        private FloatingActionButton _ActionButton = null;

        /// <summary>
        /// Holds the last finger Y seen by the touch handler. 0 means no Y is recorded yet; touch
        /// down and up reset it to 0.
        /// </summary>
        private int _LastPosition = -1;
        private bool _IsPressed = false;
        /// <summary>
        /// Makes the introduction guide show at most once for each activity object, even though
        /// InitContent runs on every resume.
        /// </summary>
        private bool _guideShown = false;

        /// <summary>
        /// Shared by save and by OnCreate and OnResume. Save creates it again if it is null,
        /// because it can run before either of them has.
        /// </summary>
        private ActionProcessor _actionProcessor = null;
        /// <summary>
        /// Taken while a row action changes the model, so two row actions on this screen do not
        /// change it at the same time.
        /// </summary>
        private object _savedInstanceLock = new Object();

        /// <summary>
        /// Kept as a field so that Delete(Timeframe, bool) can report a failure through the
        /// processor that is running it.
        /// </summary>
        private ActionProcessor deleteActionProcessor = null;

        public DialogService Dialog
        {
            get
            {
                // Returns the shared DialogService instance on every call; the property itself
                // keeps no state.
                return DialogService.GetInstance();
            }
        }

        public bool IsValid
        {
            get
            {
                // With no model there is nothing to check. The getter then shows an error toast as
                // a side effect and reports the timeframe as invalid.
                if (_SavedInstance == null)
                {
                    Toast.MakeText(this, "Es ist ein unerwarteter Fehler aufgetreten. Bitte Fehlercode #1 über die Feedback Funktion melden.", ToastLength.Long).Show();
                    return false;
                }

                // A timeframe needs a section and both times set. An unset time equals
                // default(DateTime), so a model whose Start or End was never set fails here.
                return _SavedInstance.Section != null && _SavedInstance.Start != new DateTime() && _SavedInstance.End != new DateTime();
                
            }
        }

        #endregion


        /// ========================================
        #region INTENT EXTRAS

        private const string INTENT_ID = "Selected";
        private const string INTENT_SOURCE = "Source";
        private const string INTENT_START = "Start";
        private const string INTENT_END = "End";


        #endregion


        /// ========================================
        #region INTENT METHODS

        /// <summary>
        /// Create an instance and set some extras
        /// </summary>
        /// <param name="context">Context of the calling activity</param>
        /// <param name="idTimeframe">Id of the timeframe that should be opened</param>
        public static void Start(Context context, int idTimeframe, Type source)
        {
            // Opens an existing timeframe by id. The caller's type is stored as its Core.Sources
            // value, which InitRestore reads back.
            Intent intent = new Intent(context, typeof(TimeframeEdit));
            intent.PutExtra(INTENT_ID, idTimeframe);
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);

            // Clears the shared model and any pending task before launching, so nothing left from
            // an earlier edit carries over.
            TimeframeEdit.ResetInstance();

            context.StartActivity(intent);
        }

        public static void Start(Context context, int idTimeframe)
        {
            // Same as the overload above but without a source extra, so InitRestore leaves _Source
            // as it is.
            Intent intent = new Intent(context, typeof(TimeframeEdit));
            intent.PutExtra(INTENT_ID, idTimeframe);

            TimeframeEdit.ResetInstance();

            context.StartActivity(intent);
        }

        /// <summary>
        /// Create an instance (new, ID not set) and set some extras
        /// </summary>
        /// <param name="context">Context of the calling activity</param>
        /// <param name="start">Start of the new timeframe</param>
        /// <param name="end">End of the new timeframe</param>
        public static void Start(Context context, DateTime start, DateTime end, Type source)
        {
            // Starts a new timeframe for a given time range. The times are passed as strings from
            // Util.ConvertDatetime, and InitRestore converts them back.
            Intent intent = new Intent(context, typeof(TimeframeEdit));
            intent.PutExtra(INTENT_START, Util.ConvertDatetime(start));
            intent.PutExtra(INTENT_END, Util.ConvertDatetime(end));
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);

            TimeframeEdit.ResetInstance();

            context.StartActivity(intent);
        }

        /// <summary>
        /// Create an instance (new, ID not set)
        /// </summary>
        /// <param name="context">Context of the calling activity</param>
        public static void Start(Context context)
        {
            // Opens a blank new timeframe. With ClearTop, an existing TimeframeEdit in the task is
            // brought up and the activities above it are closed, rather than a second one being
            // stacked on top.
            Intent intent = new Intent(context, typeof(TimeframeEdit));
            intent.AddFlags(ActivityFlags.ClearTop);

            TimeframeEdit.ResetInstance();

            context.StartActivity(intent);
        }

        #endregion


        /// ========================================
        #region METHODS (OVERRIDES)

        protected override void OnCreate(Bundle savedInstanceState) 
        {
            // A new screen clears the static state first, so it starts from an empty model, or from
            // the one named by the intent extras that InitRestore reads. A screen the system
            // re-creates (savedInstanceState set) goes on with the model and task it left.
            if (savedInstanceState == null)
                TimeframeEdit.ResetInstance();

            // Created before base.OnCreate so that any code running during base setup already
            // finds a processor.
            if (_actionProcessor == null)
                _actionProcessor = new ActionProcessor(this);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Edit);

            // The model is still set when the system re-creates the screen, so it is only filled
            // from the intent when it is empty.
            if (TimeframeEdit._SavedInstance == null)
                InitRestore();

            // This order matters. InitAssignment adds any pending task before InitContent builds
            // the rows from the model, and InitTitle needs the model's Start.
            InitAssignment();
            InitFrame();
            InitColor();

            InitContent();
            InitTitle();
            InitActionButton(Resource.Drawable.fea_checkfinal, true);
        }

        private void InitGuides()
        {
            // Returns at once after the first call on this activity. The guide itself shows only
            // while the shared guidance settings do not yet mark it as used.
            if (_guideShown)
                return;

            _guideShown = true;

            if (!Settings.GuidanceState.IsGuideAlreadyUsed(Guidance.TimeframeIntroduction))
            {
                // Points the showcase at the header view. Its button hides it and records the
                // guide as shown, so later screens skip it.
                var showcaseView = SharpShowcaseView.ShowcaseView.InsertShowcaseView(new SharpShowcaseView.Targets.ViewTarget(FindViewById(Resource.Id.header)), this);
                showcaseView.SetText("Hinweis", Settings.GuidanceState.GetText(Guidance.TimeframeIntroduction));
                showcaseView.OverrideButtonClick(delegate
                {
                    showcaseView.Hide();
                    Settings.SetGuidanceShown(Guidance.TimeframeIntroduction);
                });
            }
        }

        private void InitTitle()
        {
            // The title is the German weekday name from DAYS_OF_WEEK plus the short date. For
            // example, a Start on a Monday gives "Montag" followed by that date. It needs a
            // non-null model.
            Title = string.Format("{0} {1}", DAYS_OF_WEEK[_SavedInstance.Start.DayOfWeek], _SavedInstance.Start.ToShortDateString());
        }

        private void InitColor()
        {
            // The section's Value is prefixed with "#" and passed as the toolbar colour. With no
            // section, the toolbar keeps its colour.
            if (_SavedInstance != null && _SavedInstance.Section != null)
                SetToolbarColor("#" + _SavedInstance.Section.Value);
        }

        private void InitRestore()
        {
            // A new model starts with the reminder lead time from Settings. An id extra below
            // replaces this model completely.
            if (TimeframeEdit._SavedInstance == null)
            {
                TimeframeEdit._SavedInstance = new TimeframeModel();
                TimeframeEdit._SavedInstance.ReminderDurationMinutes = Settings.DefaultTimeframeReminder;
            }

            //Instance to edit
            int timeframeID = Intent.GetIntExtra(INTENT_ID, -1);
            // The id extra defaults to -1, so only an id of 0 or more loads a stored timeframe
            // into a fresh model.
            if (timeframeID > -1)
                TimeframeEdit._SavedInstance = new TimeframeModel(Core.Context.Timeframe.Load(timeframeID));

            //Creating by browsing timeboxscreen
            string startDatetime = Intent.GetStringExtra(INTENT_START);
            string endDatetime = Intent.GetStringExtra(INTENT_END);
            // Both time extras must be present and non-empty. They then override the model's Start
            // and End, even on a model loaded by id.
            if (!string.IsNullOrEmpty(startDatetime) && !string.IsNullOrEmpty(endDatetime))
            {
                TimeframeEdit._SavedInstance.Start = Util.ConvertDatetime(startDatetime);
                TimeframeEdit._SavedInstance.End = Util.ConvertDatetime(endDatetime);
            }

            //Get the source for later navigation after save    
            int sourceIndex = Intent.GetIntExtra(INTENT_SOURCE, -1);
            // The extra holds the value Core.Sources maps the caller's type to. It is read back as
            // a position with ElementAt, and the key found there becomes _Source.
            if (sourceIndex > -1)
                TimeframeEdit._Source = Core.Sources.ElementAt(sourceIndex).Key;
        }

        private void InitAssignment()
        {
            // A task handed over through SetTaskForAssignment is added to the model once. Clearing
            // it keeps the next OnResume from adding it again.
            if (TimeframeEdit._TaskToAssign != null)
            {
                TimeframeEdit._SavedInstance.Add(new TaskClassAdapter(TimeframeEdit._TaskToAssign));
                TimeframeEdit._TaskToAssign = null;
            }
        }

        private void InitContent()
        {
            // The layout builder takes every field from the model. When Evaluate has no value yet,
            // the section's DefaultEvaluation is shown instead.
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new UI.Layout()
                .SetSection(_SavedInstance.Section)
                .SetAim(_SavedInstance.Aim)
                .SetBarrier(_SavedInstance.Barrier)
                .SetBarrierWithSolution(_SavedInstance.BarrierWithSolution)
                .SetRecurrence(_SavedInstance.Recurrence)
                .SetDuration(_SavedInstance)
                .SetTasks(_SavedInstance)
                .SetEvaluation(_SavedInstance.Evaluate.HasValue ? _SavedInstance.Evaluate.Value : _SavedInstance.DefaultEvaluation)
                .SetReminderDuration(_SavedInstance.ReminderDurationMinutes)
                .Get(Settings.SimpleMode, Settings));
            // A new ViewManager is built on each call, so these handlers are attached to its new
            // ViewCreator each time.
            viewManager.ViewCreator.OnActionTriggered += ViewManager_ViewCreator_OnActionTriggered;
            viewManager.ViewCreator.OnItemsSwapped += ViewManager_ViewCreator_OnItemsSwapped;


            _ListView = FindViewById<ListView>(Resource.Id.ListView);
            _ListView.Adapter = viewManager.Adapter;
            // Each handler is removed before it is added. The list and button live through several
            // InitContent calls, and this keeps each handler attached just once.
            _ListView.ItemClick -= ListView_ItemClick;
            _ListView.ItemClick += ListView_ItemClick;
            _ListView.Touch -= _ListView_Touch;
            _ListView.Touch += _ListView_Touch;

            _ActionButton = FindViewById<FloatingActionButton>(Resource.Id.fab);
            if (_ActionButton != null)
            {
                _ActionButton.Click -= Fab_Click;
                _ActionButton.Click += Fab_Click;
            }

            // Called from here so the guide can target the header view after the content view is
            // set.
            InitGuides();
        }

        private void ViewManager_ViewCreator_OnItemsSwapped(object swapped, object with)
        {
            var a = swapped as Entry;
            var b = with as Entry;

            // Only a swap between two Entry rows changes the model. It swaps the tasks by their
            // IdValue so the model's order follows the list.
            if (a != null && b != null)
                _SavedInstance.SwapTasks(a.IdValue, b.IdValue);
        }

        private void ViewManager_ViewCreator_OnActionTriggered(object triggeredItem, TriggerAction action)
        {
            lock (_savedInstanceLock)
            {
                var item = triggeredItem as Entry;
                if (item != null)
                {
                    // Any action on the evaluation row other than ItemSelected sets Evaluate to
                    // false. So deselecting records an explicit "no" rather than leaving it unset.
                    if (item.EntryType == EvaluateEntryType)
                    {
                        _SavedInstance.Evaluate = action == TriggerAction.ItemSelected;
                        return;
                    }

                    if (item.EntryType == ReminderDurationEntryType)
                    {
                        int convertedDuration = 0;
                        // A missing or non-numeric value gives 0 minutes. For example, "30" gives
                        // 30 and "abc" gives 0.
                        _SavedInstance.ReminderDurationMinutes = item.Value != null ? (int.TryParse(item.Value.ToString(), out convertedDuration) ? convertedDuration : 0) : 0;
                        return;
                    }

                    // Task rows react only to deletion. Other actions on them, and entries of any
                    // other type, fall through unchanged.
                    if (item.EntryType == TaskEntryType)
                    {
                        if (action == TriggerAction.ItemDeleted)
                        {
                            // The model's task ids are numbers and the row id is a string, so each
                            // id is turned into a string before comparing. If the task is not in
                            // the model, nothing changes.
                            var value = _SavedInstance.TextValues.FirstOrDefault(x => x.Id.ToString() == item.IdValue);
                            if (value == null)
                                return;

                            _SavedInstance.Remove(value);
                            // Only the deleted task entry is removed. Entries that are not of type
                            // Entry, and all other entries, are kept in their order; the aim and
                            // obstacle rows may carry the same id, so the row type is compared too.
                            viewManager.ViewCreator.Items = new List<BaseEntry>(viewManager.ViewCreator.Items.Where(x => !(x is Entry) || (x as Entry).EntryType != TaskEntryType || (x as Entry).IdValue != item.IdValue));
                            // The adapter is told the rows changed, so the removed task disappears
                            // from the list.
                            viewManager.Adapter.NotifyDataSetChanged();
                        }
                    }
                    else if (item.EntryType == DeleteEntryType)
                        Delete();
                }
            }
        }

        #endregion


        /// ========================================
        #region METHODS

        private void _ListView_Touch(object sender, View.TouchEventArgs e)
        {
            // Forwards the touch to the list first, so it still scrolls. The code below only
            // decides whether the floating button is shown.
            _ListView.OnTouchEvent(e.Event);

            if (e.Event.Action == MotionEventActions.Down)
            {
                _IsPressed = true;
                _LastPosition = 0;
            }
            else if (e.Event.Action == MotionEventActions.Up)
            {
                _IsPressed = false;
                _LastPosition = 0;
            }
            else if (e.Event.Action == MotionEventActions.Move)
            {
                float currentY = e.Event.GetY();

                // The first move after touch down only records its Y. For example, a first move at
                // Y=200 stores 200; a move to 180 then hides the button and stores 180; a move to
                // 230 shows it again.
                if (_LastPosition == 0) _LastPosition = (int)currentY;

                // Y grows as the finger moves down the screen. Moving down shows the button and
                // moving up hides it; an unchanged Y changes nothing.
                if (currentY > _LastPosition)
                {
                    _ActionButton.Show();
                    _LastPosition = (int)currentY;
                }
                else if (currentY < _LastPosition)
                {
                    _ActionButton.Hide();
                    _LastPosition = (int)currentY;
                }
            }
        }

        private void ListView_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            if (_ListView.FirstVisiblePosition > _LastPosition)
                _ActionButton.Hide();
            else if (_ListView.FirstVisiblePosition < _LastPosition)
                _ActionButton.Show();

            _LastPosition = _ListView.FirstVisiblePosition;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes ViewCreator.Items directly, so the list must show exactly those
            // rows in that order. Rows that are not Entry objects do nothing when clicked.
            var entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;
            if (entry != null)
            {
                // Section, aim, barrier and add-task rows go through handlers that check for a
                // section first. Recurrence and time rows open their pickers at once; the time
                // picker gets the current Start and End.
                if (entry.EntryType == SectionEntryType)
                    ClickSection();

                else if (entry.EntryType == AimEntryType)
                    ClickAim();

                else if (entry.EntryType == BarrierEntryType)
                    ClickBarrier();

                else if (entry.EntryType == TaskAddEntryType)
                    ClickTaskAdd();

                else if (entry.EntryType == RecurrenceEntryType)
                    RecurrenceSelection.Start(this);

                else if (entry.EntryType == DurationEntryType)
                    TimeSelection.Start(this, _SavedInstance.Start, _SavedInstance.End, true);

                else if (entry.EntryType == DeleteEntryType)
                    Delete();

                else if (entry.EntryType == TaskEntryType)
                    TaskEdit.StartFromTimeframeEdit(this, int.Parse(entry.IdValue), true);
            }
        }

        /// <summary>
        /// Delete this timeframe from database
        /// </summary>
        private void Delete()
        {
            // Only a stored timeframe has an Id. For a new one, a toast explains there is nothing
            // to delete yet.
            if (TimeframeEdit._SavedInstance == null || TimeframeEdit._SavedInstance.Id == null)
            {
                Toast.MakeText(this, "Das Zeitfenster wurde noch nicht angelegt.", ToastLength.Short).Show();
                return;
            }

            Dictionary<string, string> properties = new Dictionary<string, string>();
            try
            {
                // The delete runs only after the user confirms. Declining does nothing.
                Dialog.CreateYesNo(this, "Möchten Sie das Zeitfenster wirklich löschen?", delegate {
                    deleteActionProcessor = new ActionProcessor(this)
                    .WithUiInteraction()
                    .WithMessage("Löschen");
                    // Closes the screen when the delete work ends, whether or not it ran.
                    deleteActionProcessor.Finish += (bool executed) =>
                    {
                        this.Finish();
                    };
                    deleteActionProcessor.WithAction(() =>
                    {
                        // The id is read again when the work runs, because the shared model may
                        // have been cleared after the dialog opened. An id of -1 or no stored
                        // timeframe ends the work with false.
                        int id = TimeframeEdit._SavedInstance?.Id ?? -1;
                        if (id == -1)
                            return false;
                        var existingTimeframe = Core.Context.Timeframe.Load(id);

                        if (existingTimeframe == null)
                            return false;

                        // The timeframe's notification is removed before its record is deleted.
                        // Passing false to Delete limits the delete to this single timeframe.
                        Core.Service.NotificationService.Remove(existingTimeframe);
                        Delete(existingTimeframe, false);

                        return true;
                    });
                    deleteActionProcessor.Run();
                }, delegate { });
            }
            catch (NullReferenceException)
            {            
                // The event is sent with an empty properties dictionary, so it only counts the
                // failure.
                Analytics.TrackEvent("TimeframeEdit@Delete@Exception", properties);
                Toast.MakeText(this, "Ein unerwarteter Fehler ist aufgetreten.", ToastLength.Long).Show();
            }

        }

        private void Delete(Timeframe tf, bool affectSeries)
        {
            // With nothing to delete, the error is logged and the user is shown an error code. The
            // whole cache is cleared and the screen closes.
            if (tf == null)
            {
                AppCenterLog.Error("TimeframeEdit::Delete", "tf == null!");
                Toast.MakeText(this, "Ein kritischer Fehler ist aufgetreten. Versuchen Sie es erneut oder wenden Sie sich an Ihren Coach mit dem Fehlercode #592", ToastLength.Long).Show();
                Ixvirio.Source.Android.Source.Cache.CacheManager.Instance().ClearAll();
                this.Finish();
                return;
            }

            try
            {
                //Release task which are in use, so they can be added to another timeframe
                foreach (var assignedTask in tf.Tasks)
                {
                    // Tasks with a null entry or null Task are skipped. Each released task is
                    // saved with IsInUse false before it leaves the timeframe.
                    if (assignedTask?.Task != null)
                    {
                        assignedTask.Task.IsInUse = false;
                        Core.Context.Task.Save(assignedTask.Task);
                        tf.Remove(assignedTask);
                    }
                }

                //Have to save before it is possible to delete
                Timeframe save = Core.Context.Timeframe.Save(tf, true, affectSeries, true, false);
                // The delete is given the record returned by Save rather than tf itself.
                // affectSeries is passed to both calls, so the save and the delete cover the same
                // timeframes.
                Core.Context.Timeframe.Delete(save, true, affectSeries);
            }
            catch (Exception)
            {
                // Any failure in releasing, saving or deleting shows one toast through the running
                // processor, because this code runs inside its action.
                deleteActionProcessor?.SendToastThreadSafe("Das Zeitfenster konnte nicht gelöscht werden.", ToastLength.Long);
            }
        }

        private void ClickSection()
        {
            // A new section drops all assigned tasks. When tasks exist, the user confirms first,
            // and the tasks are cleared before the section picker opens. Declining keeps
            // everything.
            if (_SavedInstance.TextValues.Any())
            {
                Dialog.CreateYesNo(this, "Beim Wechsel des Lebensbereich werden die vorhandenen Aktivitäten wieder freigegeben.", delegate 
                {
                    TimeframeEdit._SavedInstance.ClearTextValues();
                    SectionSelection.Start(this, typeof(TimeframeEdit));
                }, delegate { });
            }
            else
                SectionSelection.Start(this, typeof(TimeframeEdit));
        }

        private void ClickAim()
        {
            // Aims are chosen within the current section, so the picker gets the section's id.
            // Without a section, a toast asks for one first.
            if (_SavedInstance.Section != null)
                AimSelection.Start(this, typeof(TimeframeEdit), _SavedInstance.Section.Id);
            else
                Toast.MakeText(this, "Zur Zuweisung des Vorsatzes wird ein ausgewählter Lebensbereich benötigt.", ToastLength.Long).Show();
        }

        private void ClickBarrier()
        {
            // Same rule as for aims: barriers are picked within the chosen section.
            if (_SavedInstance.Section != null)
                BarrierSelection.Start(this, typeof(TimeframeEdit), _SavedInstance.Section.Id);
            else
                Toast.MakeText(this, "Zur Zuweisung des Stolpersteins wird ein ausgewählter Lebensbereich benötigt.", ToastLength.Long).Show();
        }

        private void ClickTaskAdd()
        {
            if (_SavedInstance.Section != null)
            {
                // If no free task exists (not deleted and not in use), the user goes straight to
                // creating a task for this section instead of an empty picker.
                if (Core.Context.Task.Load().Any(x => !x.Deleted && !x.IsInUse))
                    TaskSelection.Start(this, typeof(TimeframeEdit), _SavedInstance.Section.Id);
                else
                    TaskEdit.StartFromTimeframeEdit(this, Core.Context.Section.Load(_SavedInstance.Section.Id));
            }
            else
                Toast.MakeText(this, "Zur Zuweisung einer Aktivität wird ein ausgewählter Lebensbereich benötigt.", ToastLength.Long).Show();
        }

        public override void OnBackPressed()
        {
            // Leaving needs confirmation. On yes, the shared model is dropped so unsaved edits are
            // lost, then the normal back action runs. On no, the screen stays.
            DialogService.GetInstance().CreateYesNo(this, "Möchten Sie zurückgehen ohne zu speichern?", delegate {
                _SavedInstance = null;
                base.OnBackPressed();
            }, delegate { });
        }

        private bool ShowRepetitionDialog(Timeframe tf)
        {
            DialogService.GetInstance().CreateAllOnlyOne(this, "Welche Zeitfenster möchten Sie ändern?", delegate
            {
                ActionProcessor worker = new ActionProcessor(this)
                .WithUiInteraction()
                .WithMessage("Speichern")
                .WithAction(() =>
                {
                    tf = Core.Context.Timeframe.Save(tf, true, true, true, false);
                    UpdateEvaluationTime(tf);
                    Core.Service.NotificationService.Update(tf);
                    return true;
                });
                worker.Finish += (bool executed) =>
                {
                    this.Finish();
                };
                worker.Run();

            }, delegate
            {
                ActionProcessor worker = new ActionProcessor(this)
                .WithUiInteraction()
                .WithMessage("Speichern")
                .WithAction(() =>
                {
                    tf = Core.Context.Timeframe.Save(tf, true, false, true, false);
                    UpdateEvaluationTime(tf);
                    Core.Service.NotificationService.Update(tf);
                    return true;
                });
                worker.Finish += (bool executed) =>
                {
                    this.Finish();
                };
                worker.Run();

            });
            return true;
        }

        private bool Save()
        {
            // Save can run before OnCreate or OnResume has made a processor, so one is created
            // here if needed.
            if (_actionProcessor == null)
                _actionProcessor = new ActionProcessor(this);


            // A missing model or section gets a generic error. Timeframes without Start or End are
            // then caught by IsValid, which shows the mandatory-fields message.
            if (_SavedInstance == null || _SavedInstance.Section == null)
            {
                _actionProcessor?.SendToastThreadSafe("Ein unerwarteter Fehler ist aufgetreten!", ToastLength.Long);
                return false;
            }

            if (!IsValid)
            {
                _actionProcessor?.SendToastThreadSafe("Lebensbereichauswahl und Uhrzeit sind Pflichtfelder!", ToastLength.Long);
                return false;
            }

            //Root object to save
            var tf = Core.Context.Timeframe.New(Core.Context.Section.Load(_SavedInstance.Section.Id));
            if (tf == null)
                return false;

            // An edit writes the assignments against the stored record first, which also empties
            // the model's task values. Only then are the other fields copied over and the record
            // saved.
            if (_SavedInstance?.Id != null)
            {
                tf = Core.Context.Timeframe.Load(_SavedInstance.Id.Value);
                if (tf == null)
                {
                    _actionProcessor?.SendToastThreadSafe("Ein unerwarteter Fehler ist aufgetreten!", ToastLength.Long);
                    return false;
                }

                SaveAssignments(tf);

                tf = _SavedInstance?.Transfer(tf);
                tf = Core.Context.Timeframe.Save(tf, true, true, true, false);

                // The notification is removed and added again, so it matches the times just saved.
                Core.Service.NotificationService.Remove(tf);
                Core.Service.NotificationService.Add(tf);
                return true;
            }

            // A new timeframe gets its fields before its first save. It has to be saved before
            // assigned tasks can point to it, so SaveAssignments runs after the save.
            tf = _SavedInstance?.Transfer(tf);
            if (tf == null)
            {
                _actionProcessor?.SendToastThreadSafe("Ein unerwarteter Fehler ist aufgetreten!", ToastLength.Long);
                return false;
            }


            //AssignedTask links to timeframe
            tf = Core.Context.Timeframe.Save(tf, true, true, true, false);
            SaveAssignments(tf);

            //Reset a notification for this tf, so it is up to date after save
            Core.Service.NotificationService.Remove(tf);
            Core.Service.NotificationService.Add(tf);

            return true;
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            // The shared processor gets the save as its action. Save returning false leaves
            // executed false, so the screen stays open with its toast.
            _actionProcessor.WithUiInteraction()
                .WithMessage("Speichern")
                .WithAction(new Func<bool>(Save));

            _actionProcessor.Finish += (bool executed) =>
            {
                if (executed)
                    this.Finish();
            };

            _actionProcessor.Run();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The processor is created again if needed. The Init steps below then rebuild the
            // list, title and colour from the shared model, so changes made by the static setters
            // while another screen was in front appear here.
            if (_actionProcessor == null)
                _actionProcessor = new ActionProcessor(this);

            InitAssignment();
            InitFrame();
            InitColor();
            InitContent();
            InitTitle();
            // The button is shown on every resume, even if a touch gesture hid it before.
            _ActionButton.Show();
        }

        /// <summary>
        /// Update the duration (in minutes) of the evaluation (if there is one) of the timeframe.
        /// </summary>
        /// <param name="tf">The timeframe whose evaluation should be updated</param>
        private void UpdateEvaluationTime(Timeframe tf)
        {
            // Only a stored timeframe can have an evaluation. SingleOrDefault throws if more than
            // one evaluation points to the same timeframe.
            if (tf != null)
            {
                if (tf.Id != null)
                {
                    var evaluations = Core.Context.Evaluation.Load();
                    var evaluation = evaluations.SingleOrDefault(x => x.Timeframe.Id == tf.Id);
                    if (evaluation != null)
                    {
                        // The duration is End minus Begin in whole minutes. For example, 09:00 to
                        // 10:30 gives 90, and fractions of a minute are cut off.
                        evaluation.Duration = (int)tf.End.Subtract(tf.Begin).TotalMinutes;
                        Core.Context.Evaluation.Save(evaluation);
                    }

                }
            }
        }


        /// <summary>
        /// Saves and deletes AssignedTasks
        /// </summary>
        /// <param name="tf">Saved timeframe, the root object</param>
        private void SaveAssignments(Timeframe tf)
        {
            //Delete tasks nolonger associated
            foreach (var assignedTask in tf.Tasks)
            {
                // First pass: a stored assignment whose task id is not among the model's task
                // values is removed from the timeframe and deleted, and its task is saved as free
                // again.
                bool exists = false;
                foreach (var value in _SavedInstance.TextValues)
                {
                    if (value.Id == assignedTask.Task.Id)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    tf.Remove(assignedTask);
                    Core.Context.AssignedTask.Delete(assignedTask);
                    assignedTask.Task.IsInUse = false;
                    Core.Context.Task.Save(assignedTask.Task);
                }
            }

            //Insert new tasks/override positions
            foreach (var value in _SavedInstance.TextValues)
            {
                // Second pass: each model value either updates the Sort of the matching assignment
                // or creates a new one. Value holds the position as a string, so it must parse as
                // an int.
                bool exists = false;
                foreach (var assignedTask in tf.Tasks)
                {
                    if (value.Id == assignedTask.Task.Id)
                    {
                        assignedTask.Sort = int.Parse(value.Value);
                        Core.Context.AssignedTask.Save(assignedTask);
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    // For example, with stored tasks 3 and 5 and model values {5:"0", 7:"1"}, task
                    // 3 is released, task 5 gets Sort 0, and task 7 gets a new assignment with
                    // Sort 1 and is marked in use.
                    var at = Core.Context.AssignedTask.New(tf, Core.Context.Task.Load(value.Id));
                    at.Sort = int.Parse(value.Value);
                    Core.Context.AssignedTask.Save(at);
                    //Mark used tasks as used. NOTE: Only the new ones, do not change a question to be used!
                    at.Task.IsInUse = true;
                    Core.Context.Task.Save(at.Task);
                }
            }

            // The model's task values are emptied once they are written, so any later assignment
            // pass starts from an empty list.
            _SavedInstance.ClearTextValues();
        }

        /// <summary>
        /// Get a list of the assigned task for getting a timeframe
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<ITextValue> GetAssignedTasks()
        {
            // Returns the model's own collection, not a copy. Without a model, it returns null
            // rather than an empty list.
            if (_SavedInstance != null)
                return _SavedInstance.TextValues;
            return null;
        }

        /// <summary>
        /// Get the list of tasks which should be removed when saving a timeframe
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<ITextValue> GetRemovedTasks()
        {
            // Like GetAssignedTasks, this returns null when there is no model.
            if (_SavedInstance != null)
                return _SavedInstance.RemovedTextValues;
            return null;
        }

        /// <summary>
        /// Set a task to be assigned to this timeframe. NOTE: Timeframe must be loaded or created with method New() to be available.
        /// </summary>
        /// <param name="item">Task to be assigned</param>
        public static void SetTaskForAssignment(Task item)
        {
            // Only stored here. InitAssignment adds it to the model on the next OnCreate or
            // OnResume, and ResetInstance or a Start call drops it.
            TimeframeEdit._TaskToAssign = item;
        }

        #endregion
        #region METHODS (Setter)
        
        /// <summary>
        /// Set up a given timeframe to browse - override any unsaved changes
        /// </summary>
        public static void SetDateTime(DateTime start, DateTime end)
        {
            // Does nothing when no model exists. Otherwise it overwrites Start and End with no
            // check that start comes before end.
            if (_SavedInstance != null)
            {
                _SavedInstance.Start = start;
                _SavedInstance.End = end;
            }
        }

        /// <summary>
        /// Set the section for the timeframe
        /// </summary>
        /// <param name="idSection"></param>
        public static void SetSection(int idSection)
        {
            if (_SavedInstance != null)
            {
                // A new section sets Evaluate back to its default. It also drops the tasks, aim
                // and barrier, because those were chosen within the old section.
                var section = Core.Context.Section.Load(idSection);
                _SavedInstance.Section = new SectionClassAdapter(section);
                _SavedInstance.DefaultEvaluation = section.DefaultEvaluate;
                _SavedInstance.Evaluate = section.DefaultEvaluate;
                _SavedInstance.ClearTextValues();
                _SavedInstance.Aim = null;
                _SavedInstance.Barrier = null;
            }
        }

        /// <summary>
        /// Set the aim for the timeframe
        /// </summary>
        /// <param name="idAim"></param>
        public static void SetAim(int idAim)
        {
            // Does nothing when no model exists. Otherwise it loads the aim and replaces any aim
            // set before.
            if (_SavedInstance != null)
                _SavedInstance.Aim = new AimClassAdapter(Core.Context.Aim.Load(idAim));
        }

        /// <summary>
        /// Set the barrier for the timeframe
        /// </summary>
        /// <param name="idBarrier"></param>
        public static void SetBarrier(int idBarrier)
        {
            // Same as SetAim, but for the barrier.
            if (_SavedInstance != null)
                _SavedInstance.Barrier = new BarrierClassAdapter(Core.Context.Barrier.Load(idBarrier));
        }

        /// <summary>
        /// Set the recurrence mode via its id
        /// </summary>
        /// <param name="idMode"></param>
        public static void SetRecurrence(int idMode)
        {
            // The mode id is turned into the model's recurrence value by
            // RecurrenceClassAdapter.GetInterval.
            if (_SavedInstance != null)
                _SavedInstance.Recurrence = RecurrenceClassAdapter.GetInterval(idMode, false);
        }

        /// <summary>
        /// Reset all unsaved changes and set _SavedInstance null
        /// </summary>
        public static void ResetInstance()
        {
            // Clears the model and the pending task but leaves _Source unchanged.
            _SavedInstance = null;
            _TaskToAssign = null;
        }

        #endregion


        /// ========================================
        #region PRIVATE

        private static TimeframeModel _SavedInstance = null;

        /// <summary>
        /// Task to be assigned to this timeframe
        /// </summary>
        private static Task _TaskToAssign = null;

        /// <summary>
        /// Type of the source activity which send this instance
        /// </summary>
        private static Type _Source = null;

        #endregion
    }
}
