/*
 * Stands in for an AimEvaluation whose Aim and Daily are each loaded by id through their provider
 * the first time that property is read. AimId and DailyId must be set before the first read. Each
 * property resolves on its own flag, and an evaluation without an Id is treated as new and loads
 * nothing.
 */
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// AimEvaluation proxy class for lazy loading Aim and DailyEvaluation (for further evaluation)
	/// </summary>
	public class ProxyAimEvaluation : AimEvaluation
	{
		IAimProvider AimProvider;
		IDailyEvaluationProvider DailyProvider;

		bool ResolvedAim;
		bool ResolvedDaily;

		internal int AimId { get; set; }
		internal int DailyId { get; set; }

		public bool IsNew
		{
			get
			{
                return !Id.HasValue;
			}
		}

        public override Aim Aim
        {
            get
            {
                ResolveAim();
                return base.Aim;
            }
            set
            {
                base.Aim = value;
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


		internal ProxyAimEvaluation(IDailyEvaluationProvider dailyProvider, IAimProvider aimProvider)
		{
			DailyProvider = dailyProvider;
			AimProvider = aimProvider;
		}

		void ResolveAim()
		{
            if (!ResolvedAim && !IsNew)
            {
                this.Aim = AimProvider.Load(AimId);

            }
			// The flag is set even when nothing loads, so a read made while the evaluation is new
			// stops any later load after it gains an Id.
			ResolvedAim = true;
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
