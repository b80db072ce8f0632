/*
 * Event signature reporting a Timeframe whose deletion failed, together with a time value.
 */
using Ixvirio.Model;
using System;

namespace Ixvirio.Persistence
{
	public delegate void DeletmentFailed(object sender, Timeframe item, DateTime time);
}
