/*
 * Presents repetition modes from the interval provider on Core.Context as ITextValue items, using
 * the mode id both as Id and, in text form, as Value. GetIntervals lists every mode for the
 * picker. GetInterval builds the item for one stored mode and appends " (entkoppelt)" to its text
 * when isDetached is true.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Persistence.Calendar.RepetitionProvider;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class RecurrenceClassAdapter : ITextValue
	{
		public int Id { get; private set; }

		public string Text { get; private set; }

		public string Value { get; private set; }

		public RecurrenceClassAdapter(int id, string text, string value)
		{
			Id = id;
			Text = text;
			Value = value;
		}

		public RecurrenceClassAdapter(Repetition item, bool isDetached)
		{
			Id = item.IdMode;
			Text = item.Text + (isDetached ? " (entkoppelt)" : string.Empty);
			Value = item.IdMode.ToString();
		}

		public static IEnumerable<ITextValue> GetIntervals()
		{
			var collection = new List<ITextValue>();

			foreach (var item in Core.Context.Timeframe.IntervalProvider.Repetitions)
			{
				collection.Add(new RecurrenceClassAdapter(item.IdMode, item.Text, item.IdMode.ToString() ));
			}

			return collection;
		}

		public static ITextValue GetInterval(int idMode, bool isDetached)
		{
			// Single throws unless exactly one mode has the given id, so idMode must exist exactly
			// once in Repetitions.
			return new RecurrenceClassAdapter(Core.Context.Timeframe.IntervalProvider.Repetitions.Single(x => x.IdMode == idMode), isDetached);
		}
	}
}
