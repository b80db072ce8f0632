using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// AnswerType proxy class for lazy loading the AnswerRangeType
	/// </summary>
	public class ProxyAnswerType : AnswerType
	{
		IContextAnswerRangeType RangeTypeContext;
		bool ResolvedRangeType;

		/// <summary>
		/// Stays 0 when the stored type has no range; loading 0 gives null.
		/// </summary>
		internal int RangeTypeId { get; set; }

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

		public override AnswerRangeType RangeType
		{
			get
			{
				ResolveRangeType();
				return base.RangeType;
			}
			set
			{
				base.RangeType = value;
			}
		}

		internal ProxyAnswerType(IContextAnswerRangeType rangeTypeContext)
		{
			RangeTypeContext = rangeTypeContext;
		}

		/// <summary>
		/// A stored type loads its range by RangeTypeId on the first read only. The flag is set even
		/// while the type is new (ContextAnswerType.Save reads RangeType before the insert), so a
		/// range assigned to a new type is kept after it is saved.
		/// </summary>
		void ResolveRangeType()
		{
			if(!ResolvedRangeType && !IsNew)
			{
				this.RangeType = RangeTypeContext.Load(RangeTypeId);
			}
			ResolvedRangeType = true;
		}
	}
}
