namespace Ixvirio.Persistence {
    using Ixvirio.Model;
    using Ixvirio.Source.Android.Source.Persistence;

    /// <summary>
    /// Interface of the WeekTemplate table data work.
    /// </summary>
    public interface IContextWeekTemplate : IWeekTemplateProvider , IUserUpdater
    {

        WeekTemplate New();

        WeekTemplate Save( WeekTemplate item );

        void Rollback();

        void DeleteAll();

        /// <summary>
        /// Repairs stored week templates.
        /// </summary>
        void FixIssues();
    }
}
