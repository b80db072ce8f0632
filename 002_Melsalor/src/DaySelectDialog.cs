/*
 * Shows a dialog that lists weekdays with checkboxes and reports the chosen days when its button
 * is pressed. The constructor seeds a map of all seven days as unchecked and keeps the days to
 * leave out. OnCreate builds a DaySelectionAdapter from those days, and each checkbox change the
 * adapter raises is written into the map. On submit, subscribers get the whole map, so excluded
 * days are still present and always false.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;

namespace Melsalor
{
    [Activity(Label = "Tage wählen")]
    public class DaySelectDialog : Dialog
    {
        private DaySelectionAdapter _adapter;
        private ListView _listView;
        private IEnumerable<DayOfWeek> _excluded;

        public event onSubmit OnSubmit;
        public delegate void onSubmit(Dictionary<DayOfWeek, bool> days);

        /// <summary>
        /// Holds all seven days whatever the exclusion; only OnValueChanged changes its entries.
        /// </summary>
        private Dictionary<DayOfWeek, bool> _days = new Dictionary<DayOfWeek, bool>();

        public DaySelectDialog(Android.Content.Context context, IEnumerable<DayOfWeek> excluded)
            : base(context)
        {
            this._days.Add(DayOfWeek.Monday, false);
            this._days.Add(DayOfWeek.Tuesday, false);
            this._days.Add(DayOfWeek.Wednesday, false);
            this._days.Add(DayOfWeek.Thursday, false);
            this._days.Add(DayOfWeek.Friday, false);
            this._days.Add(DayOfWeek.Saturday, false);
            this._days.Add(DayOfWeek.Sunday, false);

            this._excluded = excluded;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.DaySelectionDialog);

            SetTitle("Tage wählen");

            this._listView = FindViewById<ListView>(Resource.Id.DaySelectionDialogListView);

            this._adapter = new DaySelectionAdapter(this.LayoutInflater, this._excluded);

            this._adapter.OnValueChanged += OnValueChanged;

            this._listView.Adapter = this._adapter;

            var submit = FindViewById<Button>(Resource.Id.DaySelectionDialogButton);

            submit.Click += Button_Click;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // Passes the live dictionary rather than a copy, so a subscriber that keeps the
            // reference also sees later checkbox changes.
            this.OnSubmit?.Invoke(this._days);
        }

        private void OnValueChanged(DayOfWeek day, bool isChecked)
        {
            this._days[day] = isChecked;
        }

        /// <summary>
        /// Usable only after OnCreate has run, since _listView is assigned there.
        /// </summary>
        public DaySelectionAdapter GetDialogAdapter()
        {
            return this._listView.Adapter as DaySelectionAdapter;
        }
    }

}
