/*
 * Type-keyed object cache: objects are stored, removed, queried by predicate, counted and cleared
 * per reference type or all at once, and caching can be disabled and re-enabled per type. Events
 * report garbage collection and the clearing of a type, the latter through the OnCacheCleared
 * delegate.
 */
namespace Ixvirio.Source.Android.Source.Cache {
    public interface ICacheManager {
        void Store<T>(T obj) where T : class;
        void Remove<T>(T obj) where T : class;
        System.Collections.Generic.IEnumerable<T> Where<T>(System.Func<T, bool> match) where T : class;
        System.Collections.Generic.IEnumerable<T> GetAll<T>() where T : class;
        T FirstOrDefault<T>(System.Func<T, bool> match) where T : class;
        void Clear<T>() where T : class;
        void ClearAll();
        int Count<T>() where T : class;
        bool Any<T>() where T : class;
        bool Any<T>(System.Func<T, bool> match) where T : class;
        void Disable<T>();
        void Enable<T>();
        bool IsEnabledFor<T>();
        event System.EventHandler AfterGarbageCollected;
        event OnCacheCleared CacheCleared;
    }
    public delegate void OnCacheCleared(System.Type type);
}
