using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// TimeframeTemplate proxy class for lazy loading Section, Aim, Barrier, WeekTemplate and the
	/// linked tasks from their ids
	/// </summary>
	public class ProxyTimeframeTemplate : TimeframeTemplate
	{
		ITaskProvider TaskProvider;
		ISectionProvider SectionProvider;
		IBarrierProvider BarrierProvider;
		IAimProvider AimProvider;
		IWeekTemplateProvider WeekTemplateProvider;

		bool ResolvedSection;
		bool ResolvedAim;
		bool ResolvedBarrier;
		bool ResolvedWeekTemplate;
		bool ResolvedTasks;

		/// <summary>
		/// The weekday, length and section as loaded; HasRelevantChanges compares against them.
		/// </summary>
		internal DayOfWeek OriginalDayOfWeek { get; set; }
		internal TimeSpan OriginalDuration { get; set; }
		internal int OriginalSectionId { get; set; }

		// An object assigned by the caller is kept until Unresolve and not replaced by a load.

		public override Section Section
		{
			get
			{
				if (!ResolvedSection && SectionId != 0)
				{
					base.Section = SectionProvider.Load(SectionId);
					ResolvedSection = true;
				}
				return base.Section;
			}
			set
			{
				base.Section = value;
				ResolvedSection = true;
			}
		}

		public override Aim Aim
		{
			get
			{
				if (!ResolvedAim && AimId != 0)
				{
					base.Aim = AimProvider.Load(AimId);
					ResolvedAim = true;
				}
				return base.Aim;
			}
			set
			{
				base.Aim = value;
				ResolvedAim = true;
			}
		}

		public override Barrier Barrier
		{
			get
			{
				if (!ResolvedBarrier && BarrierId != 0)
				{
					base.Barrier = BarrierProvider.Load(BarrierId);
					ResolvedBarrier = true;
				}
				return base.Barrier;
			}
			set
			{
				base.Barrier = value;
				ResolvedBarrier = true;
			}
		}

		public override WeekTemplate WeekTemplate
		{
			get
			{
				if (!ResolvedWeekTemplate && WeekTemplateId != 0)
				{
					base.WeekTemplate = WeekTemplateProvider.Load(WeekTemplateId);
					ResolvedWeekTemplate = true;
				}
				return base.WeekTemplate;
			}
			set
			{
				base.WeekTemplate = value;
				ResolvedWeekTemplate = true;
			}
		}

		/// <summary>
		/// A stored template loads its linked tasks on the first read; a new one keeps its own
		/// list, also after it gets an Id.
		/// </summary>
		public override List<Task> Tasks
		{
			get
			{
				if (!ResolvedTasks && Id.HasValue)
				{
					base.Tasks = TaskProvider.Load(this).ToList();
				}
				ResolvedTasks = true;
				return base.Tasks;
			}
			set
			{
				base.Tasks = value;
				ResolvedTasks = true;
			}
		}

		internal ProxyTimeframeTemplate(ITaskProvider taskProvider, ISectionProvider sectionProvider, IBarrierProvider barrierProvider, IAimProvider aimProvider, IWeekTemplateProvider weekTemplateProvider)
		{
			TaskProvider = taskProvider;
			SectionProvider = sectionProvider;
			BarrierProvider = barrierProvider;
			AimProvider = aimProvider;
			WeekTemplateProvider = weekTemplateProvider;
			// The base constructor's empty task list is no assignment of the caller.
			ResolvedTasks = false;
		}

		internal ProxyTimeframeTemplate(int id, ITaskProvider taskProvider, ISectionProvider sectionProvider, IBarrierProvider barrierProvider, IAimProvider aimProvider, IWeekTemplateProvider weekTemplateProvider)
			: this(taskProvider, sectionProvider, barrierProvider, aimProvider, weekTemplateProvider)
		{
			Id = id;
		}

		/// <summary>
		/// Takes the ids of the objects assigned or loaded so far (0 for none) and forgets the
		/// objects, so the next read loads them by id. Save calls this before it writes the ids.
		/// </summary>
		public void Unresolve()
		{
			if (ResolvedSection)
			{
				SectionId = base.Section?.Id ?? 0;
			}
			if (ResolvedAim)
			{
				AimId = base.Aim?.Id ?? 0;
			}
			if (ResolvedBarrier)
			{
				BarrierId = base.Barrier?.Id ?? 0;
			}
			if (ResolvedWeekTemplate)
			{
				WeekTemplateId = base.WeekTemplate?.Id ?? 0;
			}

			ResolvedSection = false;
			ResolvedAim = false;
			ResolvedBarrier = false;
			ResolvedWeekTemplate = false;
		}

		/// <summary>
		/// A change of weekday, length or section, or a deletion, is relevant: Save keeps the
		/// earlier version and stores a new one. Moving the slot within its day is not.
		/// </summary>
		public bool HasRelevantChanges()
		{
			return OriginalDayOfWeek != Begin.DayOfWeek
				|| OriginalDuration != End - Begin
				|| OriginalSectionId != SectionId
				|| IsDeleted;
		}
	}
}
