/*
 * Checks whether a date has a daily evaluation and counts them between two dates; it also creates,
 * saves or deletes all of them, and updates user ids.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;
using System;

namespace Ixvirio.Persistence
{
	public interface IContextDailyEvaluation : IDailyEvaluationProvider, IUserUpdater
	{
		bool HasDailyEvaluation(DateTime date);
		DailyEvaluation New(DateTime date);
		DailyEvaluation Save(DailyEvaluation item);
		int GetDailyEvaluationCount(DateTime begin, DateTime end);
		void DeleteAll();
	}
}
