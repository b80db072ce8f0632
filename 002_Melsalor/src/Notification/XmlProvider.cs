 /*
  * Keeps the reminder list in memory and stores it as XML. Load reads the file, or starts empty
  * when there is none, and fixes the path Save writes to. Add replaces any item with the same Key,
  * GetNext picks the earliest undelivered item, and SetNotified flags an item as delivered and
  * saves at once. Custom ReadXml/WriteXml methods on both the list and its items handle the XML
  * form.
  */
 using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

namespace Melsalor.Notification
{
    public class XmlProvider : IXmlSerializable
    {
        /// <summary>
        /// Stored copy of a notification item with a WasNotified flag; equality and hash code use
        /// only Key.
        /// </summary>
        public class Item : INotificationItem, IXmlSerializable
        {
            /// <summary>
            /// Element Message Id
            /// </summary>
            public int MessageId {
                get;
                private set;
            }

            public string Key {
                get;
                private set;
            }

            public string Title {
                get;
                private set;
            }

            public string Text {
                get;
                private set;
            }

            public DateTime TriggerTime {
                get;
                private set;
            }

            public bool WasNotified {
                get; 
                set;
            }

            public TimeSpan Duration {
                get;
                set;
            }

            public Item() {}

            /// <summary>
            /// WasNotified is not copied, so every copy starts as undelivered.
            /// </summary>
            public Item (INotificationItem item)
            {
                MessageId = item.MessageId;
                Key = item.Key;
                Title = item.Title;
                Text = item.Text;
                TriggerTime = item.TriggerTime;
                Duration = item.Duration;
            }

            #region IXmlSerializable implementation

            public XmlSchema GetSchema ()
            {
                return null;
            }

            public void ReadXml (XmlReader reader)
            {
                // Moves from the Item start tag onto its first child. The elements are then read
                // in the exact order WriteXml writes them, so the two methods must change
                // together.
                reader.Read();

                MessageId = reader.ReadElementContentAsInt();
                Key = reader.ReadElementContentAsString();
                Title = reader.ReadElementContentAsString();
                Text = reader.ReadElementContentAsString();
                // TriggerTime is written in the sortable ISO form, which Convert.ToDateTime reads
                // in any culture; a file written before in the culture's own form is still read in
                // that culture.
                TriggerTime = Convert.ToDateTime (reader.ReadElementContentAsObject());
                WasNotified = reader.ReadElementContentAsBoolean();
                // Duration is stored in seconds and scaled back by TicksPerSecond, e.g. 90 becomes
                // 90 seconds.
                Duration = new TimeSpan (int.Parse(reader.ReadElementContentAsString()) * TimeSpan.TicksPerSecond);
            }

            public void WriteXml (XmlWriter writer)
            {
                writer.WriteStartElement ("Item");
                writer.WriteElementString("MessageId", MessageId.ToString());
                writer.WriteElementString("Key", Key);
                writer.WriteElementString("Title", Title);
                writer.WriteElementString("Text", Text);
                writer.WriteElementString("TriggerTime", TriggerTime.ToString("s"));
                // Lower-cased because XML boolean reading accepts "true"/"false" but not .NET's
                // "True".
                writer.WriteElementString("WasNotified", WasNotified.ToString().ToLower());
                writer.WriteElementString("Duration", Duration.TotalSeconds.ToString());
                writer.WriteEndElement();
            }

            #endregion

            public override bool Equals (object obj)
            {
                var notificationItem = obj as Item;

                return notificationItem != null && notificationItem.Key == this.Key;
            }

            public override int GetHashCode ()
            {
                return this.Key.GetHashCode();
            }
        }

        /// <summary>
        /// All XmlNotificationItems
        /// </summary>
        private readonly List<Item> items;
        public IEnumerable<Item> Items {
            get { return items ; }
        }

        public string FilePath {
            get;
            private set;
        }

        private XmlProvider ()
        {
            items = new List<Item>();
        }

        /// <summary>
        /// OrderBy is stable, so items with equal trigger times come back in list order; returns
        /// null when every item has been delivered.
        /// </summary>
        public Item GetNext ()
        {
            return items.Where(x => x.WasNotified == false).OrderBy (x => x.TriggerTime).FirstOrDefault();
        }

        /// <summary>
        /// Removing first keeps one entry per Key, so re-adding a reminder replaces it and resets
        /// it to undelivered.
        /// </summary>
        public void Add (INotificationItem item)
        {
            Remove (item);
            items.Add (new Item (item));
        }

        public void Remove (INotificationItem item)
        {
            // A wrapper is built because Contains and Remove use Item.Equals, which compares only
            // Key.
            var newItem = new Item (item);
            if (Items.Contains(newItem))
            {
                items.Remove (newItem);
            }
        }
        
        public void SetNotified (INotificationItem item)
        {
            SetNotified (item.TriggerTime);
        }

        public void SetNotified (DateTime time)
        {
            // Matching by string form ignores fractions of a second, so 08:50:00.3 and 08:50:00.0
            // match. Only the first undelivered match in list order is flagged.
            var searchItem = items.Find(x => x.WasNotified == false && x.TriggerTime.ToString() == time.ToString());

            if (searchItem != null)
            {
                searchItem.WasNotified = true;

                Save ();
            }
        }

        public void SetFilePath (string filePath)
        {
            // The path can be set only once, and a second call throws, so it stays the file Load
            // read from.
            if (!string.IsNullOrEmpty(FilePath))
            {
                throw new ArgumentException ("filepath is already set.");
            }

            FilePath = filePath;            
        }

        /// <summary>
        /// Path to an deserializable notification-file.
        /// </summary>
        public static XmlProvider Load (string filePath)
        {
            XmlProvider result = null;

            if (!File.Exists(filePath))
            {
                result = new XmlProvider();
            }
            else
            {
                // DTDs are prohibited and no resolver is set, so no external entities are
                // resolved. Whitespace nodes are skipped, so ReadXml sees only elements and text.
                using (StreamReader reader = new StreamReader(filePath))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true }))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(XmlProvider));
                    result = (XmlProvider) serializer.Deserialize(xmlReader);
                }
            }

            result.SetFilePath (filePath);
            return result;
        }

        public void Save ()
        {
            // Overwrites the file with the whole list each time.
            using (StreamWriter stream = new StreamWriter (FilePath))
            {
                XmlSerializer writer = new XmlSerializer(typeof(XmlProvider));
                writer.Serialize (stream, this);
                stream.Flush();
            }
        }

        #region IXmlSerializable implementation

        public System.Xml.Schema.XmlSchema GetSchema ()
        {
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            // Scans every node and picks up each Item element wherever it sits, so the Items
            // wrapper written by WriteXml needs no special handling.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Item")
                {
                    var item = new Item();
                    item.ReadXml (reader);
                    items.Add (item);
                }
            }
        }

        public void WriteXml (XmlWriter writer)
        {
            // XmlSerializer writes the outer root element; this adds an Items wrapper around the
            // item elements.
            writer.WriteStartElement ("Items");

            foreach (Item item in items)
            {
                item.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
