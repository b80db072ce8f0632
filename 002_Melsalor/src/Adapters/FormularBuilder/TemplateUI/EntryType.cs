using fenlario.Tools;
using Ixvirio;
using Ixvirio.Changelog;
using Ixvirio.Controls;
using Ixvirio.Core.Base;
using Ixvirio.Database.Interface;
using Ixvirio.Extensions;
using Ixvirio.Model;
using Ixvirio.Service;
using Ixvirio.Service.Lib;
using Ixvirio.Service.Settings;
using Ixvirio.Service.Sections;
using Ixvirio.Wrapper;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Pinview;
using Melsalor.Adapters.FormularBuilder.TemplateUI;
using Melsalor.Adapters.Todo;
using Melsalor.Dialogs;
using Melsalor.Modules.FormularBuilder.UI;

namespace Melsalor.Adapters.FormularBuilder.TemplateUI
{
    /// <summary>
    /// Rows of the template week entry form.
    /// </summary>
    public enum EntryType { HeaderAllgemein, Lebensbereich, Uhrzeit, Vorsatz, Stolperstein, HeaderInhalt, Hinzufügen, HeaderSonstiges, Wiederholung, Bewerten, SortableTask, Items, Date, Start, End, Delete }
}
