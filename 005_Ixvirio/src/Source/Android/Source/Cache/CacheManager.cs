using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvirio.Source.Android.Source.Cache {
    /// <summary>
    /// The process-wide object cache of the stores. Objects are kept under their runtime type and
    /// every read matches with "is T", so a ProxyEvaluation stored by a store is found by
    /// GetAll&lt;Evaluation&gt;(). A stored object replaces the entry that is the same instance or
    /// has the same model (its topmost base class) and the same non-null Id, so a loaded proxy
    /// replaces the model that was saved.
    /// </summary>
    public class CacheManager : ICacheManager {
        static readonly CacheManager _instance = new CacheManager();

        readonly object _lock = new object();
        readonly Dictionary<Type, List<Entry>> _items = new Dictionary<Type, List<Entry>>();
        readonly HashSet<Type> _disabled = new HashSet<Type>();

        /// <summary>
        /// Raised after ClearAll has dropped every entry.
        /// </summary>
        public event EventHandler AfterGarbageCollected;
        public event OnCacheCleared CacheCleared;

        CacheManager() {
        }

        public static ICacheManager Instance() {
            return _instance;
        }

        /// <summary>
        /// A null object and an object of a disabled type are not kept.
        /// </summary>
        public void Store<T>(T obj) where T : class {
            if (obj == null)
                return;

            lock (_lock) {
                if (_disabled.Any(x => x.IsInstanceOfType(obj)))
                    return;

                List<Entry> list;
                if (!_items.TryGetValue(ModelOf(obj), out list)) {
                    list = new List<Entry>();
                    _items.Add(ModelOf(obj), list);
                }

                Entry entry = new Entry { Obj = obj, Id = IdOf(obj) };
                int index = IndexOf(list, entry);
                if (index < 0)
                    list.Add(entry);
                else
                    list[index] = entry;
            }
        }

        static Type ModelOf(object obj) {
            Type type = obj.GetType();
            while (type.BaseType != null && type.BaseType != typeof(object))
                type = type.BaseType;
            return type;
        }

        public void Remove<T>(T obj) where T : class {
            if (obj == null)
                return;

            lock (_lock) {
                List<Entry> list;
                if (!_items.TryGetValue(ModelOf(obj), out list))
                    return;

                int index = IndexOf(list, new Entry { Obj = obj, Id = IdOf(obj) });
                if (index >= 0)
                    list.RemoveAt(index);
            }
        }

        /// <summary>
        /// The match runs outside the lock on a copy, since it may load related objects through
        /// the stores, which store into this cache.
        /// </summary>
        public IEnumerable<T> Where<T>(Func<T, bool> match) where T : class {
            return Snapshot<T>().Where(match).ToList();
        }

        public IEnumerable<T> GetAll<T>() where T : class {
            return Snapshot<T>();
        }

        public T FirstOrDefault<T>(Func<T, bool> match) where T : class {
            return Snapshot<T>().FirstOrDefault(match);
        }

        public void Clear<T>() where T : class {
            lock (_lock) {
                foreach (List<Entry> list in _items.Values)
                    list.RemoveAll(x => x.Obj is T);
            }

            CacheCleared?.Invoke(typeof(T));
        }

        /// <summary>
        /// Raises CacheCleared for every type that was kept and each of its base types, so a
        /// store listening for Timeframe hears it when ProxyTimeframe entries go.
        /// </summary>
        public void ClearAll() {
            List<Type> types = new List<Type>();

            lock (_lock) {
                foreach (Type type in _items.Keys) {
                    for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                        if (!types.Contains(t))
                            types.Add(t);
                    }
                }
                _items.Clear();
            }

            foreach (Type type in types)
                CacheCleared?.Invoke(type);

            AfterGarbageCollected?.Invoke(this, EventArgs.Empty);
        }

        public int Count<T>() where T : class {
            return Snapshot<T>().Count;
        }

        public bool Any<T>() where T : class {
            return Count<T>() > 0;
        }

        public bool Any<T>(Func<T, bool> match) where T : class {
            return Snapshot<T>().Any(match);
        }

        /// <summary>
        /// Drops the entries of T that are kept, and keeps nothing of T until Enable.
        /// </summary>
        public void Disable<T>() {
            lock (_lock) {
                _disabled.Add(typeof(T));
                foreach (List<Entry> list in _items.Values)
                    list.RemoveAll(x => x.Obj is T);
            }
        }

        public void Enable<T>() {
            lock (_lock) {
                _disabled.Remove(typeof(T));
            }
        }

        public bool IsEnabledFor<T>() {
            lock (_lock) {
                return !_disabled.Any(x => x.IsAssignableFrom(typeof(T)));
            }
        }

        List<T> Snapshot<T>() where T : class {
            lock (_lock) {
                return _items.Values.SelectMany(x => x).Select(x => x.Obj).OfType<T>().ToList();
            }
        }

        static int IndexOf(List<Entry> list, Entry entry) {
            int index = list.FindIndex(x => ReferenceEquals(x.Obj, entry.Obj));
            if (index >= 0 || entry.Id == null)
                return index;

            return list.FindIndex(x => entry.Id.Equals(x.Id));
        }

        /// <summary>
        /// The models' Id (int?), or null for a type without one.
        /// </summary>
        static object IdOf(object obj) {
            return obj.GetType().GetProperty("Id")?.GetValue(obj);
        }

        /// <summary>
        /// A kept object with its Id as of its last Store; the stores store an object again after
        /// its insert has given it an Id.
        /// </summary>
        class Entry {
            public object Obj;
            public object Id;
        }
    }
}
