// Not an Android type: what the device's commands do to the views of the screen, as a user's finger would, and the
// screen's view tree as text. A view that the user could not reach (gone, hidden, disabled) or that does not take the
// action gives an InvalidOperationException with the reason.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Android
{
    public static class ViewActions
    {
        // tap ID: as Android's touch, the view takes the tap if it is clickable (a button, or a view with Click
        // handlers): its Click handlers run (a check box toggles first); else the tap goes to the nearest clickable view
        // around it, or to the list row it is in.
        public static void Tap(View view)
        {
            CheckReachable(view);
            for (View target = view; target != null; target = target.Parent as View)
            {
                if (target.Clickable)
                {
                    if (!target.Enabled)
                        throw new InvalidOperationException(Name(target) + " is disabled");
                    target.PerformClick();
                    return;
                }
                AdapterView list = target.Parent as AdapterView;
                if (list != null)
                {
                    TapRow(list, list.IndexOfChild(target));
                    return;
                }
            }
            throw new InvalidOperationException(Name(view) + " does not react to a tap");
        }

        // long ID: the view's LongClick handlers run; a list row without them raises the list's ItemLongClick.
        public static void LongTap(View view)
        {
            CheckReachable(view);
            AdapterView list = view.Parent as AdapterView;
            bool handled = view.PerformLongClick() || list != null && list.PerformItemLongClick(view, list.IndexOfChild(view), list.RowId(list.IndexOfChild(view)));
            if (!handled)
                throw new InvalidOperationException(Name(view) + " does not react to a long press");
        }

        // item ID N: row N (from 0) of a list is tapped: a row with its own Click handlers takes the tap, else the
        // list raises ItemClick with the row's position and id.
        public static void ItemClick(View list, int position)
        {
            AdapterView adapterView = list as AdapterView;
            if (adapterView == null)
                throw new InvalidOperationException(Name(list) + " is not a list");
            CheckReachable(adapterView);
            TapRow(adapterView, position);
        }

        static void TapRow(AdapterView list, int position)
        {
            View row = list.RowAt(position);
            if (row.Visibility != ViewStates.Visible)
                throw new InvalidOperationException("row " + position + " is not shown");
            if (row.Clickable)
            {
                row.PerformClick();
                return;
            }
            if (!list.IsRowEnabled(position))
                throw new InvalidOperationException("row " + position + " of " + Name(list) + " is disabled");
            if (!list.PerformItemClick(row, position, list.RowId(position)))
                throw new InvalidOperationException(Name(list) + " does not react to a tap on a row");
        }

        // The view with the id in row N of the list, for the actions on a view in a row (tap, long, type, check, rate).
        public static View RowChild(View list, int position, int childId)
        {
            AdapterView adapterView = list as AdapterView;
            if (adapterView == null)
                throw new InvalidOperationException(Name(list) + " is not a list");
            View child = adapterView.RowAt(position).FindViewById(childId);
            if (child == null)
                throw new InvalidOperationException("row " + position + " has no view with that id");
            return child;
        }

        // The view in row N of the list that shows the text (a check box's or button's label), for "text" in a row form.
        public static View RowChild(View list, int position, string text)
        {
            AdapterView adapterView = list as AdapterView;
            if (adapterView == null)
                throw new InvalidOperationException(Name(list) + " is not a list");
            View child = FindByText(adapterView.RowAt(position), text);
            if (child == null)
                throw new InvalidOperationException("row " + position + " has no view that shows \"" + text + "\"");
            return child;
        }

        // The view in the tree (list rows included) whose text is that text: one that the user reaches first, else
        // the first; null when none shows it.
        public static View FindByText(View root, string text)
        {
            List<View> found = All(root).Where(view => view is TextView && ((TextView)view).Text == text).ToList();
            return found.FirstOrDefault(Reachable) ?? found.FirstOrDefault();
        }

        static bool Reachable(View view)
        {
            for (View shown = view; shown != null; shown = shown.Parent as View)
            {
                if (shown.Visibility != ViewStates.Visible)
                    return false;
            }
            return true;
        }

        // type ID TEXT: the text replaces an input's text (TextChanged is raised); a date picker takes "yyyy-MM-dd" or
        // "dd.MM.yyyy", a time picker "HH:mm".
        public static void Type(View view, string text)
        {
            CheckReachable(view);
            if (!view.Enabled)
                throw new InvalidOperationException(Name(view) + " is disabled");
            if (view is EditText)
            {
                ((EditText)view).Text = text;
                return;
            }
            if (view is DatePicker)
            {
                DateTime date = DateTime.ParseExact(text, new[] { "yyyy-MM-dd", "dd.MM.yyyy", "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                ((DatePicker)view).UpdateDate(date.Year, date.Month - 1, date.Day);
                return;
            }
            if (view is TimePicker)
            {
                TimeSpan time = TimeSpan.ParseExact(text, new[] { @"h\:mm", @"hh\:mm" }, CultureInfo.InvariantCulture);
                ((TimePicker)view).CurrentHour = Java.Lang.Integer.ValueOf(time.Hours);
                ((TimePicker)view).CurrentMinute = Java.Lang.Integer.ValueOf(time.Minutes);
                return;
            }
            throw new InvalidOperationException(Name(view) + " takes no text");
        }

        // check ID: a check box, switch or radio button is tapped (toggled; a radio button only checks).
        public static void Check(View view)
        {
            if (!(view is CompoundButton))
                throw new InvalidOperationException(Name(view) + " cannot be checked");
            Tap(view);
        }

        // rate ID N: a rating bar is set to N stars by the user.
        public static void Rate(View view, float rating)
        {
            CheckReachable(view);
            RatingBar bar = view as RatingBar;
            if (bar == null)
                throw new InvalidOperationException(Name(view) + " takes no rating");
            if (!bar.Enabled)
                throw new InvalidOperationException(Name(view) + " is disabled");
            bar.SetRating(rating, true);
        }

        // nav ID: the drawer entry with the id (a NavigationView's menu item) is selected.
        public static void Navigate(View root, int itemId)
        {
            NavigationView navigation = All(root).OfType<NavigationView>().FirstOrDefault(view => view.Menu.FindItem(itemId) != null);
            if (navigation == null)
                throw new InvalidOperationException("no drawer entry with that id");
            if (!navigation.SelectItem(itemId))
                throw new InvalidOperationException("the drawer entry is hidden or disabled");
        }

        // nav "TITLE": the drawer entry with that title is selected.
        public static void Navigate(View root, string title)
        {
            foreach (NavigationView navigation in All(root).OfType<NavigationView>())
            {
                DeviceMenu.Item item = ((DeviceMenu)navigation.Menu).Items.FirstOrDefault(entry => entry.Title == title);
                if (item != null)
                {
                    if (!navigation.SelectItem(item.ItemId))
                        throw new InvalidOperationException("the drawer entry is hidden or disabled");
                    return;
                }
            }
            throw new InvalidOperationException("no drawer entry \"" + title + "\"");
        }

        // The texts of the toasts shown on the device since the last call.
        public static IList<string> TakeToasts(Device device)
        {
            List<string> toasts = DeviceViews.Of(device).Toasts;
            lock (toasts)
            {
                List<string> shown = new List<string>(toasts);
                toasts.Clear();
                return shown;
            }
        }

        // The menu's items, one a line: id name and title (hidden ones left out).
        public static string PrintMenu(IMenu menu, Func<int, string> idName, string indent = "")
        {
            StringWriter output = new StringWriter();
            PrintItems(menu, indent, idName, output);
            return output.ToString();
        }

        // The view tree, one view a line, children indented: id name (- for none), type, text, state (checked, rating,
        // date, time, background colour, disabled, gone); a list's rows (as its adapter built them) marked [N] with the
        // views in them; a closed drawer's entries (id and title); the texts that a custom view draws, at x,y in it.
        // Layouts without id that only hold other views are left out.
        public static string Print(View root, Func<int, string> idName, string indent = "")
        {
            StringWriter output = new StringWriter();
            Print(root, indent, "", idName, output);
            return output.ToString();
        }

        static void Print(View view, string indent, string mark, Func<int, string> idName, TextWriter output)
        {
            // A layout without id that only holds other views is left out; its children stand in its place.
            bool holder = mark == "" && view.Id == -1 && view.Visibility == ViewStates.Visible && (view.GetType() == typeof(LinearLayout) || view.GetType() == typeof(FrameLayout) || view.GetType() == typeof(ScrollView) || view.GetType() == typeof(RadioGroup));
            if (holder)
            {
                ViewGroup layout = (ViewGroup)view;
                for (int i = 0; i < layout.ChildCount; i++)
                    Print(layout.GetChildAt(i), indent, "", idName, output);
                return;
            }

            output.WriteLine(indent + mark + (idName(view.Id) ?? "-") + " " + view.GetType().Name + State(view, idName));
            if (view.Visibility != ViewStates.Visible)
                return;

            // A custom view shows what it draws; the stand-in's own views show their state above.
            if (view.GetType().Assembly != typeof(View).Assembly)
            {
                Canvas canvas = new Canvas();
                view.DrawOwn(canvas);
                foreach (DrawnText text in canvas.Texts)
                    output.WriteLine(indent + "  " + text);
            }

            // A drawer's entries are listed in full while it is open.
            NavigationView navigation = view as NavigationView;
            if (navigation != null && DrawerOpen(navigation))
                PrintItems(navigation.Menu, indent + "  ", idName, output);

            AdapterView list = view as AdapterView;
            if (list != null)
                list.EnsureRows();
            ViewGroup group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
                Print(group.GetChildAt(i), indent + "  ", list != null ? "[" + i + "] " : "", idName, output);
        }

        static void PrintItems(IMenu menu, string indent, Func<int, string> idName, TextWriter output)
        {
            for (int i = 0; i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                DeviceMenu.Item known = item as DeviceMenu.Item;
                if (item.IsVisible)
                    output.WriteLine(indent + (idName(item.ItemId) ?? "-") + " MenuItem \"" + (known != null ? known.Title : "") + "\"");
            }
        }

        static bool DrawerOpen(View view)
        {
            DrawerLayout drawers = view.Parent as DrawerLayout;
            return drawers == null || drawers.IsDrawerOpen(view);
        }

        static string State(View view, Func<int, string> idName)
        {
            string state = "";
            TextView textView = view as TextView;
            if (textView != null)
                state += " \"" + textView.Text + "\"";
            CompoundButton button = view as CompoundButton;
            if (button != null)
                state += button.Checked ? " [x]" : " [ ]";
            RatingBar ratingBar = view as RatingBar;
            if (ratingBar != null)
                state += " rating " + ratingBar.Rating.ToString(CultureInfo.InvariantCulture) + "/" + ratingBar.NumStars;
            DatePicker datePicker = view as DatePicker;
            if (datePicker != null)
                state += " " + datePicker.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            TimePicker timePicker = view as TimePicker;
            if (timePicker != null)
                state += " " + timePicker.CurrentHour.IntValue().ToString("00") + ":" + timePicker.CurrentMinute.IntValue().ToString("00");
            if (view.Parent is DrawerLayout && DrawerLayout.IsDrawer(view))
                state += ((DrawerLayout)view.Parent).IsDrawerOpen(view) ? " (drawer open)" : " (drawer)";
            NavigationView navigation = view as NavigationView;
            if (navigation != null && !DrawerOpen(navigation))
            {
                List<string> entries = new List<string>();
                for (int i = 0; i < navigation.Menu.Size(); i++)
                {
                    DeviceMenu.Item entry = navigation.Menu.GetItem(i) as DeviceMenu.Item;
                    if (navigation.Menu.GetItem(i).IsVisible)
                        entries.Add((idName(navigation.Menu.GetItem(i).ItemId) ?? "-") + (entry != null ? " \"" + entry.Title + "\"" : ""));
                }
                state += " entries: " + string.Join(" ", entries);
            }
            ColorDrawable background = view.Background as ColorDrawable;
            if (background != null)
                state += " color #" + background.Color.ToArgb().ToString("X8");
            if (!view.Enabled)
                state += " (disabled)";
            if (view.Visibility == ViewStates.Gone)
                state += " (gone)";
            else if (view.Visibility == ViewStates.Invisible)
                state += " (invisible)";
            return state;
        }

        // The view and every view in it.
        static IEnumerable<View> All(View view)
        {
            yield return view;
            AdapterView list = view as AdapterView;
            if (list != null)
                list.EnsureRows();
            ViewGroup group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
                foreach (View child in All(group.GetChildAt(i)))
                    yield return child;
        }

        // The user reaches a view that is shown, in views that are shown.
        static void CheckReachable(View view)
        {
            for (View shown = view; shown != null; shown = shown.Parent as View)
            {
                if (shown.Visibility != ViewStates.Visible)
                    throw new InvalidOperationException(Name(view) + " is not shown");
            }
        }

        static string Name(View view)
        {
            return "the " + view.GetType().Name;
        }
    }
}
