/*
 * Downloads a text index from the provider URL and turns each line of the form
 * title;description;path into an AudioStreamItem. Each item's source is the path under the base
 * URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melsalor.Services
{
    public class AudioStreamItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string DataSource { get; set; }
    }

    public class AudioStreamingProvider
    {
        public static string AUDIO_PROVIDER_URL { get; set; } = "http://media-provider.example/audio";
        public static string AUDIO_PROVIDER_INDEX_URL => AUDIO_PROVIDER_URL + "/index";

        /// <summary>
        /// There is no await, so this runs synchronously and blocks the caller for the whole
        /// download.
        /// </summary>
        public async Task<AudioStreamItem[]> Load()
        {
            var result = new List<AudioStreamItem>();

            var client = new System.Net.WebClient();
            string[] lines = null;
            try
            {
                var data = client.DownloadString(new Uri(AUDIO_PROVIDER_INDEX_URL));
                // Both \n and \r\n line endings are accepted, and empty lines are dropped.
                lines = data.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception)
            {
                // Any download failure gives null, not an empty array, so callers must check for
                // null.
                return null;
            }

            foreach (var rawItem in lines)
            {
                var itemParts = rawItem.Split(';');
                
                // Lines that do not have exactly three fields are skipped, for example one whose
                // description contains a semicolon.
                if(itemParts.Length != 3)
                    continue;

                var item = new AudioStreamItem();
                item.Title = itemParts[0];
                item.Description = itemParts[1];
                // For example, a path of a.mp3 becomes AUDIO_PROVIDER_URL + "/a.mp3".
                item.DataSource = $"{AUDIO_PROVIDER_URL}/{itemParts[2]}";
                result.Add(item);
            }

            return result.ToArray();
        }
    }
}
