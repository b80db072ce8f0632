using System;
using System.Linq;
using System.Collections.Generic;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Ixvirio.Model;
using Ixvirio.Persistence;
using Core = Melsalor.Core;
using Melsalor.Dialogs;
using Melsalor.Utils;

namespace Melsalor.Adapters.Todo
{
    public class ViewCreator : IViewCreator<Entry>
    {
        /// <summary>
        /// Raised after a row is tapped, with the tapped row view as sender.
        /// </summary>
        public delegate void onItemExpand(object sender);
        public event onItemExpand ItemExpand;
        /// <summary>
        /// Raised with the checkbox as sender, the task's Id and its new checked state.
        /// </summary>
        public delegate void onTaskChecked(object sender, int taskId, bool isChecked);
        public event onTaskChecked OnTaskChecked;

        public event onActionTriggered OnActionTriggered;
        public event onValueSelected OnValueSelected;
        public event onDatasetChanged OnDatasetChanged;
        public event onItemsSwapped OnItemsSwapped;

        /// <summary>
        /// Carries the slot Id and the reason text entered in the not-done dialog.
        /// </summary>
        public delegate void onNotDoneSubmit(int timeframeId, string reason);
        public event onNotDoneSubmit NotDoneSubmitted;

        /// <summary>
        /// Raised after a row marks its slot evaluated directly and hides itself.
        /// </summary>
        public delegate void onRequestReload();
        public event onRequestReload RequestReload;

        private bool collapseEvaluated;

        private Dictionary<int, View> views;

        private enum RenderOption
        {
            Header,
            Item,
            Footer
        }

        private IEnumerable<Entry> items;
        public IEnumerable<Entry> Items
        {
            get { return items; }
            set 
            { 
                items = value;
                // Positions are built only here, so Items must be assigned before ItemsCount,
                // GetItemId or GetView are used.
                ItemPositions = CreatePositions(value);
            }
        }
        /// <summary>
        /// Counts positions, here one per entry.
        /// </summary>
        public int ItemsCount { get { return ItemPositions.Count(); } }
        public LayoutInflater Inflater { get; set; }

        private List<KeyValuePair<object, RenderOption>> ItemPositions { get; set; }

        /// <summary>
        /// Id of the slot whose row is built expanded; null leaves every row with the layout's
        /// default detail visibility.
        /// </summary>
        private int? _selectedTimeframe; 

        public ViewCreator(LayoutInflater inflater, bool collapseEvaluated)
        {
            Inflater = inflater;
            this.collapseEvaluated = collapseEvaluated;
            this.views = new Dictionary<int, View>();

        }


        public int GetItemId(int position)
        {
            // Reads the Id through IObjectId, which Entry implements; for these rows it is the
            // timeframe Id.
            return (ItemPositions[position].Key as IObjectId).Id;
        }

        public bool IsMoveable(int position)
        {
            return false;
        }

        public bool IsEnabled(int position)
        {
            return true;
        }

        public bool IsSwapable(int swapItem, int with)
        {
            return false;
        }

        public void Swap(int swapItem, int with)
        {

        }

        public View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is ignored: every call inflates a new row, so the handlers added in
            // CreateItem attach to a fresh view each time.
            View view = null;
            if (Inflater == null)
                throw new ArgumentNullException("Inflater");

            var positionItem = ItemPositions[position];
            var item = positionItem.Key;
            switch (positionItem.Value)
            {
                case RenderOption.Header:
                    view = CreateHeader(item as Entry, parent);
                    break;
                case RenderOption.Item:
                    view = CreateItem(item as Entry, parent);
                    break;
            }
            return view;
        }

        public void SetSelectedTimeframe(int timeframeId)
        {
            // Affects only rows created afterwards; nothing here refreshes rows already shown.
            _selectedTimeframe = timeframeId;
        }

        private View CreateHeader(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.header_daily_plan, parent, false);
            var txtHeader = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_color_indicator);
            // Counts evaluated entries across all of Items.
            txtHeader.Text = Items.Count(x => x.IsEvaluated).ToString();
            return view;
        }

        private View CreateItem(Entry item, ViewGroup parent)
        {
            // Reads the stored timeframe for every row built; its Evaluate flag decides the
            // evaluate button, and the object is kept for the direct-evaluation click below.
            var timeframe = Core.Context.Timeframe.Load(item.Id);

            var view = Inflater.Inflate(Resource.Layout.row_todo, parent, false);
            var txtTime = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_time);
            var txtContent = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_content);
            var txtPercent = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_percent);
            var listItemContainer = view.FindViewById<LinearLayout>(Resource.Id.list_item_container);

            // RGBColor must be parseable by Color.ParseColor; Convert in Entry gives it a leading
            // '#'.
            Android.Graphics.Color rowBackgroundColor = Android.Graphics.Color.ParseColor(item.RGBColor);

            var listItemNotDone = view.FindViewById<LinearLayout>(Resource.Id.list_item_not_done);
            var txtNotDone = view.FindViewById<TextView>(Resource.Id.list_item_not_done_text);
            // Evaluated slots and slots with IsRealized false are drawn light gray instead of
            // their section color.
            if (item.IsEvaluated)
            {
                rowBackgroundColor = Android.Graphics.Color.LightGray;
            }

            // The not-done block with its reason is shown only for IsRealized false; null and true
            // both hide it.
            if (item.IsRealized.HasValue)
            {
                if (item.IsRealized.Value == false)
                {
                    rowBackgroundColor = Android.Graphics.Color.LightGray;
                    listItemNotDone.Visibility = ViewStates.Visible;
                    txtNotDone.Text = item.NotRealizedReason;
                }
                else
                {
                    listItemNotDone.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                listItemNotDone.Visibility = ViewStates.Gone;
            }

            // The text color is picked from the final background, after the gray overrides above.
            var textColor = rowBackgroundColor.IsDarkColor() ? Android.Graphics.Color.White : Android.Graphics.Color.Black;

            // Removing before adding keeps OnItemClick attached at most once to this view.
            view.Click -= OnItemClick;
            view.Click += OnItemClick;

            var aimLayout = view.FindViewById<LinearLayout>(Resource.Id.list_item_target_layout);
            var txtAimText = view.FindViewById<TextView>(Resource.Id.list_item_target_text); 
            if (item.HasAim)
            {
                txtAimText.Text = item.AimText;
                aimLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                aimLayout.Visibility = ViewStates.Gone;
            }

            var barrierLayout = view.FindViewById<LinearLayout>(Resource.Id.list_item_barrier_layout);
            var barrierText = view.FindViewById<TextView>(Resource.Id.list_item_barrier_text);

            if (item.HasBarrier)
            {
                barrierText.Text = item.BarrierText;
                barrierLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                barrierLayout.Visibility = ViewStates.Gone;
            }

            var barrierSolutionLayout = view.FindViewById<LinearLayout>(Resource.Id.list_item_barrier_solution_layout);
            var barrierSolutionText = view.FindViewById<TextView>(Resource.Id.list_item_barrier_solution_text);

            if (item.HasBarrierSolution)
            {
                barrierSolutionText.Text = item.BarrierSolutionText;
                barrierSolutionLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                barrierSolutionLayout.Visibility = ViewStates.Gone;
            }

            var tasksLayout = view.FindViewById<LinearLayout>(Resource.Id.list_item_tasks_layout);
            if (item.HasTasks)
            {
                tasksLayout.Visibility = ViewStates.Visible;

                var tasksContainer = view.FindViewById<LinearLayout>(Resource.Id.list_item_tasks_container);
                foreach (var taskItem in item.Tasks)
                {
                    CheckBox checkbox = new CheckBox(tasksContainer.Context); 
                    checkbox.Text = taskItem.Text;
                    // Checked is set before CheckedChange is subscribed, so the initial state does
                    // not raise OnTaskChecked; only later changes do.
                    checkbox.Checked = taskItem.IsDone;
                    checkbox.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
                    {
                        if (OnTaskChecked != null)
                            OnTaskChecked.Invoke(checkbox, taskItem.Id, e.IsChecked);
                    };

                    tasksContainer.AddView(checkbox);
                }
            }
            else
            {
                tasksLayout.Visibility = ViewStates.Gone;

            }

            var btnEdit = view.FindViewById<Button>(Resource.Id.list_item_show_button_edit);
            // The edit, evaluate and not-done buttons are each hidden for IsRealized false and
            // stay visible otherwise.
            if (item.IsRealized.HasValue)
            {
                if (item.IsRealized.Value == false)
                    btnEdit.Visibility = ViewStates.Gone;
            }
            btnEdit.Click += (a, b) =>
            {
                Melsalor.Activities.Todo.LastSelectedTimeframe = item.Id;
                Melsalor.Activities.TimeframeEdit.Start(Inflater.Context, item.Id);
            };

            var btnEvaluate = view.FindViewById<Button>(Resource.Id.list_item_show_button_register);
            if (item.IsRealized.HasValue)
            {
                if (item.IsRealized.Value == false)
                    btnEvaluate.Visibility = ViewStates.Gone;
            }
            // A slot whose stored Evaluate is null or true opens the evaluation screen; Evaluate
            // false relabels the button and evaluates the slot in place.
            var evaluate = !timeframe.Evaluate.HasValue || timeframe.Evaluate.Value;
            if (!evaluate)
            {
                btnEvaluate.Text = "Umgesetzt";
            }
            btnEvaluate.Click += (a, b) =>
            {
                // evaluate is captured when the row is built, so a later change to the stored flag
                // takes effect only once the row is rebuilt.
                if (evaluate)
                {
                    Melsalor.Activities.TimeframeEvaluation.Start(Inflater.Context, item.Id);
                }
                else
                {
                    // Marks and saves the loaded timeframe, hides this row at once and then raises
                    // RequestReload.
                    timeframe.IsEvaluated = true;
                    Core.Context.Timeframe.Save(timeframe, false, false, true, false);
                    view.Visibility = ViewStates.Gone;

                    if (RequestReload != null)
                        RequestReload.Invoke();
                }
            };

            var btnNotEvaluated = view.FindViewById<Button>(Resource.Id.list_item_show_button_cancel_evaluation);
            if (item.IsRealized.HasValue)
            {
                if (item.IsRealized.Value == false)
                    btnNotEvaluated.Visibility = ViewStates.Gone;
            }
            btnNotEvaluated.Click += (a, b) =>
            {
                TextInputDialog dialog = new TextInputDialog(Inflater.Context);
                dialog.SetTitle("Bestätigung");
                // The slot Id travels with the dialog as "timeframeId" and is read back in
                // OnSubmitNotDone.
                dialog.AdditionalArguments.Add("timeframeId", item.Id);
                dialog.OkButtonClicked += OnSubmitNotDone;
                dialog.Show();

            };

            listItemContainer.SetBackgroundColor(rowBackgroundColor);
            txtTime.SetTextColor(textColor);
            txtContent.SetTextColor(textColor);

            txtTime.Text = string.Format("{0} - {1}", item.Begin.ToShortTimeString(), item.End.ToShortTimeString());
            // Unlike the daily-plan rows, the main text here is always the section name, not the
            // entry text.
            txtContent.Text = item.Section;
             
            var collapsingContent  = view.FindViewById<LinearLayout>(Resource.Id.list_item_collapsing_content);
            var imageExpandIndicator = view.FindViewById<ImageView>(Resource.Id.list_item_image_more_info_expanded);
            // Only the selected slot is forced open with the down arrow; other rows keep the
            // layout's default.
            if (_selectedTimeframe != null && _selectedTimeframe.Value == item.Id)
            {
                collapsingContent.Visibility = ViewStates.Visible;
                imageExpandIndicator.SetImageResource(Resource.Mipmap.icon_arrow_black_down);
            }

            return view;
        }

        private void OnSubmitNotDone(InputDialogEventArgs args)
        {
            // Expects the dialog arguments to hold the int "timeframeId" set in CreateItem and the
            // entered text under "text"; a failed cast or lookup throws here.
            if (NotDoneSubmitted != null)
                NotDoneSubmitted((int)args.Arguments["timeframeId"], args.Arguments["text"].ToString());
        }

        private void OnItemClick(object sender, System.EventArgs e)
        {
            // Only a LinearLayout row is handled; any other sender is ignored and ItemExpand is
            // not raised.
            var v = (sender as LinearLayout);
            if (v != null)
            {
                LinearLayout collapsingContent = v.FindViewById<LinearLayout>(Resource.Id.list_item_collapsing_content);
                ImageView imageExpandIndicator = v.FindViewById<ImageView>(Resource.Id.list_item_image_more_info_expanded);

                // Toggles between Visible and Gone with the matching arrow; a detail section in
                // any other state is left as is, but ItemExpand is still raised.
                switch (collapsingContent.Visibility)
                {
                    case ViewStates.Visible:
                        collapsingContent.Visibility = ViewStates.Gone;
                        imageExpandIndicator.SetImageResource(Resource.Mipmap.icon_arrow_black_right);
                        break;
                    case ViewStates.Gone:
                        collapsingContent.Visibility = ViewStates.Visible;
                        imageExpandIndicator.SetImageResource(Resource.Mipmap.icon_arrow_black_down);
                        break;
                }

                if (ItemExpand != null)
                    ItemExpand(sender);

            }
        }

        private List<KeyValuePair<object, RenderOption>> CreatePositions(IEnumerable<Entry> elements)
        {
            // Every entry becomes an item row in input order, evaluated or not, so no header
            // position is produced.
            var result = new List<KeyValuePair<object, RenderOption>>();

            foreach (var e in elements)
            {
                result.Add(new KeyValuePair<object, RenderOption>(e, RenderOption.Item));
            }

            return result;
        }

    }
}
