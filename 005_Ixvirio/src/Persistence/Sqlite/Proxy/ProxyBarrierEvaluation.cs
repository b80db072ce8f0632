/*
 * Stands in for a BarrierEvaluation whose Barrier and Daily are loaded by id through their
 * providers on the first read of each property. BarrierId and DailyId must be set before that
 * read. The two properties resolve independently, and an evaluation without an Id loads nothing.
 */
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// BarrierEvaluation proxy class for lazy loading Barrier and DailyEvaluation (for further evaluation)
	/// </summary>
	public class ProxyBarrierEvaluation : BarrierEvaluation
	{
		IBarrierProvider BarrierProvider;
		IDailyEvaluationProvider DailyProvider;

		bool ResolvedBarrier;
		bool ResolvedDaily;

		internal int BarrierId { get; set; }
		internal int DailyId { get; set; }

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

        public override Barrier Barrier
        {
            get
            {
                ResolveBarrier();
                return base.Barrier;
            }
            // Assigning does not mark the Barrier resolved, so on a stored evaluation the first
            // read replaces this value with the one loaded by BarrierId.
            set
            {
                base.Barrier = value;
            }
        }


        public override DailyEvaluation Daily
        {
            get
            {
                ResolveDaily();
                return base.Daily;
            }
            set
            {
                base.Daily = value;
            }
        }

		internal ProxyBarrierEvaluation(IDailyEvaluationProvider dailyProvider, IBarrierProvider barrierProvider)
		{
			DailyProvider = dailyProvider;
			BarrierProvider = barrierProvider;
		}

		void ResolveBarrier()
		{
            if (!ResolvedBarrier && !IsNew)
            {
                this.Barrier = BarrierProvider.Load(BarrierId);
            }
			ResolvedBarrier = true;
		}

		void ResolveDaily()
		{
            if (!ResolvedDaily && !IsNew)
            {
                this.Daily = DailyProvider.Load(DailyId);
            }
			ResolvedDaily = true;
		}
	}
}
