/*
 * Presents Barrier objects as ITextValue rows where both Text and Value return the barrier's text,
 * and ColorRGB is always empty. Id throws when the barrier's id is null. Convert wraps each
 * barrier eagerly into a new list.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class BarrierClassAdapter : ITextValue
	{
		private Barrier instance;

		public string ColorRGB { get { return string.Empty; } }

		public int Id { get { return instance.Id.Value; } }

		public string Text { get { return instance.Text; } }

		public string Value { get { return instance.Text; } }

		public BarrierClassAdapter(Barrier item)
		{
			instance = item;
		}

		public static IEnumerable<BarrierClassAdapter> Convert(IEnumerable<Barrier> items)
		{
			var collection = new List<BarrierClassAdapter>();

			foreach (var item in items)
			{
				collection.Add(new BarrierClassAdapter(item));
			}

			return collection;
		}
	}
}
