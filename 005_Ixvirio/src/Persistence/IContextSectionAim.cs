/*
 * Persistence contract for section aims, created per profile name and day of week, with aim items
 * made by a separate factory method; aims are loaded, saved, deleted by object or id, and wiped.
 */
namespace Ixvirio.Persistence {
    using System;
    using System.Collections.Generic;
    using Ixvirio.Model;
    using Ixvirio.Source.Android.Source.Persistence;

    public interface IContextSectionAim : IUserUpdater {
        IEnumerable<SectionAim> Load();

        SectionAim Load(int Id);

        SectionAim NewSectionAim(string profileName, DayOfWeek dayOfWeek);

        SectionAimItem NewSectionAimItem();

        void Delete(SectionAim item);

        void Delete(int Id);

        void WipeData();

        SectionAim Save(SectionAim item);
    }
}
