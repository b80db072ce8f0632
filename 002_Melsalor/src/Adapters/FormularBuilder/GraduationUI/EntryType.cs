/*
 * Two entry kinds for the graduation form: header entries and item entries.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.GraduationUI;
using Melsalor.Chart.Model;

namespace Melsalor.Adapters.FormularBuilder.GraduationUI
{
    public enum EntryType { Header, Item}
}
