/*
 * Concrete INotification with plain properties; the handler builds new entries with it and the
 * JSON repository deserializes stored arrays into it.
 */
using System;

namespace Melsalor.Notification.Model
{
    public class Notification : INotification
    {
        public int Id { get; set; }
        public long UniqueKey { get; set; }
        public int ReferenceId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public int IconId { get; set; }
        public DateTime PushDateTime { get; set; }
    }
}
