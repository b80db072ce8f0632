using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// Task proxy class for lazy loading Section
	/// </summary>
	public class ProxyTask : Task
	{
		ISectionProvider SectionProvider;
		bool ResolvedSection;

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

		public override Section Section
		{
			get
			{
				ResolveSection();
				return base.Section;
			}
			set
			{
				base.Section = value;
			}
		}

		internal ProxyTask(ISectionProvider sectionProvider)
		{
			this.SectionProvider = sectionProvider;
		}

		/// <summary>
		/// A stored task holds a stub Section with only the Id (set by the store on load); the
		/// first read replaces it with the section loaded by that Id.
		/// </summary>
		void ResolveSection()
		{
			if (!ResolvedSection && !IsNew)
			{
				base.Section = SectionProvider.Load(base.Section.Id.Value);
				ResolvedSection = true;
			}
		}
	}
}
