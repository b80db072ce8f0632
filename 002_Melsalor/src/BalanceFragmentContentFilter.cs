/*
 * Two filter values for the balance fragment's content. Daily is value 0, so
 * default(BalanceFragmentContentFilter) is Daily.
 */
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
using Microcharts;
using SkiaSharp;
using Melsalor.Statistics;

namespace Melsalor
{
    public enum BalanceFragmentContentFilter
    {
        Daily, Weekly
    }
}
