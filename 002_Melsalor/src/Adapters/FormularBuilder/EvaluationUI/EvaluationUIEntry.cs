using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.EvaluationUI;
using Melsalor.Chart.Model;
using Ixvirio.Service;

namespace Melsalor.Adapters.FormularBuilder.EvaluationUI
{
    /// <summary>
    /// Rows of the overall evaluation form; each header precedes its group.
    /// </summary>
    public enum EntryType { Header, TaskItem, Header1, AimScore, BarrierScore, Header2, Duration, Wellbeing }

    /// <summary>
    /// Same text and value split as in the other form entries.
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
