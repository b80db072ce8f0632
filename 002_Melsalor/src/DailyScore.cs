/*
 * A portrait-only Activity titled "Auswertung", with a set input mode and icon. Creating it only
 * runs the base Activity setup, so it sets no layout and shows no content of its own.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Support.V4.Widget;
using Android.Graphics;
using Ixvirio.Model;
using Melsalor.Statistics;
using Ixvirio.Persistence;
using Ixvirio;

namespace Melsalor
{
    [Android.App.Activity(Label = "Auswertung", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Icon = "@drawable/Icon")]
    public class DailyScore : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
