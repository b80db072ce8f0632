/*
 * Queue of feedback messages kept in a JSON file and loaded lazily on first use. Add appends in
 * memory only. SendPendingMessages passes each queued message to the gateway, keeps those whose
 * send returned false, and writes the remaining list back to the file.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Melsalor.Feedback
{
    public class FeedbackPersistenceService
    {
        readonly string targetFilePath;
        List<FeedbackMessage> feedbacks;
        readonly FeedbackGateway gateway;

        public FeedbackPersistenceService(string filePath, FeedbackGateway feedbackGateway)
        {
            targetFilePath = filePath;
            gateway = feedbackGateway;
        }

        /// <summary>
        /// The added message reaches the file only on the next Save, which SendPendingMessages
        /// performs.
        /// </summary>
        public void Add(FeedbackMessage message)
        {
            LoadFile();
            feedbacks.Add(message);
        }

        /// <summary>
        /// An exception thrown by Send ends the loop before Save, so the file keeps its previous
        /// contents.
        /// </summary>
        public async Task SendPendingMessages()
        {
            LoadFile();
            var stillPending = new List<FeedbackMessage>();
            foreach (var feedback in feedbacks)
            {
                if (!await gateway.Send(feedback))
                    stillPending.Add(feedback);
            }
            feedbacks = stillPending;
            Save();
        }

        /// <summary>
        /// True while messages wait to be sent.
        /// </summary>
        public bool HasPending
        {
            get
            {
                LoadFile();
                return feedbacks.Count > 0;
            }
        }

        bool IsLoaded()
        {
            return feedbacks != null;
        }

        /// <summary>
        /// The list is set before the file is read, so if the read throws, later calls treat the
        /// queue as loaded and empty.
        /// </summary>
        void LoadFile()
        {
            if (IsLoaded())
                return;
            feedbacks = new List<FeedbackMessage>();
            var content = File.ReadAllText(targetFilePath);
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            var loaded = JsonConvert.DeserializeObject<FeedbackMessage[]>(content);
            // A file holding JSON null leaves the queue empty.
            if (loaded != null)
                feedbacks.AddRange(loaded);
        }

        string Serialize()
        {
            LoadFile();
            return JsonConvert.SerializeObject(feedbacks.ToArray());
        }

        void Save()
        {
            LoadFile();
            File.WriteAllText(targetFilePath, Serialize());
        }
    }
}
