/*
 * Plain date prompt on the same layout as DatePickerDialog but without the week label. It opens on
 * today or on the given date, and Save raises OnSubmit with the picked date, then dismisses and
 * disposes the dialog.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;

namespace Melsalor.Dialogs
{
    [Activity(Label = "Datum auswählen...")]
    public class DateSelectDialog : Dialog
    {
        public delegate void onSubmit(DateTime date);
        public event onSubmit OnSubmit;

        private DateTime? SelectedDate;
        private DatePicker DatePicker;
        private Button btnSave;

        public DateSelectDialog(Android.Content.Context context, DateTime? selectedDate) : base(context)
        {
            SelectedDate = selectedDate;
        }

        /// <summary>
        /// Initialize finds the picker, so it must run before SetValues applies the given date.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DatePickerDialog);
            Initialize();
            SetValues();
        }

        void SetValues()
        {
            if (SelectedDate != null)
                DatePicker.DateTime = SelectedDate.Value;
        }

        void HandleClick(object sender, EventArgs e)
        {
            // With no subscriber, nothing is reported, but the dialog still closes.
            OnSubmit?.Invoke(DatePicker.DateTime);
            Dismiss();
            Dispose();
        }

        void Initialize()
        {
            SetTitle("Datum auswählen...");
            DatePicker = FindViewById<DatePicker>(Resource.Id.DialogInput);
            DatePicker.CalendarViewShown = true;
            // The month is zero-based, hence Month - 1; no change listener is attached.
            DatePicker.Init(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day, null);
            btnSave = FindViewById<Button>(Resource.Id.btnSave);
            btnSave.Click += HandleClick;
        }
    }
}
