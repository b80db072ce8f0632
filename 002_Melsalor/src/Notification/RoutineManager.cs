/*
 * Applies every routine in ProcedureCollection to a timeframe through the shared Provider. On Add
 * it stores the reminders the routines build; on Remove it removes the items their keys identify.
 */
using System.Collections.Generic;
using Android.Content;
using Melsalor.Notification.Procedures.AfterCare;
using Ixvirio.Model;
using Melsalor.Notification.Procedures;

namespace Melsalor.Notification
{
    public class RoutineManager {

        public enum ProcedureTyp
        {
            Add,
            Remove
        }

        public INotificationProvider Provider {
            get;
            private set;
        }

        public RoutineManager (Context context)
        {
            Provider = Melsalor.Notification.Provider.GetInstance (context);
        }
        
        public void Process (Timeframe item, ProcedureTyp type)
        {
            var routines = new ProcedureCollection ();

            // Timeframes without an Id, or whose section has Remind off, are skipped for both Add
            // and Remove; this also keeps routines from reading a missing Id.
            if (item.Id.HasValue && item.Section.Remind)
            {
                foreach (IRoutine routine in routines)
                {
                    ProcessRoutine (item, type, routine);
                }
            }
        }

        private void ProcessRoutine (Timeframe item, ProcedureTyp type, IRoutine routine)
        {
            if (type == ProcedureTyp.Add)
            {
                var notifications = routine.Construct (item);

                foreach (INotificationItem notification in notifications)
                {
                    // Provider.Add and Remove change only the in-memory list; nothing here calls
                    // Save.
                    Provider.Add(notification);
                }
            }
            else if (type == ProcedureTyp.Remove)
            {
                var removeKeys = routine.ConstructDestroyKeys (item);

                foreach (INotificationItem removeKey in removeKeys)
                {
                    Provider.Remove(removeKey);
                }
            }
        }
    }
}
