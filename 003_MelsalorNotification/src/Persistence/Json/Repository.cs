/*
 * Keeps notifications in a JSON file as one array, loaded lazily into a list on first access and
 * rewritten whole after each change. Each lookup, save and delete method calls LoadFile first, so
 * the list and the id counter are filled from the file before use. SaveFile serializes the list
 * back and swallows write errors. Ids come from a counter that starts at the constructor's value
 * or, when that is 0, one past the highest stored id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melsalor.Notification.Model;
using Newtonsoft.Json;
using INotification = Melsalor.Notification.Model.INotification;

namespace Melsalor.Notification.Persistence.Json
{
    public class Repository : IRepository

    {
        private readonly string _filePath;

        private List<INotification> _notifications;

        private int _nextId;

        /// <summary>
        /// A missing file is created empty through Reset, which also sets the counter to 1 in place
        /// of startId; errors there are swallowed.
        /// </summary>
        public Repository(string filePath, int startId)
        {
            _filePath = filePath;

            _nextId = startId;

            try
            {
                if (!File.Exists(filePath))
                {
                    Reset();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public int GetNextNotificationId()
        {
            LoadFile();
            return _nextId;
        }

        private bool IsLoaded()
        {
            return _notifications != null;
        }

        private void LoadFile()
        {
            if (IsLoaded())
            {
                return;
            }

            // The list is set before reading, so if ReadAllText throws, the store counts as loaded
            // and stays empty.
            _notifications = new List<INotification>();
            var text = File.ReadAllText(_filePath);

            if (string.IsNullOrEmpty(text))
            {
                if (_nextId == 0)
                {
                    _nextId = 1;
                }

                return;
            }

            var r = JsonConvert.DeserializeObject<Model.Notification[]>(text);

            if (r != null)
            {
                _notifications.AddRange(r);
            }

            if (_nextId == 0)
            {
                // Example: stored ids 3 and 7 give a next id of 8; an empty array gives 1.
                _nextId = _notifications.Count > 0 ? _notifications.Max(x => x.Id) + 1 : 1;
            }
        }

        private void SaveFile()
        {
            LoadFile();

            try
            {
                File.WriteAllText(_filePath, JsonConvert.SerializeObject(_notifications.ToArray()));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public INotification GetById(int id)
        {
            LoadFile();
            return _notifications.FirstOrDefault(x => x.Id == id);
        }

        public INotification[] GetAll()
        {
            LoadFile();
            return _notifications.ToArray();
        }

        public INotification GetNext(DateTime minDate)
        {
            LoadFile();
            // Gives the entry with the earliest push time at or after minDate, or null if there is
            // none.
            return _notifications.Where(x => x.PushDateTime >= minDate).OrderBy(x => x.PushDateTime).FirstOrDefault();
        }

        public INotification Save(INotification item)
        {
            LoadFile();

            // Delete drops any stored entry with the same Id, so saving an existing item replaces
            // its old copy and moves it to the end. Only an item with Id 0 that matched nothing
            // takes the next counter value.
            if (!Delete(item) && item.Id == 0)
            {
                item.Id = _nextId++;
            }

            _notifications.Add(item);

            SaveFile();

            return item;
        }

        public bool Delete(INotification item)
        {
            LoadFile();
            var c = _notifications.RemoveAll(x => x.Id == item.Id);
            SaveFile();
            return c > 0;
        }

        public bool DeleteByReference(int referenceId)
        {
            LoadFile();
            var c = _notifications.RemoveAll(x => x.ReferenceId == referenceId);
            SaveFile();

            return c > 0;
        }

        public INotification[] GetByReference(int reference)
        {
            LoadFile();
            return _notifications.Where(x => x.ReferenceId == reference).ToArray();
        }

        /// <summary>
        /// Clears the file, the list in memory and the id counter.
        /// </summary>
        public void Reset()
        {
            try
            {
                File.WriteAllText(_filePath, string.Empty);

                _notifications = new List<INotification>();
                _nextId = 1;
            }
            catch (Exception)
            {
                // Ignored
            }
        }
    }
}
