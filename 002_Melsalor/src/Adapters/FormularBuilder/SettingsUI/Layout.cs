using System.Collections.Generic;

namespace Melsalor.Adapters.FormularBuilder.SettingsUI
{
    public class Layout
    {
        /// <summary>
        /// The numbers are the row IDs that GetItemId returns when a row is tapped. They are not in
        /// list order, so they must stay stable even when rows are reordered.
        /// </summary>
        public IEnumerable<BaseEntry> Get(Settings settings)
        {
            var ret = new List<BaseEntry>();
            ret.Add(new HeaderEntry(0, "Allgemeine Konfiguration"));
            // Toggle rows need bool text, because the toggle view parses Value with bool.Parse.
            ret.Add(new Entry(1, "Einfacher Modus", settings.SimpleMode.ToString(), ItemStyle.Toggle));
            ret.Add(new Entry(4, "Warnungen und Hinweise zurücksetzen", ItemStyle.KeyOnly));
            ret.Add(new Entry(19, "Soziodemographische Daten erfassen", ItemStyle.KeyOnly));
            ret.Add(new HeaderEntry(11, "Netzwerk Konfiguration"));
            ret.Add(new Entry(3, "Jetzt synchronisieren", ItemStyle.KeyOnly));
            ret.Add(new Entry(13, "Automatische Synchronisierung", settings.AutoSyncEnabled.ToString(), ItemStyle.Toggle));
            ret.Add(new Entry(12, "Nur WLAN Verbindung nutzen", settings.OnlyWifiSync.ToString(), ItemStyle.Toggle));
            ret.Add(new HeaderEntry(7, "Zeit Konfiguration"));
            // NumberInput rows receive their values as text and return edits as strings.
            ret.Add(new Entry(8, "Erinnerung an Zeitfenster", settings.DefaultTimeframeReminder.ToString(), ItemStyle.NumberInput));
            ret.Add(new Entry(9, "Zeitfensterdauer", settings.DefaultTimeframeDuration.ToString(), ItemStyle.NumberInput));

            ret.Add(new HeaderEntry(17, "Über DE-RENA"));
            ret.Add(new Entry(18, "Datenschutzbestimmungen", ItemStyle.KeyOnly));
            ret.Add(new Entry(20, "CE-Medizinprodukt", ItemStyle.KeyOnly));

            return ret;
        }
    }
}
