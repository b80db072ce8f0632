using CustomCalendar.DrawModel;
using System;
using System.Drawing;

namespace Melsalor.Adapters
{
    public class TemplateContainerAdapter : Container
    {
        /// <summary>
        /// Accepts "RRGGBB" with or without "#". For example, "#FF8000" gives (255,128,0). Anything
        /// not six characters long throws, and non-hex digits make int.Parse throw.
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

        /// <summary>
        /// Cuts a name to at most three characters, so "Arbeit" becomes "Arb".
        /// </summary>
        private static string GetSection(string section)
        {
            if (section.Length > 3)
                return section.Substring(0, 3);
            return section;
        }
    }
}
