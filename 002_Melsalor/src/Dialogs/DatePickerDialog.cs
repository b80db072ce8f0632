/*
 * Dialog for picking the start of a week template. The picker opens on today or on the given date,
 * and a label shows the seven-day span from each newly picked day. Save hands the date and the
 * request code back to the receiver, then dismisses and disposes the dialog.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Java.Lang;

namespace Melsalor.Dialogs
{
    [Activity(Label = "Datum auswählen...")]
    public class DatePickerDialog : Dialog
    {
        private IDatetimeReceiver Receiver;
        private DateTime? SelectedDate;
        private int RequestCode;
        private DatePicker DatePicker;
        private TextView WeekTextView;
        private Button btnSave;

        public DatePickerDialog(Android.Content.Context context, IDatetimeReceiver receiver, DateTime? selectedDate, int requestCode) : base(context)
        {
            Receiver = receiver;
            SelectedDate = selectedDate;
            RequestCode = requestCode;
        }

        /// <summary>
        /// Initialize must run before SetValues, because SetValues uses the picker that Initialize
        /// finds; a given date then overrides today.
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
            // The request code lets one receiver tell apart the dialogs it opened.
            Receiver.OnValueSelected(DatePicker.DateTime, RequestCode);
            Dismiss();
            Dispose();
        }

        void Initialize()
        {
            SetTitle("Datum auswählen...");
            DatePicker = FindViewById<DatePicker>(Resource.Id.DialogInput);
            DatePicker.CalendarViewShown = true;
            WeekTextView = FindViewById<TextView>(Resource.Id.txtWeek);
            var listener = new DatePickerValueChangedListener(this.WeekTextView);
            // Android months are zero-based here, so March is passed as 2.
            DatePicker.Init(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day, listener);
            btnSave = FindViewById<Button>(Resource.Id.btnSave);
            btnSave.Click += HandleClick;
        }
    }

    internal class DatePickerValueChangedListener : Java.Lang.Object, DatePicker.IOnDateChangedListener
    {
        TextView TextToUpdate;
        public DatePickerValueChangedListener(TextView textToUpdate)
        {
            TextToUpdate = textToUpdate;
        }
        /// <summary>
        /// The span reads the picker's date and ignores the numeric arguments. A picked day D shows
        /// "D - D+6", both formatted as dd.MM.yyyy.
        /// </summary>
        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            var selectedDate = view.DateTime.Date;
            TextToUpdate.Text = $"Wochenvorlage vom {selectedDate.ToString("dd.MM.yyyy")} - {selectedDate.AddDays(6).ToString("dd.MM.yyyy")}";
        }
    }
}
