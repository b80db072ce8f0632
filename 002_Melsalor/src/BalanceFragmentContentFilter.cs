using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melsalor.Chart;
using Melsalor.Chart.Model;
using Melsalor.Filter;
using Ixvirio.Service.Sections;
using Ixvirio.Service.Settings;
using Microcharts;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;
using SkiaSharp;
using SkiaSharp.Views.Android;
using Melsalor.Storage;
using Ixvirio.Wrapper;
using Melsalor.Statistics;

namespace Melsalor
{
    /// <summary>
    /// Chooses whether the balance chart shows daily or weekly values.
    /// </summary>
    public enum BalanceFragmentContentFilter
    {
        Daily, Weekly
    }
}
