/*
 * Builds the personal data form from a SocioData object set beforehand with SetModel, turning each
 * stored value into the string an entry row expects. Number fields show empty instead of 0 when no
 * value is stored. The graduation and app usage choices are appended to their labels as text,
 * since those rows carry an empty value and an arrow style.
 */
using System.Collections.Generic;
using System.Linq;
using Melsalor.Adapters.FormularBuilder.GraduationUI;
using Ixvirio.Source.Android.Source.Model;

namespace Melsalor.Adapters.FormularBuilder.SocioDataUI
{
	public class Layout
    {
	    private SocioData _data;

	    public IEnumerable<BaseEntry> Get(bool simpleMode)
	    {
	        var l = new List<BaseEntry>();

	        var header = new HeaderEntry((int) EntryType.HeaderAllgemein, "Datenerfassung");
	        l.Add(header);

	        var age = new Entry((int) EntryType.Alter, "Wie alt bist du?", GetAge(), ItemStyle.NumberInput);
	        l.Add(age);

	        var graduation = new Entry((int)EntryType.Schulabschluss, "Höchster Schulabschluss? " + GetGraduation(),
                string.Empty,  ItemStyle.ArrowRight);
	        l.Add(graduation);

	        var smartphoneUsageHours = new Entry((int)EntryType.SmartphoneNutzungZeit, "Tägl. Smartphone Nutzung in Stunden", 
                GetSmartphoneUsageHours(), ItemStyle.NumberInput);
            l.Add(smartphoneUsageHours);

	        var smartphoneUsage = new Entry((int)EntryType.SmartphoneNutzungApps, 
                "Für was nutzen Sie Ihr Smartphone? " + GetSmartphoneUsage(), string.Empty, ItemStyle.ArrowRight);
            l.Add(smartphoneUsage);

	        var smartphoneAtWork = new Entry((int) EntryType.SmartphoneAufArbeit, "Smartphone auf Arbeit nutzbar?",
	            GetSmartphoneAtWork(), ItemStyle.Toggle);
            l.Add(smartphoneAtWork);

	        return l;
	    }

	    public Layout SetModel(SocioData data)
	    {
	        _data = data;
	        return this;
	    }

	    private string GetAge()
	    {
	        if (_data == null || _data.Age <= 0) return string.Empty;
	        return _data.Age.ToString();
	    }

	    private string GetGraduation()
	    {
	        if(_data == null) return string.Empty;
	        var provider = new GraduationProvider();
	        // Looks up the stored graduation Id in the GraduationProvider list; an unknown Id
	        // leaves the label without a suffix.
	        var item = provider.Get().FirstOrDefault(x => x.Id == _data.GraduationId);
	        if (item == null) return string.Empty;
	        return item.Name;
	    }

	    private string GetSmartphoneUsageHours()
	    {
	        if (_data == null || _data.SmartphoneUsageHours <= 0) return string.Empty;
	        return _data.SmartphoneUsageHours.ToString();
	    }

	    private string GetSmartphoneUsage()
	    {
	        // Reuses the app usage layout for the same data, keeps the entries whose value parses
	        // as "True" and joins their keys: two such rows keyed A and B give "A, B". Every entry
	        // there must be an Entry with a "True" or "False" value, or Cast or bool.Parse throws.
	        return string.Join(", ", new AppUsageUI.Layout().SetSocioData(_data).Get(false).Cast<Entry>()
	            .Where(x => bool.Parse(x.Value.ToString())).Select(x => x.Key));
	    }

	    private string GetSmartphoneAtWork()
	    {
	        if (_data == null) return false.ToString();
	        return _data.SmartphoneUsageAtWork.ToString();
	    }
	}
}
