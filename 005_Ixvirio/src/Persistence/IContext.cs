/*
 * Single entry point to persistence over one SQLite connection. Each model type has its own typed
 * context property, grouped into core data, evaluations, surveys, answer typing and templates. A
 * second group exposes generic sync contexts for ten model types, separate from the typed ones.
 * Beyond these properties, the context offers updates, can change the user id, set up the
 * structure and dispose.
 */
using Ixvirio.Persistence.Sqlite;
using Ixvirio.Source.Android.Source.Persistence.Sqlite;

namespace Ixvirio.Persistence
{
	public interface IContext
	{
		ISqliteConnection SqliteConnection { get; }

		IContextEvaluation Evaluation { get; }
		IContextAim Aim { get; }
		IContextBarrier Barrier { get; }
		IContextColor Color { get; }
		IContextSection Section { get; }
		IContextAssignedTask AssignedTask { get; }
		IContextTask Task { get; }
		IContextTimeframe Timeframe { get; }

		IContextDailyEvaluation DailyEvaluation { get; }
		IContextAimEvaluation AimEvaluation { get; }
		IContextBarrierEvaluation BarrierEvaluation { get; }

		IContextSurvey Survey { get; }
		IContextQuestion Question { get; }
		IContextAnswer Answer { get; }

		IContextAnswerType AnswerType { get; }
		IContextAnswerRangeType AnswerRange { get; }
		IContextAnswerRangeTypeDescription RangeDescription { get; }

		IContextSectionAim SectionAim { get; }
		IContextWeekTemplate WeekTemplate { get; }
		IContextTimeframeTemplate TimeframeTemplate { get; }

		ISyncModelContext<Model.Timeframe> SyncModelTimeframe { get; }
		ISyncModelContext<Model.Evaluation> SyncModelEvaluation { get; }
		ISyncModelContext<Model.Section> SyncModelSection { get; }
		ISyncModelContext<Model.DailyEvaluation> SyncModelDailyEvaluation { get; }
		ISyncModelContext<Model.Answer> SyncModelAnswer { get; }
		ISyncModelContext<Model.TimeframeTemplate> SyncModelTimeframeTemplate { get; }
		ISyncModelContext<Model.WeekTemplate> SyncModelWeekTemplate { get; }
		ISyncModelContext<Model.Task> SyncModelTask { get; }
		ISyncModelContext<Model.Barrier> SyncModelBarrier { get; }
		ISyncModelContext<Model.Aim> SyncModelAim { get; }

		ContextUpdates Updates { get; }

		/// <summary>
		/// Takes the new user id as its only input; several of the typed contexts also extend
		/// IUserUpdater.
		/// </summary>
		void UpdateUserId(int newUserId);
		void Dispose();
		void InitStructure();
	}
}
