using System;
using System.Collections.Generic;
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// WeekTemplate proxy class for lazy loading its timeframe templates as of Version
	/// </summary>
	public class ProxyWeekTemplate : WeekTemplate
	{
		ITimeframeTemplateProvider TimeframeTemplateProvider;

		/// <summary>
		/// The Version the templates were loaded for; a changed Version loads them again.
		/// </summary>
		DateTime? ResolvedVersion;

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

		public override IEnumerable<TimeframeTemplate> TimeframeTemplates
		{
			get
			{
				ResolveTimeframeTemplates();
				return base.TimeframeTemplates;
			}
			set
			{
				base.TimeframeTemplates = value;
				ResolvedVersion = Version;
			}
		}

		internal ProxyWeekTemplate(ITimeframeTemplateProvider timeframeTemplateProvider)
		{
			TimeframeTemplateProvider = timeframeTemplateProvider;
		}

		void ResolveTimeframeTemplates()
		{
			if (!IsNew && ResolvedVersion != Version)
			{
				base.TimeframeTemplates = TimeframeTemplateProvider.Load(this, Version);
				ResolvedVersion = Version;
			}
		}
	}
}
