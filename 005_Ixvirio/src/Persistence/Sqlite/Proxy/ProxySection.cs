using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// Section proxy class for lazy loading the parent section
	/// </summary>
	public class ProxySection : Section
	{
		ISectionProvider SectionProvider;
		bool ResolvedParent;

		/// <summary>
		/// Set from the IdParent column; null when the section has no parent.
		/// </summary>
		internal int? ParentId { get; set; }

		public override Section Parent
		{
			get
			{
				ResolveParent();
				return base.Parent;
			}
			// A parent assigned by the caller is kept and not replaced by a load.
			set
			{
				base.Parent = value;
				ResolvedParent = true;
			}
		}

		/// <summary>
		/// The store sets the colour of each loaded row itself, so the colour context is not kept.
		/// </summary>
		internal ProxySection(ISectionProvider sectionProvider, IContextColor contextColor)
		{
			SectionProvider = sectionProvider;
		}

		/// <summary>
		/// Loads the parent by ParentId on the first read.
		/// </summary>
		void ResolveParent()
		{
			if (!ResolvedParent && ParentId.HasValue)
			{
				base.Parent = SectionProvider.Load(ParentId.Value);
			}
			ResolvedParent = true;
		}
	}
}
