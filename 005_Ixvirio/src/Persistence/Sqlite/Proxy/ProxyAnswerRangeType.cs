using System.Collections.Generic;
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// AnswerRangeType proxy class for lazy loading the descriptions of its values
	/// </summary>
	public class ProxyAnswerRangeType : AnswerRangeType
	{
		IContextAnswerRangeTypeDescription DescriptionContext;
		bool ResolvedDescription;

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

		public override IEnumerable<AnswerRangeTypeDescription> Description
		{
			get
			{
				ResolveDescription();
				return base.Description;
			}
			set
			{
				base.Description = value;
			}
		}

		internal ProxyAnswerRangeType(IContextAnswerRangeTypeDescription descriptionContext)
		{
			DescriptionContext = descriptionContext;
		}

		/// <summary>
		/// Loads the descriptions stored under this range's Id. The flag is set only after a load,
		/// so a new range that is saved later still finds the descriptions saved with its Id.
		/// </summary>
		void ResolveDescription()
		{
			if(!ResolvedDescription && !IsNew)
			{
				this.Description = DescriptionContext.Load(this.Id.Value);
				ResolvedDescription = true;
			}
		}
	}
}
