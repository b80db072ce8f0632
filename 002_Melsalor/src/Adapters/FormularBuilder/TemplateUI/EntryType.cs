/*
 * Entry kinds of the template form, valued 0 to 15 in declaration order. The TimeframeUI enum
 * repeats these names in the same order and adds ReminderTimeframe as 16.
 */
using Ixvirio;
using Ixvirio.Model;
using Ixvirio.Service;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.TemplateUI;
using Melsalor.Adapters.Todo;
using Melsalor.Dialogs;

namespace Melsalor.Adapters.FormularBuilder.TemplateUI
{
    public enum EntryType { HeaderAllgemein, Lebensbereich, Uhrzeit, Vorsatz, Stolperstein, HeaderInhalt, Hinzufügen, HeaderSonstiges, Wiederholung, Bewerten, SortableTask, Items, Date, Start, End, Delete }
}
