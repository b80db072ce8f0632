/*
 * Stands in for an Evaluation whose Timeframe is loaded through an ITimeframeProvider by
 * TimeframeId on the first read of Timeframe; an Evaluation without an Id is treated as new and
 * loads nothing.
 */
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// Evaluation proxy class for lazy loading Timeframe (for timeframe periodic patterns)
	/// </summary>
	public class ProxyEvaluation : Evaluation
	{
		ITimeframeProvider TimeframeProvider;
		bool ResolvedTimeframe;

		internal int TimeframeId { get; set; }

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

		 public override Timeframe Timeframe
		 {
			get 
			{ 
				ResolveTimeframe();
				return base.Timeframe;
			}
			set 
			{ 
				base.Timeframe = value;
			}
		}
		
		internal ProxyEvaluation(ITimeframeProvider timeframeProvider)
		{
			TimeframeProvider = timeframeProvider;
		}
		
        void ResolveTimeframe()
		{
			if(!ResolvedTimeframe && !IsNew)
			{
				this.Timeframe = TimeframeProvider.Load(TimeframeId);
			}
			// The flag is set after the first read either way, so at most one load happens.
			ResolvedTimeframe = true;
		}
	}
}
