/*
 * Stands in for an Aim whose Section is fetched through an ISectionProvider on the first read of
 * Section, keyed by the Id of the Section the base class already holds.
 */
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// ProxyAim proxy class for lazy loading Section 
	/// </summary>
	public class ProxyAim : Aim
    {
        internal int SectionId { get; set; }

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
        
        internal ProxyAim(ISectionProvider sectionProvider)
        {
			this.SectionProvider = sectionProvider;
        }

		void ResolveSection()
		{
            if (!ResolvedSection && !IsNew)
            {
                // This needs base.Section to already hold a Section with an Id, and assigning
                // through this.Section stores the loaded one in the base.
                this.Section = SectionProvider.Load(base.Section.Id.Value);
				ResolvedSection = true;
            }
		}
    }
}
