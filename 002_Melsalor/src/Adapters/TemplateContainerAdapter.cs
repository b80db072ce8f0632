/*
 * Presents a TimeframeTemplate as a calendar Container. The container takes the template's id,
 * begin and end, and a Section in the time column coloured from the template's RGB code and
 * labelled with the first three characters of its name. It holds one calendar-internal content
 * item carrying the full name.
 */
using CustomCalendar.CCalendar.Drawing.Touch;
using CustomCalendar.DrawModel;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Melsalor.Adapters
{
    public class TemplateContainerAdapter : Container
    {
        /// <summary>
        /// A box of the model week in the colour of the slot's life area, showing its name. The
        /// section stripe sits on the time column, so the box starts right after it.
        /// </summary>
        public TemplateContainerAdapter(Ixvirio.Model.TimeframeTemplate template)
            : base(template.Id.Value, template.Begin, template.End,
                  new Section(Melsalor.Activities.CalendarActivity.TimeColumn, FromHex(template.Section.Color.RGBCode), GetSection(template.Section.Bezeichnung)),
                  Android.Graphics.Color.ParseColor("#" + template.Section.Color.RGBCode), 10, 10)
        {
            Items = new List<IContentItem>
            {
                new Item(0, 0, template.Section.Bezeichnung) { IsCalendarInternal = true }
            };
        }

        /// <summary>
        /// Accepts "RRGGBB" with or without a leading "#"; any other length throws, and non-hex
        /// digits make int.Parse throw. "FF8000" gives red 255, green 128, blue 0, fully opaque.
        /// </summary>
        private static Color FromHex(string hex)
        {
            if (hex.StartsWith("#"))
            {
                hex = hex.Substring(1);
            }

            if (hex.Length != 6)
            {
                throw new Exception("Color not valid");
            }

            return Color.FromArgb(
                int.Parse(hex.Substring(0, 2), global::System.Globalization.NumberStyles.HexNumber),
                int.Parse(hex.Substring(2, 2), global::System.Globalization.NumberStyles.HexNumber),
                int.Parse(hex.Substring(4, 2), global::System.Globalization.NumberStyles.HexNumber)
            );
        }

        private static string GetSection(string section)
        {
            // "Arbeit" becomes "Arb"; names of three characters or fewer pass unchanged.
            if (section.Length > 3)
                return section.Substring(0, 3);
            return section;
        }
    }
}
