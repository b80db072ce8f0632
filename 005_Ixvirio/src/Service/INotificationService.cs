/*
 * Adds, removes and updates timeframe notifications; reminder lead time is held in minutes.
 */
using Ixvirio.Model;

namespace Ixvirio.Service
{
    public interface INotificationService
    {
        int TaskReminderMinutes { get; set; }
        void Add(Timeframe timeframe);
        void Remove(Timeframe timeframe);
        void Update(Timeframe item);    
    }


}
