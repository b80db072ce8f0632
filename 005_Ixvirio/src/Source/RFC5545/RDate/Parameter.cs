/*
 * Names the RDATE parameters that Item.Parse looks for and maps VALUE names to ValueType. Get
 * builds a new dictionary on every read; lookups are case-sensitive, and an unlisted name throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Ixvirio.Source.RFC5545.RDate
{
    public sealed class Keys
    {
        public const string TimezoneIdentifier = "TZID";
        public const string Value = "VALUE";
    }

    public sealed class Value
    {
        public static IDictionary<string, ValueType> Get
        {
            get
            {
                Dictionary<string, ValueType> data = new Dictionary<string, ValueType>();
                data.Add("DATE-TIME", ValueType.DateTime);
                data.Add("DATE", ValueType.Date);
                data.Add("Period", ValueType.Period);

                return data;
            }
        }
    }
}
