/*
 * Event data carrying one Timeframe, which is set at construction and cannot be changed from
 * outside.
 */
using System;
using Ixvirio.Model;

namespace Ixvirio.Persistence 
{
	public class TimeframeEventArgs : EventArgs
	{
    public Timeframe Timeframe { get; private set; }

    public TimeframeEventArgs(Timeframe timeframe)
    {
      this.Timeframe = timeframe;
    }
  }
}
