/*
 * Shared drawing constants for the calendar: the border look, grid lines per hour, the pixel
 * height of an hour and the default length of a new entry.
 */
using System.Drawing;

namespace CustomCalendar.Drawing
{
    public class Configuration
    {
        public const float BorderTransparency = 0.8f;
        public const int BorderWidth = 1;
        public const int PartingLinesPerHour = 2;
        /// <summary>
        /// Pixels per hour.
        /// </summary>
        public const int HeightOfHour = 150;
        /// <summary>
        /// In minutes; the long-press placeholder uses it as its length. Unlike the other values,
        /// it is a writable static.
        /// </summary>
        public static int DefaultLengthTimeframe = 180;
        public static readonly Color BorderColor = Color.DimGray;
        public static readonly Color FontColor = Color.DarkSlateGray;
    }
}
