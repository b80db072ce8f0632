using System;

namespace Ixvirio.Source.Android.Source.ModelSync {
    /// <summary>
    /// The last sync time of one stored record: ModelId is the record's id, Model the record.
    /// </summary>
    public class SyncModel<T> {
        public int ModelId { get; set; }

        public DateTime SyncDate { get; set; }

        public T Model { get; set; }
    }
}
