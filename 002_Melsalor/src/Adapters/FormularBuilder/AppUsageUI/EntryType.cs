/*
 * Entry kinds for the app usage form: a general header, the app categories, and a save entry.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters.FormularBuilder.AppUsageUI;

namespace Melsalor.Adapters.FormularBuilder.AppUsageUI
{
	public enum EntryType { HeaderAllgemein, Games, Calendar, SocialMedia, Email, SMS, Phone, Save }
}
