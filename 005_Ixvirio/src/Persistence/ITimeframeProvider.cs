/*
 * Read access to timeframes, plus raw calendar dates for a range. Timeframes are loaded for a date
 * range, all, latest only, past ones, as raw table content, by id or by section id.
 */
namespace Ixvirio.Persistence {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using libCalendar;
    using Ixvirio.Model;

    public interface ITimeframeProvider {
        IEnumerable<Date> LoadFromCalendar( DateTime from, DateTime to );
        IEnumerable<Timeframe> Load( DateTime from, DateTime to );

        IEnumerable<Timeframe> Load( bool onlyLatest );

        IEnumerable<Timeframe> Load();

        IEnumerable<Timeframe> LoadPast();

        IEnumerable<Timeframe> LoadTableContent();

        Timeframe Load(int Id);

        IEnumerable<Timeframe> LoadBySection(int sectionId);
    }
}
