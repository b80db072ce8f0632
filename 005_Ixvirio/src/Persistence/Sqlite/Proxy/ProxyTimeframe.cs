using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// Timeframe proxy class for lazy loading the assigned tasks, Aim and PlannedBarrier
	/// </summary>
	public class ProxyTimeframe : Timeframe
	{
		IAssignedTaskProvider AssignedTaskProvider;
		IAimProvider AimProvider;
		IBarrierProvider BarrierProvider;

		bool ResolvedTasks;
		bool ResolvedAim;
		bool ResolvedBarrier;

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

		/// <summary>
		/// Tasks assigned by the caller are kept and not replaced by a load.
		/// </summary>
		public override IEnumerable<AssignedTask> Tasks
		{
			get
			{
				ResolveTasks();
				return base.Tasks;
			}
			set
			{
				base.Tasks = value;
				ResolvedTasks = true;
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

		public override Barrier PlannedBarrier
		{
			get
			{
				ResolveBarrier();
				return base.PlannedBarrier;
			}
			set
			{
				base.PlannedBarrier = value;
			}
		}

		internal ProxyTimeframe(IAssignedTaskProvider assignedTaskProvider, IAimProvider aimProvider, IBarrierProvider barrierProvider, Section section)
			: base(section)
		{
			AssignedTaskProvider = assignedTaskProvider;
			AimProvider = aimProvider;
			BarrierProvider = barrierProvider;
			// The base constructor's empty task list is no assignment of the caller.
			ResolvedTasks = false;
		}

		/// <summary>
		/// A stored timeframe loads its assigned tasks on the first read; a new one keeps its own
		/// list, also after it gets an Id.
		/// </summary>
		void ResolveTasks()
		{
			if (!ResolvedTasks && !IsNew)
			{
				base.Tasks = AssignedTaskProvider.Load(this).ToList();
			}
			ResolvedTasks = true;
		}

		/// <summary>
		/// The store sets a stub Aim holding only the Id; the first read replaces it with the aim
		/// loaded by that Id.
		/// </summary>
		void ResolveAim()
		{
			if (!ResolvedAim && base.Aim != null && base.Aim.Id.HasValue)
			{
				base.Aim = AimProvider.Load(base.Aim.Id.Value);
				ResolvedAim = true;
			}
		}

		/// <summary>
		/// Same as ResolveAim for the stub PlannedBarrier.
		/// </summary>
		void ResolveBarrier()
		{
			if (!ResolvedBarrier && base.PlannedBarrier != null && base.PlannedBarrier.Id.HasValue)
			{
				base.PlannedBarrier = BarrierProvider.Load(base.PlannedBarrier.Id.Value);
				ResolvedBarrier = true;
			}
		}
	}
}
