/*
 * Read-only pairing of a message string with an untyped data object.
 */
using System;

namespace libCalendar
{
    public interface IEntryItem
    {
        string Message { get; }
        Object DataItem { get; }
    }
}
