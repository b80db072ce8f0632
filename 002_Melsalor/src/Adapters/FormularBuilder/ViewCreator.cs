/*
 * Turns a list of form entries into Android list row views and reports what the user does through
 * events. Setting Items copies the entries and builds a matching position table that pairs each
 * entry with a render option. Headers get Header, and items get Item or, when the next entry is a
 * header or the list ends, ItemBottomBorder, which shows a separator. GetView reads that table to
 * choose the row chrome, and CreateItem then chooses a layout from the entry's ItemStyle. It wires
 * the row's controls so that they write new values back into the Entry and raise
 * OnActionTriggered. Swap, IsSwapable and IsMoveable support reordering of sortable rows and keep
 * the item list and the position table in step. Items must be set before any call that takes a
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Melsalor.Statistics;
using Android.Graphics;
using Android.Text;
using Melsalor.Utils;
using Android.Support.V7.Widget;

namespace Melsalor.Adapters.FormularBuilder
{
    public class ViewCreator : IViewCreator<BaseEntry>
    {
        /// <summary>
        /// Header is used for header entries, Item for ordinary rows, and ItemBottomBorder for the
        /// last row before a header or the end of the list. GetView maps BorderLine to a bare
        /// separator layout.
        /// </summary>
        public enum RenderOption
        {
            BorderLine,
            Header,
            Item,
            ItemBottomBorder
        }

        public event onActionTriggered OnActionTriggered;
        public event onValueSelected OnValueSelected;
        public event onDatasetChanged OnDatasetChanged;
        public event onItemsSwapped OnItemsSwapped;

        /// <summary>
        /// items and ItemPositions hold the same entries at the same indices. The Items setter
        /// replaces both together and Swap exchanges entries in both together.
        /// </summary>
        private List<BaseEntry> items;
        public IEnumerable<BaseEntry> Items
        {
            get => items;
            set 
            {
                // ToList makes a new list, so Swap can reorder the entries without changing the
                // sequence the caller passed in.
                items = value.ToList();
                ItemPositions = CreatePositions(value);
            }
        }
        public int ItemsCount => this.Items.Count();
        public LayoutInflater Inflater { get; set; }
        private List<KeyValuePair<object, RenderOption>> ItemPositions {get;set;}

        public ViewCreator(LayoutInflater inflater)
        {
            Inflater = inflater;
        }

        /// <summary>
        /// A null entry gives -1. Otherwise the entry must implement IObjectId, because the result
        /// of the as-cast is dereferenced directly.
        /// </summary>
        public int GetItemId(int position)
        {
            if(ItemPositions[position].Key == null)
            {
                return -1;
            }
            return (ItemPositions[position].Key as IObjectId).Id;
        }

        /// <summary>
        /// Exchanges the two slots in the position table and in the item list, then raises
        /// OnDatasetChanged before OnItemsSwapped. OnDatasetChanged is invoked directly, so it
        /// needs a subscriber.
        /// </summary>
        public void Swap(int swapItem, int with)
        {
            KeyValuePair<object, RenderOption> temp = ItemPositions.ElementAt(swapItem);
            ItemPositions[swapItem] = ItemPositions[with];
            ItemPositions[with] = temp;

            var temp2 = items[swapItem];
            items[swapItem] = items[with];
            items[with] = temp2;

            OnDatasetChanged.Invoke();
            // After the exchange, ItemPositions[swapItem] holds the entry that came from `with`.
            // Swapping 2 and 3 therefore passes the old entry 2 first and the old entry 3 second.
            OnItemsSwapped?.Invoke(temp.Key, ItemPositions[swapItem].Key);
        }

        /// <summary>
        /// Both rows must be Entry objects with the Sortable or SortableClickable style. A header,
        /// or any other style on either side, blocks the swap.
        /// </summary>
        public bool IsSwapable(int swapItem, int with)
        {
            var itemSource = ItemPositions.ElementAt(swapItem).Key as Entry;
            var itemTarget = ItemPositions.ElementAt(with).Key as Entry;

            if (itemSource == null || !(itemSource.Style == ItemStyle.Sortable || itemSource.Style == ItemStyle.SortableClickable))
            {
                return false;
            }
            return itemTarget != null && (itemTarget.Style == ItemStyle.Sortable || itemTarget.Style == ItemStyle.SortableClickable);
        }

        public bool IsMoveable(int position)
        {
            var item = ItemPositions.ElementAt(position).Key;
            return item is Entry && ((item as Entry).Style == ItemStyle.Sortable || (item as Entry).Style == ItemStyle.SortableClickable);
        }

        /// <summary>
        /// Headers are never enabled. Sortable entries are disabled, but SortableClickable entries
        /// stay enabled, which is the only difference between the two styles here.
        /// </summary>
        public bool IsEnabled(int position)
        {
            var item = ItemPositions.ElementAt(position).Key;

            if (item is HeaderEntry)
            {
                return false;
            }
            if(item is Entry)
            {
                return !((item as Entry).Style == ItemStyle.Sortable);
            }
            // Anything that is neither a header nor an Entry counts as enabled.
            return true;
        }

        public View GetView(int position, View convertView, ViewGroup parent)
        {
            if (Inflater == null)
            {
                throw new ArgumentNullException(nameof(Inflater));
            }

            // convertView is ignored and each call inflates a new view. A render option not listed
            // below returns null.
            View view = null;
            var info = ItemPositions[position];
            var item = info.Key;
            var renderOption = info.Value;
            switch (renderOption)
            {
                case RenderOption.BorderLine:
                    view = CreateBorder(renderOption, parent);
                    break;
                case RenderOption.Header:
                    view = CreateHeader(item as HeaderEntry, renderOption, parent);
                    break;
                case RenderOption.ItemBottomBorder:
                // Both item options go through CreateItem, which adds the bottom separator
                // afterwards for ItemBottomBorder.
                case RenderOption.Item:
                    view = CreateItem(item as Entry, renderOption, parent);
                    break;
            }

            return view;
        }

        private View CreateBorder(RenderOption renderOption, ViewGroup parent)
        {
            return Inflater.Inflate(Resource.Layout.list_item_separator, parent, false);
        }

        private View CreateHeader(HeaderEntry item, RenderOption renderOption, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_header, parent, false);
            var labelHeader = view.FindViewById<TextView>(Resource.Id.textView_header);
            labelHeader.Text = item.Key;
            return view;
        }

        private View CreateItem(Entry item, RenderOption renderOption, ViewGroup parent)
        {
            View view = null;

            // Any style not listed here throws NotImplementedException, so a new ItemStyle needs
            // its own case.
            switch (item.Style)
            {
                case ItemStyle.ArrowRight:
                    view = CreateArrowRightView(item, parent);
                    break;
                case ItemStyle.KeyOnly:
                case ItemStyle.KeyDeletable:
                    view = CreateKeyView(item, parent);
                    break;
                case ItemStyle.Value:
                    view = CreateValueView(item, parent);
                    break;
                case ItemStyle.Toggle:
                    view = CreateToggleView(item, parent);
                    break;
                case ItemStyle.Sortable:
                case ItemStyle.SortableClickable:
                    view = CreateSortableView(item, parent);
                    break;
                case ItemStyle.ColorTag:
                    view = CreateTagView(item, parent);
                    break;
                case ItemStyle.ColorRow:
                    view = CreateColorView(item, parent);
                    break;
                case ItemStyle.TextInput:
                case ItemStyle.NumberInput:
                    view = CreateInputView(item, item.Style, parent);
                    break;
                case ItemStyle.RatingBar:
                    view = CreateRatingBar(item, parent);
                    break;
                case ItemStyle.MultiLineTextView:
                    view = CreateMultiLineTextView(item, parent);
                    break;
                default:
                    throw new NotImplementedException();
            }

            // This runs after the style-specific builder. The input, sortable and tag views put
            // Value into this header label, and this line then replaces that text with Key.
            var label = view.FindViewById<TextView>(Resource.Id.textView_header);
            if (label != null)
            {
                label.Text = item.Key;
            }

            // The separator is dereferenced without a check, so every item layout that can end a
            // section must contain view_separator.
            if (renderOption == RenderOption.ItemBottomBorder)
            {
                var separator = view.FindViewById<View>(Resource.Id.view_separator);
                separator.Visibility = ViewStates.Visible;
            }

            return view;
        }

        private View CreateArrowRightView(Entry item, ViewGroup parent)
        {
            return Inflater.Inflate(Resource.Layout.list_item, parent, false);
        }

        private View CreateKeyView(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_key, parent, false);
            var buttonDelete = view.FindViewById<ImageView>(Resource.Id.imageView_delete);
            
            // Only KeyDeletable shows the delete icon and makes its click raise ItemDeleted.
            // KeyOnly sets the icon to Gone, so it takes up no space.
            if(item.Style == ItemStyle.KeyDeletable)
            {
                buttonDelete.Visibility = ViewStates.Visible;
                buttonDelete.Click += delegate { OnActionTriggered?.Invoke(item, TriggerAction.ItemDeleted);};
            }
            else
            {
                buttonDelete.Visibility = ViewStates.Gone;
            }
            return view;
        }

        private View CreateValueView(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_value, parent, false);
            var labelValue = view.FindViewById<TextView>(Resource.Id.textView_value);
            labelValue.Text = item.Value?.ToString();
            return view;
        }

        private View CreateInputView(Entry item, ItemStyle style, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_input, parent, false);
            var label = view.FindViewById<TextView>(Resource.Id.textView_header);
            label.Text = item.Value?.ToString();

            var textBox = view.FindViewById<EditText>(Resource.Id.editText_input);
            textBox.Text = item.Value?.ToString();
            // Puts the cursor after the existing text, or at 0 when there is no value.
            textBox.SetSelection(item.Value != null ? item.Value.ToString().Length : 0);
            // The handler is attached after the initial text is set, so filling the box does not
            // raise it. After that, every change writes the text back into item.Value and raises
            // TextChanged.
            textBox.TextChanged += delegate { item.Value = textBox.Text; OnActionTriggered?.Invoke(item, TriggerAction.TextChanged); };
            if (style == ItemStyle.NumberInput)
            {
                // ClassNumber asks for numeric input, but the value is still stored as a string.
                textBox.InputType = InputTypes.ClassNumber;
            }

            return view;
        }

        private View CreateMultiLineTextView(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_multiText, parent, false);
            var layout = view.FindViewById<LinearLayout>(Resource.Id.layout_text);
            var label = view.FindViewById<TextView>(Resource.Id.textview_title);
            // The text paddings scale with the title's text size in pixels. A 14 px title gives
            // left 182, top 98, right 98 and bottom 28.
            var textSizeRef = label.TextSize;
            // The value must be a Dictionary<string,string>. Each pair becomes one horizontal row
            // with the key on the left and the value on the right.
            var dic = item.Value as Dictionary<string,string>;
            if(dic == null)
            {
                throw new Java.Lang.IllegalArgumentException("item.Value must be of type Dictionary<string, string> and must not be null!");
            }
            foreach(var row in dic)
            {
                var rowLayout = new LinearLayout(Inflater.Context);
                rowLayout.Orientation = Orientation.Horizontal;
                rowLayout.LayoutParameters = new LinearLayout.LayoutParams(
                        LinearLayout.LayoutParams.MatchParent,
                        LinearLayout.LayoutParams.WrapContent);
                rowLayout.SetBackgroundColor(Color.White);

                var tv = new TextView(Inflater.Context);
                tv.Text = row.Key;
                tv.SetTextColor(Color.ParseColor("#222222"));
                tv.SetPadding(Convert.ToInt32(13 * textSizeRef), Convert.ToInt32(7 * textSizeRef), Convert.ToInt32(7 * textSizeRef), Convert.ToInt32(2 * textSizeRef));
                tv.LayoutParameters = new LinearLayout.LayoutParams(
                        LinearLayout.LayoutParams.WrapContent,
                        LinearLayout.LayoutParams.WrapContent);
                tv.RequestLayout();
                rowLayout.AddView(tv);

                var tv2 = new TextView(Inflater.Context);
                tv2.Text = row.Value;
                tv2.SetTextColor(Color.ParseColor("#a2a2a2"));
                tv2.SetPadding(Convert.ToInt32(13 * textSizeRef), Convert.ToInt32(7 * textSizeRef), Convert.ToInt32(7 * textSizeRef), Convert.ToInt32(2 * textSizeRef));
                // The weight of 1 lets the value cell fill the rest of the row's width, so right
                // gravity moves its text to the far edge.
                tv2.LayoutParameters = new LinearLayout.LayoutParams(
                        LinearLayout.LayoutParams.MatchParent,
                        LinearLayout.LayoutParams.WrapContent,
                        1);
                tv2.Gravity = GravityFlags.Right;
                tv2.RequestLayout();
                rowLayout.AddView(tv2);

                rowLayout.RequestLayout();
                layout.AddView(rowLayout);
            }

            return view;
        }

        private View CreateRatingBar(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_rating, parent, false);
            var label = view.FindViewById<TextView>(Resource.Id.textView_header);
            label.Text = item.Key;
            // The label is hidden with Gone when Key is null or empty.
            label.Visibility = !string.IsNullOrEmpty(item.Key) ? ViewStates.Visible : ViewStates.Gone;
            var rating = view.FindViewById<RatingBar>(Resource.Id.ratingBar_value);
            // The bar has seven whole-number stars, so ratings go from 0 to 7 in steps of 1.
            rating.NumStars = 7;
            rating.StepSize = 1;

            if (item.Value != null)
            {
                // The change handler below writes back whole ratings as text, such as "5", which
                // int.Parse can read here again.
                rating.Rating = int.Parse(item.Value.ToString());
            }
            // Attached after the stored rating is shown, so drawing the row reports no rating.
            rating.RatingBarChange += delegate (object sender, RatingBar.RatingBarChangeEventArgs e) { item.Value = e.Rating.ToString(); OnActionTriggered?.Invoke(item, TriggerAction.RatingGiven); };
            return view;
        }

        private View CreateToggleView(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_toggle, parent, false);
            var checkBox = view.FindViewById<CheckBox>(Resource.Id.toggle_setting);
            // A null value means unchecked. Otherwise the value must be text that bool.Parse
            // accepts, such as "True" or "False".
            checkBox.Checked = item.Value != null && bool.Parse(item.Value.ToString());
            // Writes the new state back as a bool string and raises ItemSelected or ItemUnselected
            // to match it.
            checkBox.CheckedChange += delegate { item.Value = checkBox.Checked.ToString(); OnActionTriggered?.Invoke(item, checkBox.Checked ? TriggerAction.ItemSelected : TriggerAction.ItemUnselected); };
            return view;
        }

        private View CreateSortableView(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_move, parent, false);
            var label = view.FindViewById<TextView>(Resource.Id.textView_header);
            label.Text = item.Value?.ToString();

            var moveIcon = view.FindViewById<ImageView>(Resource.Id.imageView_handler);
            // Touching the handle raises MoveInvoked but sets Handled to false, so the touch still
            // goes on to other handlers.
            moveIcon.Touch += delegate (object sender, View.TouchEventArgs e) { e.Handled = false; OnActionTriggered?.Invoke(item, TriggerAction.MoveInvoked); };
            
            var removeIcon = view.FindViewById<ImageView>(Resource.Id.imageView_delete);
            // The remove icon always raises ItemDeleted, whatever sortable style the entry has.
            removeIcon.Click += delegate { OnActionTriggered?.Invoke(item, TriggerAction.ItemDeleted); };

            return view;
        }

        private View CreateTagView(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_tag, parent, false);
            var label = view.FindViewById<TextView>(Resource.Id.textView_header);
            label.Text = item.Value?.ToString();

            var tag = view.FindViewById<LinearLayout>(Resource.Id.linear_layout_color_view);
            // The value is used both as the label text and as the colour string for the swatch,
            // for example "#ff0000".
            tag.SetBackgroundColor(Color.ParseColor(item.Value?.ToString()));

            return view;
        }

        private View CreateColorView(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.list_item_color_row, parent, false);
            var tag = view.FindViewById<LinearLayout>(Resource.Id.linear_layout_color_view);
            var label = view.FindViewById<TextView>(Resource.Id.textView_color_label);
            label.Text = item.Key;
            var color = Color.ParseColor(item.Value?.ToString());
            // The label text is white on dark colours and black on light ones, judged by
            // IsDarkColor.
            label.SetTextColor(color.IsDarkColor() ? Color.White : Color.Black);
            tag.SetBackgroundColor(color);
            return view;
        }

        private List<KeyValuePair<object, RenderOption>> CreatePositions(IEnumerable<BaseEntry> elements)
        {
            var result = new List<KeyValuePair<object, RenderOption>>();

            // Each element looks one entry ahead. For [Header, A, B, Header, C] the result is
            // Header, Item, ItemBottomBorder, Header, ItemBottomBorder.
            for (int i = 0; i < elements.Count(); i++)
            {
                var current = elements.ElementAt(i);
                // ElementAtOrDefault gives null past the last element, and the check below treats
                // that null as the end of the list.
                var next = elements.ElementAtOrDefault(i + 1);
                var renderOption = current is HeaderEntry ? RenderOption.Header : RenderOption.Item;

                if (renderOption == RenderOption.Item && ((next is HeaderEntry || next == null)))
                {
                    renderOption = RenderOption.ItemBottomBorder;
                }

                result.Add(new KeyValuePair<object, RenderOption>(current, renderOption));
            }

            return result;
        }
    }
}
