/*
 * Decides whether a time shift of a timeframe, or its series, is valid.
 */
using System;
using Ixvirio.Model;

namespace Ixvirio.Persistence {
    public interface ITimeframeShiftValidator {
        bool IsValidShift(Timeframe selectedTimeframe, TimeSpan shift, bool affectSeries);
    }
}
