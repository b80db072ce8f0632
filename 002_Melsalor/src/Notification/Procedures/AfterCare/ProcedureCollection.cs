/*
 * Fixed set of reminder routines that RoutineManager applies to each timeframe; a routine added
 * here is used both when adding and when removing reminders.
 */
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Melsalor.Notification.Procedures.AfterCare
{
    public class ProcedureCollection : IEnumerable<IRoutine>
    {
        private List<IRoutine> Routines = new List <IRoutine>();

        public ProcedureCollection ()
        {
            Routines.Add(new TimeframeBeginRoutine());
        }

        /// <summary>
        /// Yields the routines one by one without exposing the list.
        /// </summary>
        public IEnumerator<IRoutine> GetEnumerator ()
        {
            foreach (IRoutine next in Routines)
            {
                yield return next;
            }
        }

        IEnumerator IEnumerable.GetEnumerator ()
        {
            return GetEnumerator ();
        }
    }
}
