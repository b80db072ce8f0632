using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.DailyEvaluationUI;
using Melsalor.Chart.Model;

namespace Melsalor.Adapters.FormularBuilder.DailyEvaluationUI
{
    /// <summary>
    /// Rows of the daily evaluation form; each header precedes the entries for its group.
    /// </summary>
    public enum EntryType { HeaderAllgemein, StatusAktivitäten, BewertungBefinden, HeaderVorsätze, BewertungVorsatz, HeaderStolperstein, BewertungStolperstein, HeaderErledigteAktivitäten, ErledigteAktivitäten, HeaderUnerledigteAktivitäten, UnerledigteAktivitäten, HeaderZufriedenheit, BewertungZufriedenheit, BewertungBalance, Reminder }

    /// <summary>
    /// Text is the German key used for translation lookup, Value is shown as it is.
    /// </summary>
    public interface ITextValue
    {
        int Id { get; }

        //References the content in German
        //A change of language will redirect to the id, leading to a proper translation with msgstr
        string Text { get; }

        //will not undergo further translation
        string Value { get; }
    }
}
