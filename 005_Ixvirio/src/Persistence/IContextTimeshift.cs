namespace Ixvirio.Persistence {
    using System.Collections.Generic;
    using Ixvirio.Model;

    /// <summary>
    /// Interface of the Timeshift table data work.
    /// </summary>
    public interface IContextTimeshift{
        IEnumerable<Timeshift> Load();

        Timeshift Load( int Id);

        /// <summary>
        /// Looks up the timeshift that belongs to the given timeframe.
        /// </summary>
        Timeshift Load( Timeframe item);

        Timeshift New();

        Timeshift Save( Timeshift item);

        void DeleteAll();

        void InsertBackup(Timeshift[] items);
    }
}
