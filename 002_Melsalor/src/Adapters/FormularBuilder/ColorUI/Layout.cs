/*
 * Builds the color overview: a "Farben" header followed by one color row for each value in Colors.
 * SetColors must run first. SetSections then labels the colors by writing each section's name into
 * the Text of a matching color object, so the labels change the shared objects themselves.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.ColorUI
{
	public class Layout
	{
		private static int EntryCounter;

		public IEnumerable<ITextValue> Colors { get; set; }

		public IEnumerable<BaseEntry> GetOverview()
		{
			var entries = new List<BaseEntry>();

			entries.Add(new HeaderEntry((int)EntryType.Header, "Farben"));

			entries.AddRange(GetItems(EntryType.Items, Colors));

			return entries;
		}

		public Layout SetColors(IEnumerable<ITextValue> values)
		{
			Colors = values;
			return this;
		}

		public Layout SetSections(IEnumerable<Section> sections)
		{
			foreach (var section in sections)
			{
				// Contains is used instead of equality because ColorRGB carries a leading '#':
				// "#FF0000" contains "FF0000". Only the first match is labelled, and when several
				// sections share a color, the last section's name wins.
				var matchingColorValue = Colors.FirstOrDefault(x => x.ColorRGB.Contains(section.Color.RGBCode));

				if (matchingColorValue != null)
				{
					matchingColorValue.Text = section.Bezeichnung;
				}
			}

			return this;
		}

		private IEnumerable<Entry> GetItems(EntryType type, IEnumerable<ITextValue> values)
		{
			var entries = new List<Entry>();

			foreach (var item in values)
			{
				// Each row passes the color text, the '#'-prefixed code and the id as text, in
				// that order.
				entries.Add(new Entry((int)type, item.Text, item.ColorRGB, item.Id.ToString(),
					ItemStyle.ColorRow) );
			}

			return entries;
		}
	}
}
