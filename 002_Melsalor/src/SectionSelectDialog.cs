/*
 * Shows a dialog that lists sections with checkboxes and reports the current selection whenever
 * any box changes. OnCreate builds the list and its adapter, connects the adapter's change event
 * to this dialog's own event, and sets the close button to dismiss the dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Ixvirio.Model;
using System;
using System.Collections.Generic;

namespace Melsalor
{
    [Activity(Label = "Lebensbereiche wählen")]
    public class SectionSelectDialog : Dialog
    {
        public delegate void onSectionSelectionChanged(IEnumerable<Section> sections);
        public event onSectionSelectionChanged OnSectionSelectionChanged;

        private SectionSelectionAdapter adapter;
        private ListView listView;

        public SectionSelectDialog(Context context) : base(context) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DailyScoreSelectionDialog);

            SetTitle("Lebensbereiche wählen");

            listView = FindViewById<ListView>(Resource.Id.selectionList);
            adapter = new SectionSelectionAdapter(LayoutInflater);
            // Each toggle passes on the whole current selection, not just the changed row, so
            // subscribers can replace their state in one step.
            adapter.OnValueChanged += delegate (int position, bool _checked)
            {
                if (OnSectionSelectionChanged != null)
                {
                    OnSectionSelectionChanged(adapter.GetSelectedSections());
                }
            };

            listView.Adapter = adapter;

            Button closeSelectionBtn = FindViewById<Button>(Resource.Id.closeSelectionBtn);
            closeSelectionBtn.Click += Button_Click;
        }

        private void Button_Click(Object sender, EventArgs e)
        {
            this.Dismiss();
        }

        /// <summary>
        /// Works only after OnCreate has run, since listView is assigned there.
        /// </summary>
        public SectionSelectionAdapter GetDialogAdapter()
        {
            return listView.Adapter as SectionSelectionAdapter;
        }
    }
}
