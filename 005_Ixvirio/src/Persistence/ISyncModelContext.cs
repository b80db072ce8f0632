/*
 * Filters sync wrappers of a model type by predicate and saves sync information for an item.
 */
using System;
using System.Collections.Generic;

using Ixvirio.Source.Android.Source.ModelSync;

namespace Ixvirio.Persistence {
    public interface ISyncModelContext<T> {
        IEnumerable<SyncModel<T>> Where( Func<SyncModel<T>, bool> match );

        void SaveInformation(T item);
    }
}
