/*
 * Builds the entry list for the evaluation form of one timeframe: task toggles come first, then,
 * if the timeframe is to be evaluated, rating rows whose presence follows the flags of
 * EvaluatedTimeframe.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Adapters.FormularBuilder.EvaluationUI
{
	public class Layout
	{
	    public IEnumerable<BaseEntry> Get(EvaluatedTimeframe item)
	    {
	        var l = new List<BaseEntry>();

            l.AddRange(GetTaskLayouts(item));

	        // Duration always appears once the evaluation is shown. Wellbeing is asked for only
	        // after the timeframe has ended, and the heading over the ratings appears only when an
	        // aim or barrier row follows it.
	        if (item.ShowEvaluation)
	        {
                //Bewertung header
                if(item.HasAim || item.HasBarrier)
                    l.Add(new HeaderEntry((int)EntryType.Header1, "Bewertung"));

                //Bewertungen
                if (item.HasAim)
                    l.Add(new Entry((int)EntryType.AimScore, "Erfüllung des Vorsatzes", item.AimScore.ToString(), ItemStyle.RatingBar));

                if (item.HasBarrier)
                    l.Add(new Entry((int)EntryType.BarrierScore, "Erfüllung des Stolpersteins", item.BarrierScore.ToString(), ItemStyle.RatingBar));

                l.Add(new HeaderEntry((int)EntryType.Header2, "Sonstiges"));
                l.Add(new Entry((int)EntryType.Duration, "Tatsächliche Dauer", item.Duration.ToString(), ItemStyle.NumberInput));

                if (item.CanEvaluate)
                    l.Add(new Entry((int)EntryType.Wellbeing, "Befinden", item.Wellbeing.ToString(), ItemStyle.RatingBar));
            }
                

	        return l;
	    }

	    private IEnumerable<BaseEntry> GetTaskLayouts(EvaluatedTimeframe item)
	    {
            var list = new List<BaseEntry>();

            list.Add(new HeaderEntry((int) EntryType.Header, "Erledigte Aktivitäten"));

            if (item.Tasks.Any())
            {
                // Each toggle carries the task's completion string as its value and the task Id as
                // a separate string.
                foreach (var t in item.Tasks)
                    list.Add(new Entry((int) EntryType.TaskItem, t.Text, t.Value, t.Id.ToString(), ItemStyle.Toggle));
            }
            else
            {
                // With no tasks, a single key-only row keeps the section from being empty.
                list.Add(new Entry((int)EntryType.TaskItem, "Keine vorhanden.", ItemStyle.KeyOnly));
            }

            return list;
        }
	}
}
