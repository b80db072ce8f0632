using fenlario.Stat;
using Melsalor.Adapters.FormularBuilder.SettingsUI;
using Melsalor.Modules.FormularBuilder.UI;
using Ixvirio.Controls;
using Ixvirio.Core.Base;
using Ixvirio.Service.Settings;
using Ixvirio.Wrapper;

namespace Melsalor.Adapters.FormularBuilder.SocioDataUI
{
	/// <summary>
	/// Rows of the socio-demographic questionnaire.
	/// </summary>
	public enum EntryType { HeaderAllgemein, Alter, Geschlecht, Schulabschluss, SmartphoneNutzungZeit, SmartphoneNutzungApps, SmartphoneAufArbeit }
}
