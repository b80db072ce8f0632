/*
 * Backs a ListView with one checkbox row per weekday and leaves out any excluded days. The
 * constructor builds a map from day to checked state, starting with Monday and skipping excluded
 * days. GetView maps a row position to a day through that map and shows the day's German name and
 * checked state. It writes user toggles back into the map before raising OnValueChanged with the
 * day and its new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Views;
using Android.Widget;

namespace Melsalor
{
    public class DaySelectionAdapter : BaseAdapter
    {
        /// <summary>
        /// Every DayOfWeek has a name here, so the lookup in GetView always finds a match.
        /// </summary>
        readonly Dictionary<DayOfWeek, string> DAYS_OF_WEEK = new Dictionary<DayOfWeek, string>
        {
            { DayOfWeek.Monday, "Montag" },
            { DayOfWeek.Tuesday, "Dienstag" },
            { DayOfWeek.Wednesday, "Mittwoch" },
            { DayOfWeek.Thursday, "Donnerstag" },
            { DayOfWeek.Friday, "Freitag" },
            { DayOfWeek.Saturday, "Samstag" },
            { DayOfWeek.Sunday, "Sonntag" }
        };

        public event onValueChanged OnValueChanged;
        public delegate void onValueChanged(DayOfWeek day, bool isChecked);

        /// <summary>
        /// Equals seven minus the excluded days; for example, excluding Saturday and Sunday gives
        /// five rows.
        /// </summary>
        public override int Count
        {
            get
            {
                return this._days.Count;
            }
        }

        private Dictionary<DayOfWeek, bool> _days = new Dictionary<DayOfWeek, bool>();
        private readonly LayoutInflater _inflater;

        public DaySelectionAdapter(LayoutInflater inflater, IEnumerable<DayOfWeek> excluded)
        {
            this._days = new Dictionary<DayOfWeek, bool>();

            if (inflater == null)
            {
                throw new ArgumentNullException("inflater");
            }

            this._inflater = inflater;

            // Reuses the sequence if it is already an array, otherwise copies it once so the seven
            // Contains checks don't enumerate it again; a null sequence makes ToArray throw
            // ArgumentNullException.
            DayOfWeek[] days = excluded as DayOfWeek[] ?? excluded.ToArray<DayOfWeek>();

            if (!days.Contains(DayOfWeek.Monday))
            {
                this._days.Add(DayOfWeek.Monday, false);
            }

            if (!days.Contains(DayOfWeek.Tuesday))
            {
                this._days.Add(DayOfWeek.Tuesday, false);
            }

            if (!days.Contains(DayOfWeek.Wednesday))
            {
                this._days.Add(DayOfWeek.Wednesday, false);
            }

            if (!days.Contains(DayOfWeek.Thursday))
            {
                this._days.Add(DayOfWeek.Thursday, false);
            }

            if (!days.Contains(DayOfWeek.Friday))
            {
                this._days.Add(DayOfWeek.Friday, false);
            }

            if (!days.Contains(DayOfWeek.Saturday))
            {
                this._days.Add(DayOfWeek.Saturday, false);
            }

            if (!days.Contains(DayOfWeek.Sunday))
            {
                this._days.Add(DayOfWeek.Sunday, false);
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            // Uses the DayOfWeek number as the id, so Sunday is 0 and Monday is 1, whatever the
            // row position.
            return (int)this._days.ElementAt(position).Key;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var day = this._days.ElementAt(position);

            // A fresh view is inflated on every call and convertView is not reused, so no handler
            // from an earlier row is carried over.
            View view = _inflater.Inflate(Resource.Layout.DaySelectionItem, parent, false);

            var label = view.FindViewById<TextView>(Resource.Id.DaySelectionItemText);
            var checkbox = view.FindViewById<CheckBox>(Resource.Id.DaySelectionItemBox);

            // The checkbox is set from the stored state before its handler is attached, so a view
            // that is recreated shows the selection.
            label.Text = this.DAYS_OF_WEEK[day.Key];
            checkbox.Checked = day.Value;

            checkbox.CheckedChange += (sender, e) =>
            {
                var _checkbox = sender as CheckBox;

                if (_checkbox == null)
                {
                    return;
                }

                // Keeps the adapter's own state in step so a re-created row shows the toggle, then
                // notifies the dialog.
                this._days[day.Key] = _checkbox.Checked;

                this.OnValueChanged?.Invoke(day.Key, _checkbox.Checked);
            };

            return view;
        }
    }
}
