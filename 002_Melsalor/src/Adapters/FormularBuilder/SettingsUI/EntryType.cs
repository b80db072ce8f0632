using Android.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.SettingsUI;
using Melsalor.Modules.FormularBuilder.UI;
using Ixvirio;
using Ixvirio.Changelog;
using Ixvirio.Controls;
using Ixvirio.Core.Base;
using Ixvirio.Extensions;
using Ixvirio.Service.Lib;
using Ixvirio.Service.Settings;
using Ixvirio.Wrapper;

namespace Melsalor.Adapters.FormularBuilder.SettingsUI
{
    /// <summary>
    /// Settings rows in display order, grouped under their headers.
    /// </summary>
    public enum EntryType
    {
        HeaderGeneral,
        SimpleMode,
        CaptureBalance,
        SyncCoach,
        ResetValues,
        DoBackup,
        RestoreBackup,
        HeaderTimemanagement,
        ReminderTimeframe,
        DefaultDuration,
        DailySchedule,
        HeaderNetworkManagement,
        OnlyWifiSync,
        AutoSync,
        AutoBackup,
        QuestionarySchedule,
        SyncOptions,
        HeaderInformation,
        PrivacyPolicy,
        SocioData,
        CeProduct,
        RestoreTest,
        Notification30,
        Notification180,
        WipeData
    }
}
