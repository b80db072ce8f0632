/*
 * Adds listing, creating from a DailyEvaluation, saving and deleting all to single AimEvaluation
 * lookup, and extends IUserUpdater.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextAimEvaluation : IAimEvaluationProvider, IUserUpdater
	{
		IEnumerable<AimEvaluation> Load();

		AimEvaluation New(DailyEvaluation daily);
		AimEvaluation Save(AimEvaluation item);
		void DeleteAll();
	}
}
