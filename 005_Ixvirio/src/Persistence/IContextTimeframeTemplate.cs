/*
 * Adds creation under a week template, saving, rollback, wiping and copying to the timeframe
 * template read, sync, balance-item and user-switching contracts; Copy takes one template and
 * returns a template.
 */
namespace Ixvirio.Persistence {
    using Melsalor.Statistics.Balance;
    using Ixvirio.Model;
    using Ixvirio.Source.Android.Source.Persistence;

    /// <summary>
    /// Interface of the TimeframeTemplate table data work.
    /// </summary>
    public interface IContextTimeframeTemplate : ITimeframeTemplateProvider, ITimeframeTemplateSyncProvider, IBalanceItemProvider, IUserUpdater {
        TimeframeTemplate New( WeekTemplate template );

        TimeframeTemplate Save( TimeframeTemplate item );

        void Rollback();

        void DeleteAll();


        TimeframeTemplate Copy( TimeframeTemplate item );
    }
}
