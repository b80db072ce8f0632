/*
 * Entry kinds of the sync permission form: a general header followed by five entries, Timeframe
 * through DailyEvaluation.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.SyncPermissionUI;

namespace Melsalor.Adapters.FormularBuilder.SyncPermissionUI
{
    public enum EntryType { HeaderAllgemein, Timeframe, Section, Questionairy, Evaluation, DailyEvaluation }
}
