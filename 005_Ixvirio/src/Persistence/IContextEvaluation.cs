/*
 * Adds creation per timeframe, saving, deletion by timeframe, wiping and bulk backup insertion to
 * evaluation reading and user switching.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;

namespace Ixvirio.Persistence {
    public interface IContextEvaluation : IEvaluationProvider, IUserUpdater {
        Evaluation New(Timeframe timeframe);

        Evaluation Save(Evaluation item);

        void DeleteAll();

        void Delete(Timeframe item);

        void InsertBackup(Evaluation[] items);
    }
}
