using Melsalor.Adapters.FormularBuilder.TimeframeUI;
using System;
using System.Collections.Generic;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
    /// <summary>
    /// Same rows as the template week form plus a reminder row.
    /// </summary>
    public enum EntryType { HeaderAllgemein, Lebensbereich, Uhrzeit, Vorsatz, Stolperstein, HeaderInhalt, Hinzufügen, HeaderSonstiges, Wiederholung, Bewerten, SortableTask, Items, Date, Start, End, Delete, ReminderTimeframe }

    public interface ITextValuesHolding
    {
        IEnumerable<ITextValue> TextValues { get; }
    }

    public interface ITextValue
    {
        int Id { get; }

        //References the content in German
        //A change of language will redirect to the id, leading to a proper translation with msgstr
        string Text { get; }

        //will not undergo further translation
        string Value { get; }
    }

    /// <summary>
    /// Value maps keys to texts, one per line.
    /// </summary>
    public interface IMultiLineTextValue
    {
        int Id { get; }

        //References the content in German
        //A change of language will redirect to the id, leading to a proper translation with msgstr
        string Text { get; }

        Dictionary<string, string> Value { get; }
    }

    /// <summary>
    /// A time span given by its start and end.
    /// </summary>
    public interface IDuration
    {
        DateTime Start { get; }
        DateTime End { get; }
    }
}
