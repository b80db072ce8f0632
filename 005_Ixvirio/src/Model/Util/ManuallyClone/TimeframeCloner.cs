/*
 * Copies the listed Timeframe properties from source onto an existing destination and returns that
 * same destination object instead of a new one.
 */
namespace Ixvirio.Model.Util.ManuallyClone
{
    internal class TimeframeCloner : IModelCloner<Timeframe>
    {
        /// <summary>
        /// Both arguments must be non-null; if either is null, the first assignment throws
        /// NullReferenceException.
        /// </summary>
        public Timeframe Clone(Timeframe source, Timeframe destination)
        {
            destination.Begin = source.Begin;
            destination.Aim = source.Aim;
            destination.End = source.End;
            destination.Evaluate = source.Evaluate;
            destination.IdRepetition = source.IdRepetition;
            destination.IdUser = source.IdUser;
            destination.IsDetached = source.IsDetached;
            destination.PlannedBarrier = source.PlannedBarrier;
            destination.Section = source.Section;
            destination.Aim = source.Aim;
            destination.Title = source.Title;
            destination.ReminderDurationMinutes = source.ReminderDurationMinutes;

            return destination;
        }
    }
}
