/*
 * Calendar store contract over libCalendar. Dates are loaded for a range or found by a string key
 * name and value within a span. Entries are found by key, or added with keys over a begin–end
 * span. Dates and entries can be deleted, moved dates checked, conflicts listed and changes saved.
 */
namespace Ixvirio.Persistence.Calendar {
    using System;
    using System.Collections.Generic;
    using libCalendar;
    public interface ICalendarProvider {
        IEnumerable<Date> Load(DateTime from, DateTime to);
        Date Find(string keyName, string keyValue, DateTime begin, DateTime end);

        Entry Find(string keyName, string keyValue);

        Entry Add(DateTime begin, DateTime end, IEnumerable<Key> keys);

        bool Moved(Date date);

        void Delete(Date date);

        void Delete(Entry entry);

        IEnumerable<libCalendar.Entry> GetConflicts(DateTime begin, int duration, libCalendar.Interval interval);

        void Save();

        /// <summary>
        /// Resets the deleting process for next process
        /// </summary>
        void Reset();

        /// <summary>
        /// Delete all data from calendar
        /// </summary>
        void DeleteAll();
    }
}
