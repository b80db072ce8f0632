namespace Ixvirio.Persistence {
    using Ixvirio.Model;
    using Ixvirio.Source.Android.Source.Persistence;
    using System.Threading.Tasks;

    /// <summary>
    /// Ixvirio.Model.Task is written in full because System.Threading.Tasks is imported and also
    /// defines Task.
    /// </summary>
    public interface IContextTask : ITaskProvider, IUserUpdater {
        Ixvirio.Model.Task Load(int Id);

        Ixvirio.Model.Task New();

        /// <summary>
        /// Takes an existing task as the basis for the new one.
        /// </summary>
        Ixvirio.Model.Task New(Ixvirio.Model.Task item);

        Ixvirio.Model.Task Save(Ixvirio.Model.Task item);

        void Rollback();

        void DeleteAll();

        void InsertBackup(Ixvirio.Model.Task[] items);
    }
}
