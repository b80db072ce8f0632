using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using fenlario.Tools;
using Melsalor.Adapters.FormularBuilder.AppUsageUI;
using Melsalor.Modules.FormularBuilder.UI;
using Ixvirio.Controls;
using Ixvirio.Core.Base;
using Ixvirio.Extensions;
using Ixvirio.Service.Settings;

namespace Melsalor.Adapters.FormularBuilder.AppUsageUI
{
	/// <summary>
	/// Rows of the app usage form, in display order.
	/// </summary>
	public enum EntryType { HeaderAllgemein, Games, Calendar, SocialMedia, Email, SMS, Phone, Save }
}
