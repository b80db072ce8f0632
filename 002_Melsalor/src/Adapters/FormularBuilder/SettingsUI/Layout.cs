/*
 * Produces the fixed row list for the settings screen: four headed groups (general, network, time
 * and information), each followed by its entries. Toggle and number rows take their current value
 * from Settings as a string. Key-only rows carry no value and act only as tappable actions.
 */
using System.Collections.Generic;

namespace Melsalor.Adapters.FormularBuilder.SettingsUI
{
    public class Layout
    {
        /// <summary>
        /// The entry types tell the settings screen which row was tapped. They are not in
        /// list order, so they must stay stable even when rows are reordered.
        /// </summary>
        public IEnumerable<BaseEntry> Get(Settings settings)
        {
            var ret = new List<BaseEntry>();
            ret.Add(new HeaderEntry((int)EntryType.HeaderGeneral, "Allgemeine Konfiguration"));
            // A toggle row passes the bool's text "True" or "False", which the toggle view reads
            // back with bool.Parse.
            ret.Add(new Entry((int)EntryType.SimpleMode, "Einfacher Modus", settings.SimpleMode.ToString(), ItemStyle.Toggle));
            ret.Add(new Entry((int)EntryType.ResetValues, "Warnungen und Hinweise zurücksetzen", ItemStyle.KeyOnly));
            ret.Add(new Entry((int)EntryType.SocioData, "Soziodemographische Daten erfassen", ItemStyle.KeyOnly));
            ret.Add(new HeaderEntry((int)EntryType.HeaderNetworkManagement, "Netzwerk Konfiguration"));
            ret.Add(new Entry((int)EntryType.SyncCoach, "Jetzt synchronisieren", ItemStyle.KeyOnly));
            // Auto sync and Wi-Fi-only are independent toggles, and this list does not link them
            // to each other.
            ret.Add(new Entry((int)EntryType.AutoSync, "Automatische Synchronisierung", settings.AutoSyncEnabled.ToString(), ItemStyle.Toggle));
            ret.Add(new Entry((int)EntryType.OnlyWifiSync, "Nur WLAN Verbindung nutzen", settings.OnlyWifiSync.ToString(), ItemStyle.Toggle));
            ret.Add(new HeaderEntry((int)EntryType.HeaderTimemanagement, "Zeit Konfiguration"));
            // A number input row shows the setting's numeric text, and any edit comes back as a
            // string in the entry value, not as a number.
            ret.Add(new Entry((int)EntryType.ReminderTimeframe, "Erinnerung an Zeitfenster", settings.DefaultTimeframeReminder.ToString(), ItemStyle.NumberInput));
            ret.Add(new Entry((int)EntryType.DefaultDuration, "Zeitfensterdauer", settings.DefaultTimeframeDuration.ToString(), ItemStyle.NumberInput));

            ret.Add(new HeaderEntry((int)EntryType.HeaderInformation, "Über DE-RENA"));
            // These two rows have no value and differ only in their entry type, which tells the
            // caller what was tapped.
            ret.Add(new Entry((int)EntryType.PrivacyPolicy, "Datenschutzbestimmungen", ItemStyle.KeyOnly));
            ret.Add(new Entry((int)EntryType.CeProduct, "CE-Medizinprodukt", ItemStyle.KeyOnly));

            return ret;
        }
    }
}
