/*
 * Presents a Section as ITextValue for the timeframe form. Text is the section's name, Value is
 * its bare color code and ColorRGB is that code with '#' in front, for example "AA00CC" and
 * "#AA00CC". Reading either color property throws when the section has no color.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.TimeframeUI
{
	public class SectionClassAdapter : ITextValue
	{
		private Section instance;

		public string ColorRGB { get { return "#" + instance.Color.RGBCode; } }

		public int Id { get { return instance.Id.Value; } }

		public string Text { get { return instance.Bezeichnung; } }

		public string Value { get { return instance.Color.RGBCode; } }

		public SectionClassAdapter(Section item)
		{
			instance = item;
		}

		public static IEnumerable<SectionClassAdapter> Convert(IEnumerable<Section> items)
		{
			var collection = new List<SectionClassAdapter>();

			foreach (var item in items)
			{
				collection.Add(new SectionClassAdapter(item));
			}

			return collection;
		}
	}
}
