// Stand-in for Android.OS.Bundle: named values handed between screens (intent extras, saved state).
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        /// <summary>
        /// A null key throws ArgumentNullException here; Android's map accepts it.
        /// </summary>
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            PutAll(b);
        }

        public int Size() { return Values.Count; }
        public bool IsEmpty { get { return Values.Count == 0; } }
        public bool ContainsKey(string key) { return Values.ContainsKey(key); }
        public void Remove(string key) { Values.Remove(key); }
        public void Clear() { Values.Clear(); }

        public void PutAll(Bundle bundle)
        {
            foreach (KeyValuePair<string, object> pair in bundle.Values)
                Values[pair.Key] = pair.Value;
        }

        public void PutString(string key, string value) { Values[key] = value; }
        public void PutInt(string key, int value) { Values[key] = value; }
        public void PutLong(string key, long value) { Values[key] = value; }
        public void PutBoolean(string key, bool value) { Values[key] = value; }
        public void PutFloat(string key, float value) { Values[key] = value; }

        public string GetString(string key) { return Get<string>(key, null); }
        public string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public int GetInt(string key) { return Get(key, 0); }
        public int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public long GetLong(string key) { return Get(key, 0L); }
        public long GetLong(string key, long defaultValue) { return Get(key, defaultValue); }
        public bool GetBoolean(string key) { return Get(key, false); }
        public bool GetBoolean(string key, bool defaultValue) { return Get(key, defaultValue); }
        public double GetDouble(string key) { return Get(key, 0d); }
        public double GetDouble(string key, double defaultValue) { return Get(key, defaultValue); }
        public float GetFloat(string key) { return Get(key, 0f); }
        public float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public string[] GetStringArray(string key) { return Get<string[]>(key, null); }

        // As Android's: a value of another type reads as the default.
        internal T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        internal object Get(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        internal void Put(string key, object value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Prints {key=value, ...} with lists in brackets; Android's wraps the map as Bundle[...]
        /// and prints arrays by identity.
        /// </summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                System.Collections.IEnumerable list = pair.Value is string ? null : pair.Value as System.Collections.IEnumerable;
                string text = list == null ? System.Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture) : "[" + string.Join(",", System.Linq.Enumerable.Cast<object>(list)) + "]";
                parts.Add(pair.Key + "=" + text);
            }
            return "{" + string.Join(", ", parts) + "}";
        }
    }
}
