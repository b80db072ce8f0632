/*
 * Presents Aim objects as ITextValue rows whose text is the aim's title. ColorRGB and Value are
 * always empty strings. Id reads the aim's id and throws when that id is null. Convert eagerly
 * wraps each aim into a new list.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class AimClassAdapter : ITextValue
	{
		private Aim instance;

		public string ColorRGB { get { return string.Empty; } }

		public int Id { get { return instance.Id.Value; } }

		public string Text { get { return instance.Title; } }

		public string Value { get { return string.Empty; } }

		public AimClassAdapter(Aim item)
		{
			instance = item;
		}

		public static IEnumerable<AimClassAdapter> Convert(IEnumerable<Aim> items)
		{
			var collection = new List<AimClassAdapter>();

			foreach (var item in items)
			{
				collection.Add(new AimClassAdapter(item));
			}

			return collection;
		}
	}
}
