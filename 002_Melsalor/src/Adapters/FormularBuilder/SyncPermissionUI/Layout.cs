/*
 * Builds the synchronisation settings form as five toggle rows, one per PermissionType shown, each
 * reading its state from the SyncPermission model.
 */
using System.Collections.Generic;
using Ixvirio.Source.Android.Source.Model;

namespace Melsalor.Adapters.FormularBuilder.SyncPermissionUI
{
	public class Layout
	{
	    /// <summary>
	    /// Must be set through SetModel before Get, since IsEnabled dereferences it without a null
	    /// check.
	    /// </summary>
	    private SyncPermission _model;

	    public IEnumerable<BaseEntry> Get(bool simpleMode)
	    {
	        var l = new List<BaseEntry>();

	        var header = new HeaderEntry((int) EntryType.HeaderAllgemein, "Synchronisierung");
	        l.Add(header);

	        var dEval = new Entry((int) EntryType.DailyEvaluation, "Tägliche Bewertung",
	            IsEnabled(PermissionType.DailyEvaluation), ItemStyle.Toggle);
            l.Add(dEval);

	        var eval = new Entry((int)EntryType.Evaluation, "Bewertung",
	            IsEnabled(PermissionType.Evaluation), ItemStyle.Toggle);
	        l.Add(eval);

	        var phq9 = new Entry((int)EntryType.Questionairy, "PHQ-9 Fragebogen", 
                IsEnabled(PermissionType.Questionairy), ItemStyle.Toggle);
            l.Add(phq9);

            var life = new Entry((int)EntryType.Section, "Lebensbereiche",
                IsEnabled(PermissionType.Section), ItemStyle.Toggle);
            l.Add(life);

            var time = new Entry((int)EntryType.Timeframe, "Zeitfenster", 
                IsEnabled(PermissionType.Timeframe), ItemStyle.Toggle);
            l.Add(time);

	        return l;
	    }

	    private string IsEnabled(PermissionType type)
	    {
	        // Returns the same "True" and "False" strings that bool.ToString produces, which is
	        // the format the other toggle rows in these layouts use.
	        if (!_model.IsEnabled(type)) return "False";

	        return "True";
	    }

	    /// <summary>
	    /// Returns this so the call can be chained, as in new Layout().SetModel(m).Get(false).
	    /// </summary>
	    public Layout SetModel(SyncPermission model)
	    {
	        _model = model;
	        return this;
	    }
    }
}
