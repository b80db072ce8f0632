/*
 * Parses an RDATE line (a name, optional parameters, a colon and a comma-separated value list)
 * into Dates. Parse reads the VALUE and TZID parameters into Type and TimezoneIdentifier, then
 * picks the date or date-time parser by Type and replaces Dates with the result. The helpers read
 * fixed digit positions, so values must be in the compact YYYYMMDD and HHMMSS forms.
 */
using System;
using System.Collections.Generic;

namespace Ixvirio.Source.RFC5545.RDate
{
    public class Item : IItem
    {
        public ValueType Type { get; set; }

        public string TimezoneIdentifier { get; set; }

        public IEnumerable<DateTime> Dates { get; set; }

        /// <summary>
        /// Without parameters, Parse treats values as date-times, and the zone name stays
        /// "Undefined" unless a TZID parameter is given.
        /// </summary>
        public Item()
        {
            Type = ValueType.DateTime;
            TimezoneIdentifier = "Undefined";
            Dates = new List<DateTime>();
        }

        public void Parse(string rdate)
        {
            if (string.IsNullOrEmpty(rdate))
                return;

            // Only the parts before the first colon and between the first and second colon are
            // used; with no colon, reading data[1] throws IndexOutOfRangeException.
            string[] data = rdate.Split(new string[] { ":" }, StringSplitOptions.None);
            string param = data[0];
            string value = data[1];

            // "RDATE" alone is five characters, so only a name followed by parameters enters this
            // branch; that leading name has no "=" and matches no key.
            if (param.Length > 5)
            {
                string[] parameters = param.Split(new string[] { ";" }, StringSplitOptions.None);               

                foreach (string parameter in parameters)
                {
                    string[] keyAndValue = parameter.Split(new string[] { "=" }, StringSplitOptions.None);
                    //0 = key, 1 = value
                    switch(keyAndValue[0])
                    {
                        case Keys.Value:
                            // A VALUE name missing from Value.Get throws KeyNotFoundException, and
                            // Type stays set on this instance for later Parse calls.
                            Type = Value.Get[keyAndValue[1]];
                            break;
                        case Keys.TimezoneIdentifier:
                            TimezoneIdentifier = keyAndValue[1];
                            break;
                    }
                }
            }

            switch (Type)
            {                
                case ValueType.Date:
                    string[] valueData = value.Split(new string[] { "," }, StringSplitOptions.None);
                    Dates = ParseDateString(valueData);
                    break;
                case ValueType.DateTime:
                    // Each comma-separated value is split at 'T' and 'Z'; with a TZID the times are
                    // those of that zone.
                    List<DateTime> dates = new List<DateTime>();
                    foreach (string val in value.Split(new string[] { "," }, StringSplitOptions.None))
                    {
                        // A value like YYYYMMDDTHHMMSSZ splits into the date part, the time part
                        // and an empty tail; a value without T yields one part and throws below.
                        string[] datetime = val.Split(new string[] { "T", "Z" }, StringSplitOptions.None);
                        if (datetime.Length < 2)
                            throw new FormatException();

                        dates.Add(ParseDateTimeString(datetime[0], datetime[1]));
                    }
                    Dates = dates;
                    break;
                case ValueType.Period:
                    throw new NotSupportedException("PERIOD values are not supported");
            }
        }

        /// <summary>
        /// Reads the year from characters 0 to 3, the month from 4 and 5 and the day from 6 and 7;
        /// anything after is ignored, and a shorter string throws IndexOutOfRangeException.
        /// </summary>
        private DateTime ParseDateString(string value)
        {
            return new DateTime(int.Parse(string.Format("{0}{1}{2}{3}", value[0], value[1], value[2], value[3])),
                int.Parse(string.Format("{0}{1}", value[4], value[5])),
                int.Parse(string.Format("{0}{1}", value[6], value[7])));
        }

        private IEnumerable<DateTime> ParseDateString(string[] value)
        {
            List<DateTime> dates = new List<DateTime>();
            foreach (string val in value)
            {
                dates.Add(ParseDateString(val));
            }
            return dates;
        }

        /// <summary>
        /// Uses the same fixed positions as the date parser, plus hour, minute and second from the
        /// first six characters of time.
        /// </summary>
        private DateTime ParseDateTimeString(string date, string time)
        {
            //       YEAR
            return new DateTime(int.Parse(string.Format("{0}{1}{2}{3}", date[0], date[1], date[2], date[3])),
                //      MONTH                           DAY
                int.Parse(string.Format("{0}{1}", date[4], date[5])), int.Parse(string.Format("{0}{1}", date[6], date[7])),
                //     HOUR                            MINUTE                          SECOND
                int.Parse(string.Format("{0}{1}", time[0], time[1])), int.Parse(string.Format("{0}{1}", time[2], time[3])), int.Parse(string.Format("{0}{1}", time[4], time[5])));
        }
    }
}
