/*
 * Lays out range questions as a flat list of rows for a list adapter. Each Entry becomes one
 * Question row followed by one Answer row per range value, and each Answer row is drawn as a
 * checkbox with its label. Setting Items rebuilds the rows, applying Choices and falling back to
 * DefaultItem when nothing results. Checkboxes are grouped by question id, so checking one box
 * clears and unlocks the other boxes of that question and reports the chosen value through
 * OnValueSelected. Rows can't be moved or swapped.
 */
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Adapters.QuestionaryRange
{
    public class ViewCreator : IViewCreator<Entry>
    {
        public enum RenderOption
        {
            Headline,
            Question,
            Answer
        }

        /// <summary>
        /// Of these events, only OnValueSelected is raised in this class.
        /// </summary>
        public event onActionTriggered OnActionTriggered;
        public event onValueSelected OnValueSelected;
        public event onDatasetChanged OnDatasetChanged;
        public event onItemsSwapped OnItemsSwapped;

        /// <summary>
        /// Maps every checkbox built so far to the id of its question. Register creates it on first
        /// use.
        /// </summary>
        Dictionary<CheckBox, int> CheckBoxes;
        IEnumerable<Entry> items;

        public IEnumerable<Entry> Items
        {
            get
            {
                return items;
            }
            // Enumerates value at once, so Items must be set before ItemsCount or GetView are
            // used. An input that yields no rows leaves just DefaultItem, if one was given.
            set
            {
                items = value;
                ItemPositions = CreatePositions(value);
                if (ItemPositions.Count == 0)
                {
                    if (DefaultItem != null)
                        ItemPositions.Add(DefaultItem.Value);
                }
            }
        }

        public LayoutInflater Inflater { get; set; }

        public int ItemsCount
        {
            get
            {
                // Stays 0 until Items is first set.
                return ItemPositions?.Count ?? 0;
            }
        }

        /// <summary>
        /// Key holds the Entry for Question rows, a RangeData for Answer rows, or DefaultItem's
        /// object.
        /// </summary>
        private List<KeyValuePair<object, RenderOption>> ItemPositions { get; set; }

        public KeyValuePair<object, RenderOption>? DefaultItem { get; private set; }

        /// <summary>
        /// Maps question id to chosen range value. It is read only while Items is being set, so a
        /// change here shows after the next Items assignment.
        /// </summary>
        public Dictionary<int, int> Choices = new Dictionary<int, int>();

        public ViewCreator(LayoutInflater inflater, KeyValuePair<object, RenderOption>? @default)
        {
            Inflater = inflater;
            DefaultItem = @default;
        }

        /// <summary>
        /// Question rows return their Entry id. RangeData is not an IObjectId, so Answer rows
        /// return 0.
        /// </summary>
        public int GetItemId(int position)
        {
            if (ItemPositions[position].Key is IObjectId obj)
                return obj.Id;
            return 0;
        }

        public bool IsMoveable(int position)
        {
            return false;
        }

        public bool IsEnabled(int position)
        {
            // Rows report themselves disabled, so taps act only through the checkbox and label
            // handlers.
            return false;
        }

        public bool IsSwapable(int swapItem, int with)
        {
            // Returning false keeps SortableAdapter from ever calling Swap.
            return false;
        }

        public void Swap(int swapItem, int with)
        {
            return;
        }

        /// <summary>
        /// convertView is not reused, so each call inflates a fresh view. A missing Inflater throws
        /// before any row is read.
        /// </summary>
        public View GetView(int position, View convertView, ViewGroup parent)
        {
            if (Inflater == null)
                throw new ArgumentNullException(nameof(Inflater));

            View view = null;

            var itemOfPosition = ItemPositions[position];

            var obj = itemOfPosition.Key;

            switch (itemOfPosition.Value)
            {
                case RenderOption.Question:
                    view = CreateHeader(obj as Entry, parent);
                    break;
                case RenderOption.Answer:
                    view = CreateItem(obj as RangeData, parent);
                    break;
            }

            return view;
        }

        View CreateHeader(Entry entry, ViewGroup parent)
        {
            // The headline and question are joined with no separator. The row is neither clickable
            // nor enabled, so it doesn't react to taps.
            var inflated = Inflater.Inflate(Resource.Layout.QuestionaryListItem, parent, false);
            var questionTextView = inflated.FindViewById<TextView>(Resource.Id.QuestionaryListItemqustionText);
            questionTextView.Text = entry.Headline + entry.Question;
            inflated.Clickable = false;
            inflated.Enabled = false;
            return inflated;
        }

        private bool HasCheckedCheckbox()
        {
            return CheckBoxes.Keys.Any(x => x.Checked);
        }

        View CreateItem(RangeData rangeData, ViewGroup parent)
        {
            var inflated = Inflater.Inflate(Resource.Layout.QuestionaryListItemElement, parent, false);
            var chBRangeValue = inflated.FindViewById<CheckBox>(Resource.Id.CheckboxElement);
            var txtRangeValue = inflated.FindViewById<TextView>(Resource.Id.QuestionaryListItemElementtext);

            // Every checkbox built is registered with its question, so single-choice behaviour
            // holds within each question of the list.
            Register(chBRangeValue, rangeData.IdEntry);

            // Set before the handler is attached, so drawing a preselected value reports nothing;
            // the chosen box is locked as SetSelected would do.
            chBRangeValue.Checked = rangeData.IsSelected;
            chBRangeValue.Clickable = !rangeData.IsSelected;
            chBRangeValue.Click += (object sender, EventArgs args) =>
            {
            };
            chBRangeValue.CheckedChange += (sender, e) =>
            {
                // Only a check raises the event, so unchecking never reports a value. The
                // TriggerAction is therefore always ItemSelected.
                if (e.IsChecked)
                {
                    SetSelected(chBRangeValue);
                    if (OnValueSelected != null)
                        OnValueSelected(rangeData, rangeData.RangeValue, e.IsChecked ? TriggerAction.ItemSelected : TriggerAction.ItemUnselected);
                }
            };
            txtRangeValue.Text = rangeData.RangeText;
            // A tap on the label toggles only an unlocked box. Tapping the label of the chosen
            // value does nothing, while tapping another label checks that box and runs
            // CheckedChange.
            txtRangeValue.Click += (object sender, EventArgs e) =>
            {
                if (chBRangeValue.Clickable)
                    chBRangeValue.Checked = !chBRangeValue.Checked;
            };
            return inflated;
        }

        /// <summary>
        /// Example: Entry 7 with labels {1:"low", 2:"mid", 3:"high"} and Choices {7: 2} yields
        /// Q(7), A(1, unselected), A(2, selected), A(3, unselected).
        /// </summary>
        List<KeyValuePair<object, RenderOption>> CreatePositions(IEnumerable<Entry> elements)
        {
            var items = new List<KeyValuePair<object, RenderOption>>();
            foreach (var e in elements)
            {
                items.Add(new KeyValuePair<object, RenderOption>(e, RenderOption.Question));

                foreach (int value in e.RangeDescription.Keys)
                {
                    // A value in Choices overrides the stored answer and is written back into the
                    // Entry itself.
                    if (Choices?.ContainsKey(e.Id) ?? false)
                        e.SelectedValue = Choices[e.Id];
                    items.Add(new KeyValuePair<object, RenderOption>(new RangeData()
                    {
                        IdEntry = e.Id,
                        RangeValue = value,
                        RangeText = e.RangeDescription[value],
                        IsSelected = e.SelectedValue.GetValueOrDefault(-1) == value
                    }, RenderOption.Answer));
                }
            }
            return items;
        }

        /// <summary>
        /// One Answer row. IdEntry ties it to its question for the single-choice grouping.
        /// </summary>
        private class RangeData
        {
            public int IdEntry { get; set; }
            public int RangeValue { get; set; }
            public bool IsSelected { get; set; }
            public string RangeText { get; set; }
        }

        public KeyValuePair<object, TriggerAction> GetValuesForClickedPosition(int position)
        {
            return new KeyValuePair<object, TriggerAction>();
        }

        /// <summary>
        /// A box that is already registered keeps the question id it was first given.
        /// </summary>
        void Register(CheckBox checkBox, int idEntry)
        {
            if (CheckBoxes == null)
                CheckBoxes = new Dictionary<CheckBox, int>();
            if (!CheckBoxes.ContainsKey(checkBox))
                CheckBoxes.Add(checkBox, idEntry);
        }

        /// <summary>
        /// Locks the chosen box and clears and unlocks the others of its question, which gives
        /// radio-button behaviour.
        /// </summary>
        void SetSelected(CheckBox checkBox)
        {
            checkBox.Clickable = false;
            foreach (var cb in CheckBoxes.Keys)
            {
                if (checkBox != cb && CheckBoxes[cb] == CheckBoxes[checkBox])
                {
                    cb.Clickable = true;
                    // Unchecking the other boxes raises their CheckedChange with IsChecked false,
                    // which their handlers ignore, so only the new choice is reported.
                    cb.Checked = false;
                }
            }
        }
    }
}
