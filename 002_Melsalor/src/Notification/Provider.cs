/*
 * Process-wide singleton over the XmlProvider stored as Notifications.xml in the app's files
 * directory. Add and Remove change only memory until Save is called. IsDone marks the matching
 * item as delivered, which saves the file, and raises OnItemDone.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Xml.Serialization;
using Android.Content;

namespace Melsalor.Notification
{
    public class Provider : INotificationProvider
    {
        private static Provider instance;

        public XmlProvider XmlProvider {
            get;
            private set;
        }

        private Provider (Context context) 
        {
            var filepath = (string.Format ("{0}/Notifications.xml", context.ApplicationContext.FilesDir.AbsolutePath));

            XmlProvider = XmlProvider.Load(filepath);
        }

        public static Provider GetInstance (Context context)
        {
            // The context matters only on the first call; later calls return the same instance
            // whatever context they pass.
            if (Provider.instance == null)
            {
                Provider.instance = new Provider (context);
            }

            return Provider.instance;
        }

        public INotificationItem GetNext ()
        {
            return XmlProvider.GetNext();
        }

        public void Add (INotificationItem item)
        {
            XmlProvider.Add (item);
        }

        public void Remove (INotificationItem item)
        {
            XmlProvider.Remove (item);
        }

        public void Save()
        {
            XmlProvider.Save();
        }
        
        public void IsDone(INotificationItem item)
        {
            IsDone(item.TriggerTime);
        }

        public void IsDone(DateTime time)
        {
            XmlProvider.SetNotified(time);

            // The event is raised even when no stored item matched the time.
            if (OnItemDone != null)
            {
                OnItemDone(time);
            }
        }

        public delegate void onItemDone (DateTime time);

        public event onItemDone OnItemDone;
    }
}
