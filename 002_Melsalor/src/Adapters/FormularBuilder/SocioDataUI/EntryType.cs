/*
 * Entry kinds of the SocioData form: one header followed by six data entries.
 */
using Melsalor.Adapters.FormularBuilder.SettingsUI;

namespace Melsalor.Adapters.FormularBuilder.SocioDataUI
{
	public enum EntryType { HeaderAllgemein, Alter, Geschlecht, Schulabschluss, SmartphoneNutzungZeit, SmartphoneNutzungApps, SmartphoneAufArbeit }
}
