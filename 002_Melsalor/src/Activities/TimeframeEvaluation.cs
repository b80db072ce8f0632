/*
 * Lets the user evaluate one timeframe: real duration, aim satisfaction, whether the planned
 * barrier occurred and how well its solution worked, task completion and wellbeing. Start passes
 * the timeframe id as an intent extra, and OnCreate loads the timeframe and its evaluation, or a
 * new one, then fills each section of the layout, hiding sections the timeframe has no data for.
 * The Init methods copy values from _evaluation into the widgets, and the matching Write methods
 * copy them back in OnSave, which then saves evaluation and timeframe and opens the feedback
 * screen for the timeframe's day. Task checkboxes differ and are saved as soon as they change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Ixvirio.Model;

namespace Melsalor.Activities
{
    /// <summary>
    /// NoHistory keeps this screen off the back stack, so after OnSave opens TimeframeFeedback,
    /// going back does not return to the finished evaluation.
    /// </summary>
    [Activity(Label = "Zeitfenster bewerten", Icon = "@drawable/Icon", NoHistory = true, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TimeframeEvaluation : BaseActivity
    {
        /// <summary>
        /// Intent extra key shared by Start and InitSource.
        /// </summary>
        public const string INTENT_TIMEFRAME_ID = "TimeframeId";

        /// <summary>
        /// Both are set in InitSource before any other Init method runs and hold the in-memory
        /// state that the Write methods change and OnSave stores.
        /// </summary>
        protected Timeframe _timeframe;
        protected Evaluation _evaluation;
        /// <summary>
        /// Looked up on every access, like the other view properties of this class, so they only
        /// work after SetContentView.
        /// </summary>
        protected FloatingActionButton _actionButton => this.FindViewById<FloatingActionButton>(Resource.Id.actionButton);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.evaluation);

            this.InitFrame();

            // The setup runs through ActionProcessor with a loading message; its body uses
            // SynchronizationContext.Send, which runs the work on the application context and
            // returns only once it has finished, so returning true follows a completed setup.
            var processor = new Melsalor.Services.ActionProcessor(this)
                .WithUiInteraction()
                .WithMessage("Laden")
                .WithAction(() =>
                {
                    Application.SynchronizationContext.Send((s) =>
                    {
                        // InitSource must come first since every later Init reads _timeframe and
                        // _evaluation; InitBarrierUI must precede InitBarrierSolutionUI, which
                        // reads the No radio state it sets.
                        this.InitSource();
                        this.InitActionButton();
                        this.InitHeadUI();
                        this.InitRealTimeUI();
                        this.InitAimUI();
                        this.InitTaskUI();
                        this.InitBarrierUI();
                        this.InitBarrierSolutionUI();
                        this.InitWellbeing();
                    }, null);

                    return true;
                });

            processor.Run();
        }

        protected void InitActionButton()
        {
            this._actionButton.Click -= OnSave;
            this._actionButton.Click += OnSave;
        }

        void OnSave(object sender, EventArgs e)
        {
            // All widget values are copied into _evaluation before both objects are flagged done,
            // so one save stores a complete evaluation.
            this.WriteAimSatisfaction();
            this.WriteBarrierInformation();
            this.WriteRealTime();
            this.WriteWellbeing();

            this._timeframe.IsEvaluated = true;
            this._evaluation.IsDone = true;

            var processor = new Melsalor.Services.ActionProcessor(this)
                                              .WithUiInteraction()
                                              .WithMessage("Speichern")
                                              .WithAction(() =>
                                              {
                                                  Core.Context.Evaluation.Save(this._evaluation);
                                                  Core.Context.Timeframe.Save(this._timeframe, true, false, true, false);

                                                  return true;
                                              });

            // Finish opens the feedback screen for the timeframe's date whatever executed reports,
            // so the user moves on in either case.
            processor.Finish += (bool executed) =>
            {
                TimeframeFeedback.Start(this, this._timeframe.Begin.Date);
            };

            processor.Run();
        }

        /// <summary>
        /// Reads the id from the intent, where -1 is the default for a missing extra; both that and
        /// an unknown id throw InvalidOperationException, so the screen cannot open without a
        /// stored timeframe. A missing evaluation is replaced by Evaluation.New for this timeframe,
        /// which OnSave later stores.
        /// </summary>
        protected void InitSource()
        {
            var timeframeId = this.Intent.GetIntExtra(INTENT_TIMEFRAME_ID, -1);

            if (timeframeId == -1) throw new InvalidOperationException("timeframeId is -1");

            var timeframe = Core.Context.Timeframe.Load(timeframeId);

            if (timeframe == null) throw new InvalidOperationException("timeframe is null");

            this._timeframe = timeframe;

            var evaluation = Core.Context.Evaluation.LoadByTimeframe(timeframeId);

            if (evaluation == null) evaluation = Core.Context.Evaluation.New(this._timeframe);

            this._evaluation = evaluation;
        }

        public static void Start(Context context, int timeframeId)
        {
            var myIntent = new Intent(context, typeof(TimeframeEvaluation));

            myIntent.PutExtra(INTENT_TIMEFRAME_ID, timeframeId);

            context.StartActivity(myIntent);
        }


        // ======================================================================================================================================
        // Real Time Part
        // ======================================================================================================================================

        protected TimePicker _timePicker => this.FindViewById<TimePicker>(Resource.Id.TimePicker);

        /// <summary>
        /// Shows either the stored real duration or, while Duration is -1, the planned length as
        /// hours and minutes in a 24-hour picker. Example: planned 09:00 to 10:45 shows 1:45; a
        /// stored Duration of 135 shows 2:15.
        /// </summary>
        void InitRealTimeUI()
        {
            this._timePicker.SetIs24HourView(Java.Lang.Boolean.True);

            // Wenn der Tätigkeit noch keine "reale Zeit" zugewiesen wurde, wird "geplante Zeit" eingesetzt
            if (this._evaluation.Duration == -1)
            {
                this._timePicker.CurrentHour = Java.Lang.Integer.ValueOf((this._timeframe.End - this._timeframe.Begin).Hours);
                this._timePicker.CurrentMinute = Java.Lang.Integer.ValueOf((this._timeframe.End - this._timeframe.Begin).Minutes);
            }
            else
            {
                this._timePicker.CurrentHour = Java.Lang.Integer.ValueOf(this._evaluation.Duration / 60);
                this._timePicker.CurrentMinute = Java.Lang.Integer.ValueOf(this._evaluation.Duration % 60);
            }
        }

        /// <summary>
        /// The picker's hours and minutes become total minutes, e.g. 2:15 gives 135, which
        /// InitRealTimeUI splits again with / 60 and % 60.
        /// </summary>
        void WriteRealTime()
        {
            var diff = new TimeSpan(this._timePicker.CurrentHour.IntValue(), this._timePicker.CurrentMinute.IntValue(), 0);

            this._evaluation.Duration = System.Convert.ToInt32(diff.TotalMinutes);
        }

        // ======================================================================================================================================
        // Head Part
        // ======================================================================================================================================

        protected LinearLayout _headWrapper => this.FindViewById<LinearLayout>(Resource.Id.headWrapper);
        protected TextView _sectionNameField => this.FindViewById<TextView>(Resource.Id.sectionNameField);
        protected TextView _timeframeTimeField => this.FindViewById<TextView>(Resource.Id.timeframeTimeField);

        /// <summary>
        /// Colors the header with the section's color, formed by putting '#' before RGBCode, and
        /// picks white or black text depending on whether ColorUtil.IsDarkColor judges that code
        /// dark; the time range is shown as HH:mm - HH:mm.
        /// </summary>
        protected void InitHeadUI()
        {
            var textColor = Melsalor.Utils.ColorUtil.IsDarkColor(_timeframe.Section.Color.RGBCode) ? Android.Graphics.Color.White : Android.Graphics.Color.Black;

            this._sectionNameField.Text = this._timeframe.Section.Bezeichnung;
            this._sectionNameField.SetTextColor(textColor);

            this._timeframeTimeField.Text = string.Format("{0} - {1}", this._timeframe.Begin.ToString("HH:mm"), this._timeframe.End.ToString("HH:mm"));
            this._timeframeTimeField.SetTextColor(textColor);

            this._headWrapper.SetBackgroundColor(Android.Graphics.Color.ParseColor(string.Format("#{0}", this._timeframe.Section.Color.RGBCode)));
        }

        // ======================================================================================================================================
        // Task Part
        // ======================================================================================================================================

        protected LinearLayout _taskWrapper => this.FindViewById<LinearLayout>(Resource.Id.taskWrapper);
        protected View _seperator1 => this.FindViewById<View>(Resource.Id.seperator1);

        /// <summary>
        /// Builds one checkbox per assigned task, checked when the task already has a RealStart;
        /// without tasks the wrapper and its separator are hidden. Each handler captures its own
        /// checkbox and task, and task.Id.Value requires every task to carry an id.
        /// </summary>
        protected void InitTaskUI()
        {
            if (_timeframe.Tasks.Any() == false)
            {
                _taskWrapper.Visibility = ViewStates.Gone;
                _seperator1.Visibility = ViewStates.Gone;
            }
            else
            {
                foreach (var task in _timeframe.Tasks)
                {
                    var taskView = new CheckBox(this);

                    taskView.Text = task.Task.Text;
                    taskView.Checked = task.RealStart.HasValue;
                    taskView.TextSize = 17;
                    taskView.CheckedChange += (sender, e) =>
                    {
                        this.OnTaskChecked(taskView, task.Id.Value, e.IsChecked);
                    };

                    _taskWrapper.AddView(taskView);
                }
            }
        }

        void OnTaskChecked(CheckBox checkbox, int id, bool isChecked)
        {
            // The timeframe's own task is changed, because saving the timeframe saves its tasks
            // too; an unknown id changes nothing.
            var assignedTask = _timeframe.Tasks.FirstOrDefault(x => (x.Id ?? -1) == id);

            if (assignedTask != null)
            {
                // Checking stamps RealStart and RealEnd with the same current time; unchecking
                // clears both, and InitTaskUI reads RealStart to restore the box.
                assignedTask.RealStart = isChecked ? (DateTime?)DateTime.Now : null;
                assignedTask.RealEnd = isChecked ? (DateTime?)DateTime.Now : null;

                // The task is stored right away, independent of OnSave, before the timeframe cache
                // is cleared.
                Core.Context.AssignedTask.Save(assignedTask);
                Core.Context.Timeframe.ClearCache();
            }
        }



        // ======================================================================================================================================
        // Aim Part
        // ======================================================================================================================================

        protected LinearLayout _aimWrapper => this.FindViewById<LinearLayout>(Resource.Id.aimWrapper);
        protected TextView _aimTextField => this.FindViewById<TextView>(Resource.Id.aimTextField);
        protected RatingBar _aimRatingBar => this.FindViewById<RatingBar>(Resource.Id.aimRatingBar);
        protected View _seperator2 => this.FindViewById<View>(Resource.Id.seperator2);

        /// <summary>
        /// Without an aim the section and its separator are hidden; otherwise the aim title and the
        /// stored SatisfyAim rating are shown.
        /// </summary>
        protected void InitAimUI()
        {
            if (this._timeframe.Aim == null)
            {
                this._aimWrapper.Visibility = ViewStates.Gone;
                this._seperator2.Visibility = ViewStates.Gone;
            }
            else
            {
                this._aimTextField.Text = this._timeframe.Aim.Title;
                this._aimRatingBar.Rating = this._evaluation.SatisfyAim;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds the float rating to the nearest whole number, with halves going
        /// to the even one, e.g. 3.5 gives 4 and 2.5 gives 2.
        /// </summary>
        protected void WriteAimSatisfaction()
        {
            this._evaluation.SatisfyAim = System.Convert.ToInt32(this._aimRatingBar.Rating);
        }

        // ======================================================================================================================================
        // Barrier Part
        // ======================================================================================================================================

        protected LinearLayout _barrierWrapper => this.FindViewById<LinearLayout>(Resource.Id.barrierWrapper);
        protected TextView _barrierTextField => this.FindViewById<TextView>(Resource.Id.barrierTextField);
        protected RadioButton _barrierMetYesRadio => this.FindViewById<RadioButton>(Resource.Id.barrierMetYesRadio);
        protected RadioButton _barrierMetNoRadio => this.FindViewById<RadioButton>(Resource.Id.barrierMetNoRadio);
        protected View _seperator3 => this.FindViewById<View>(Resource.Id.seperator3);

        /// <summary>
        /// Without a planned barrier the section is hidden; otherwise the barrier text is shown and
        /// No is selected unless the evaluation holds a solution rating, since a stored
        /// RealisationOfBarrierSolution marks the barrier as met.
        /// </summary>
        protected void InitBarrierUI()
        {
            if (this._timeframe.PlannedBarrier == null)
            {
                this._barrierWrapper.Visibility = ViewStates.Gone;
                this._seperator3.Visibility = ViewStates.Gone;
            }
            else
            {
                this._barrierTextField.Text = this._timeframe.PlannedBarrier.Text;
                this._barrierMetNoRadio.Checked = !this._evaluation.RealisationOfBarrierSolution.HasValue;
                this._barrierMetYesRadio.Checked = this._evaluation.RealisationOfBarrierSolution.HasValue;

                // Only the No radio carries a handler, and its change alone toggles the solution
                // section; removing it first keeps one subscription.
                this._barrierMetNoRadio.CheckedChange -= OnCheckedChanged;
                this._barrierMetNoRadio.CheckedChange += OnCheckedChanged;
            }
        }

        void OnCheckedChanged(object sender, CheckBox.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                this._barrierSolutionWrapper.Visibility = ViewStates.Gone;
            }
            else
            {
                this._barrierSolutionWrapper.Visibility = ViewStates.Visible;
            }
        }

        protected void WriteBarrierInformation()
        {
            // Writes the solution rating only when the barrier occurred; on "No" it is cleared,
            // since a value is what marks the barrier as occurred.
            if (this._barrierMetYesRadio.Checked)
            {
                this.WriteBarrierSolutionRating();
            }
            else
            {
                this._evaluation.RealisationOfBarrierSolution = null;
            }
        }

        // ======================================================================================================================================
        // Barrier Solution Part
        // ======================================================================================================================================

        protected LinearLayout _barrierSolutionWrapper => this.FindViewById<LinearLayout>(Resource.Id.barrierSolutionWrapper);
        protected TextView _barrierSolutionTextField => this.FindViewById<TextView>(Resource.Id.barrierSolutionTextField);
        protected RatingBar _barrierSolutionRating => this.FindViewById<RatingBar>(Resource.Id.barrierSolutionRating);
        protected View _seperator4 => this.FindViewById<View>(Resource.Id.seperator4);

        /// <summary>
        /// Hidden when the barrier is missing or has no solution text; otherwise shows the solution
        /// and its stored rating, 0 when none, and stays visible only while No is not checked.
        /// </summary>
        protected void InitBarrierSolutionUI()
        {
            if (string.IsNullOrEmpty(this._timeframe.PlannedBarrier?.Solution))
            {
                this._barrierSolutionWrapper.Visibility = ViewStates.Gone;
                this._seperator4.Visibility = ViewStates.Gone;
            }
            else
            {
                this._barrierSolutionTextField.Text = this._timeframe.PlannedBarrier.Solution;
                this._barrierSolutionRating.Rating = this._evaluation.RealisationOfBarrierSolution ?? 0;
                this._barrierSolutionWrapper.Visibility = this._barrierMetNoRadio.Checked ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Rounds the float rating like WriteAimSatisfaction; any stored value, even 0, selects Yes
        /// when the screen is next opened.
        /// </summary>
        protected void WriteBarrierSolutionRating()
        {
            this._evaluation.RealisationOfBarrierSolution = System.Convert.ToInt32(this._barrierSolutionRating.Rating);
        }

        // ======================================================================================================================================
        // Wellbeing Part
        // ======================================================================================================================================

        protected RatingBar _wellbeingRatingBar => this.FindViewById<RatingBar>(Resource.Id.wellbeingRatingBar);

        /// <summary>
        /// The wellbeing rating is read from and written back to Wellbeeing, rounded to a whole
        /// number like the other ratings.
        /// </summary>
        protected void InitWellbeing()
        {
            this._wellbeingRatingBar.Rating = this._evaluation.Wellbeeing;
        }

        protected void WriteWellbeing()
        {
            this._evaluation.Wellbeeing = System.Convert.ToInt32(this._wellbeingRatingBar.Rating);
        }
    }
}
