/*
 * Identifies a stored reminder as "Id:Type", e.g. timeframe 42 with type value 1 gives "42:1"; the
 * string constructor parses that form back.
 */
using System;

using Ixvirio.Model;

namespace Melsalor.Notification.Procedures
{
    public class Key
    {
        public int Id
        {
            get;
            private set;
        }

        public NotificationType Type
        {
            get;
            private set;
        }

        public Key (string keyString)
        {
            // A string without a colon, or with non-numeric parts, throws.
            var splits = keyString.Split(new char[] { ':' });

            Id = int.Parse (splits[0]);
            Type = (NotificationType) int.Parse (splits[1]);
        }    

        public Key (NotificationType command)
        {
            Id = 0;
            Type = command;
        }

        public Key (Timeframe item, NotificationType type)
        {
            // Id.Value throws for an unsaved timeframe; RoutineManager runs routines only for
            // timeframes that have an Id.
            Id = item.Id.Value;
            Type = type;
        }

        public override string ToString ()
        {
            return string.Format ("{0}:{1}", Id, (int) Type);
        }
    }
}
