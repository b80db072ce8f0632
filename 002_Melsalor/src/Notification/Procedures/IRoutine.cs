/*
 * Builds notification items for a Timeframe in two forms: Construct and ConstructDestroyKeys.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Melsalor.Notification.Procedures
{
    public interface IRoutine
    {
        IEnumerable<INotificationItem> Construct(Timeframe item);

        IEnumerable<INotificationItem> ConstructDestroyKeys(Timeframe item);
    }
}
