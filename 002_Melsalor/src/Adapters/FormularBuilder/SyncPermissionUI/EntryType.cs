using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using fenlario.Tools;
using Melsalor.Adapters.FormularBuilder.SyncPermissionUI;
using Melsalor.Modules.FormularBuilder.UI;
using Ixvirio.Controls;
using Ixvirio.Core.Base;
using Ixvirio.Extensions;
using Ixvirio.Service.Settings;

namespace Melsalor.Adapters.FormularBuilder.SyncPermissionUI
{
    /// <summary>
    /// Rows that pick which kinds of data may be synced.
    /// </summary>
    public enum EntryType { HeaderAllgemein, Timeframe, Section, Questionairy, Evaluation, DailyEvaluation }
}
