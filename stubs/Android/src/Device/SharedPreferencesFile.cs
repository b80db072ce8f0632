// Not an Android type: the shared preferences of one name, kept in <data>/shared_prefs/<name>.xml in Android's
// format (<map><string name="k">v</string><int name="k" value="1" /> ...</map>). One instance a name, shared by
// every caller, as Android caches them. A value read as another type than it was written is converted (a --pref
// preset is written as text).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Android.Content;

namespace Android
{
    internal class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

        internal SharedPreferencesFile(string path)
        {
            this.path = path;
            if (File.Exists(path))
                Load();
        }

        void Load()
        {
            foreach (XElement element in XDocument.Load(path).Root.Elements())
            {
                string key = (string)element.Attribute("name");
                string value = (string)element.Attribute("value");
                switch (element.Name.LocalName)
                {
                    case "string": values[key] = element.Value; break;
                    case "int": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "long": values[key] = long.Parse(value, CultureInfo.InvariantCulture); break;
                    case "float": values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "boolean": values[key] = bool.Parse(value); break;
                    case "set": values[key] = element.Elements().Select(item => item.Value).ToList(); break;
                }
            }
        }

        void Save()
        {
            XElement map = new XElement("map");
            foreach (KeyValuePair<string, object> pair in values.OrderBy(pair => pair.Key, StringComparer.Ordinal))
            {
                XAttribute name = new XAttribute("name", pair.Key);
                if (pair.Value is string)
                    map.Add(new XElement("string", name, pair.Value));
                else if (pair.Value is List<string>)
                    map.Add(new XElement("set", name, ((List<string>)pair.Value).Select(item => new XElement("string", item))));
                else
                {
                    string type = pair.Value is int ? "int" : pair.Value is long ? "long" : pair.Value is float ? "float" : "boolean";
                    string value = pair.Value is bool ? ((bool)pair.Value ? "true" : "false") : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                    map.Add(new XElement(type, name, new XAttribute("value", value)));
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(writer);
        }

        // Sets a value from text, as the device's --pref does.
        internal void Preset(string key, string value)
        {
            lock (values)
            {
                values[key] = value;
                Save();
            }
        }

        T Get<T>(string key, T defValue)
        {
            object value;
            lock (values)
            {
                if (!values.TryGetValue(key, out value) || value == null)
                    return defValue;
            }
            if (value is T)
                return (T)value;
            // A value stored as another type is converted here, so a preset "5" read by GetInt
            // gives 5, unlike Android, which throws ClassCastException for a mismatched type.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public IDictionary<string, object> All
        {
            get
            {
                lock (values)
                    return new Dictionary<string, object>(values);
            }
        }

        public bool Contains(string key)
        {
            lock (values)
                return values.ContainsKey(key);
        }

        public bool GetBoolean(string key, bool defValue) { return Get(key, defValue); }
        public float GetFloat(string key, float defValue) { return Get(key, defValue); }
        public int GetInt(string key, int defValue) { return Get(key, defValue); }
        public long GetLong(string key, long defValue) { return Get(key, defValue); }
        public string GetString(string key, string defValue) { return Get(key, defValue); }

        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
        {
            List<string> set = Get<List<string>>(key, null);
            return set == null ? defValues : new List<string>(set);
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            // Listeners are held strongly in this stub, unlike Android, which keeps no strong
            // reference to them.
            lock (listeners)
                if (!listeners.Contains(listener))
                    listeners.Add(listener);
        }

        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            lock (listeners)
                listeners.Remove(listener);
        }

        // Writes the editor's changes to the file, then tells the listeners of each key that changed.
        void Commit(Dictionary<string, object> changes, bool clear)
        {
            List<string> changed = new List<string>();
            lock (values)
            {
                if (clear)
                {
                    changed.AddRange(values.Keys);
                    values.Clear();
                }
                foreach (KeyValuePair<string, object> change in changes)
                {
                    if (change.Value == null)
                        values.Remove(change.Key);
                    else
                        values[change.Key] = change.Value;
                    // Every key in the editor counts as changed here, even when its new value
                    // equals the old one or a removed key was absent, unlike Android, which
                    // reports only keys whose value really changed.
                    changed.Add(change.Key);
                }
                Save();
            }
            ISharedPreferencesOnSharedPreferenceChangeListener[] current;
            lock (listeners)
                current = listeners.ToArray();
            // Listeners run on the committing thread in this stub, unlike Android, which calls
            // them on the main thread.
            foreach (string key in changed.Distinct())
                foreach (ISharedPreferencesOnSharedPreferenceChangeListener listener in current)
                    listener.OnSharedPreferenceChanged(this, key);
        }

        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile file;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;

            internal Editor(SharedPreferencesFile file)
            {
                this.file = file;
            }

            /// <summary>
            /// Apply writes the file at once on the calling thread in this stub, unlike Android,
            /// which updates memory at once and writes the file in the background.
            /// </summary>
            public void Apply() { Commit(); }

            public bool Commit()
            {
                file.Commit(changes, clear);
                changes.Clear();
                clear = false;
                return true;
            }

            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutFloat(string key, float value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutLong(string key, long value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) { changes[key] = values == null ? null : new List<string>(values); return this; }
            public ISharedPreferencesEditor Remove(string key) { changes[key] = null; return this; }
        }
    }
}
