/*
 * Adds listing, creating from a DailyEvaluation, saving and deleting all to single
 * BarrierEvaluation lookup, and also extends IUserUpdater.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextBarrierEvaluation : IBarrierEvaluationProvider, IUserUpdater
	{
		IEnumerable<BarrierEvaluation> Load();
		BarrierEvaluation New(DailyEvaluation daily);
		BarrierEvaluation Save(BarrierEvaluation item);
		void DeleteAll();
	}
}
