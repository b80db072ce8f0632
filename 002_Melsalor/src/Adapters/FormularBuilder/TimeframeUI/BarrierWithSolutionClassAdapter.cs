/*
 * Presents a barrier as a multi-line value. The constructor builds a two-entry dictionary:
 * "Stolperstein" holds the barrier text and "Abhilfe" holds its solution. The values are copied
 * once at construction, so if the Barrier's Text or Solution is reassigned later, Value does not
 * change. Text still reads the barrier live.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class BarrierWithSolutionClassAdapter : IMultiLineTextValue
	{
		private Barrier instance;

		public string ColorRGB { get { return string.Empty; } }

		public int Id { get { return instance.Id.Value; } }

		public string Text { get { return instance.Text; } }

		public Dictionary<string, string> Value { get; private set; }

		public BarrierWithSolutionClassAdapter(Barrier item)
		{
			instance = item;

			Value = new Dictionary<string, string>();
			Value.Add("Stolperstein", instance.Text);
			Value.Add("Abhilfe", instance.Solution);
		}

		public static IEnumerable<BarrierWithSolutionClassAdapter> Convert(IEnumerable<Barrier> items)
		{
			var collection = new List<BarrierWithSolutionClassAdapter>();

			foreach (var item in items)
			{
				collection.Add(new BarrierWithSolutionClassAdapter(item));
			}

			return collection;
		}
	}
}
