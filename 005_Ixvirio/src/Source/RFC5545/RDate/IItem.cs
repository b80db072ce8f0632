/*
 * Declares the value kind, timezone identifier and settable date list for a recurrence-date item.
 */
namespace Ixvirio.Source.RFC5545.RDate
{
    using System;
    using System.Collections.Generic;

    public enum ValueType
    {
        DateTime,
        Date,
        Period
    }

    public interface IItem
    {
        ValueType Type { get; set; }
        string TimezoneIdentifier { get; set; }
        IEnumerable<DateTime> Dates { get; set; }
    }
}
