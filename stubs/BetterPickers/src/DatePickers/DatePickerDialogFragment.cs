// Stand-in for BetterPickers.DatePickers.DatePickerDialogFragment: only its handler interface, which the app
// implements; the app opens no date picker of this library.
namespace BetterPickers.DatePickers
{
    public class DatePickerDialogFragment
    {
        public interface IDatePickerDialogHandler
        {
            // monthOfYear counts from 0.
            void OnDialogDateSet(int reference, int year, int monthOfYear, int dayOfMonth);
        }
    }
}
