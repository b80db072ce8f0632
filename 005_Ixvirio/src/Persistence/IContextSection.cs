/*
 * Extends section reading and user switching with creating, saving, rolling back, wiping and bulk
 * backup insertion of sections.
 */
namespace Ixvirio.Persistence {
    using System.Collections.Generic;
    using Ixvirio.Model;
    using Ixvirio.Source.Android.Source.Persistence;

    public interface IContextSection : ISectionProvider, IUserUpdater {
        IEnumerable<Section> Load();

        Section New();

        Section Save(Section item);

        void Rollback();

        void DeleteAll();

        void InsertBackup(Section[] items);
    }
}
