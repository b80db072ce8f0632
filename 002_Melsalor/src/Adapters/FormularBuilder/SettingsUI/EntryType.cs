/*
 * Entry kinds of the settings form. Each of the four header members is followed by the entries of
 * its group. Values follow declaration order, from 0 for HeaderGeneral to 24 for WipeData.
 */
using Android.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.SettingsUI;
using Ixvirio;

namespace Melsalor.Adapters.FormularBuilder.SettingsUI
{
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
        /// <summary>
        /// Despite the digits in their names, Notification30 has the value 22 and Notification180
        /// the value 23.
        /// </summary>
        Notification30,
        Notification180,
        WipeData
    }
}
