/*
 * Feedback report holding a subject, body, device details, app version and a user tag. The filling
 * constructor sets everything except Subject and Body.
 */
using Melsalor.Services;
using System;

namespace Melsalor.Feedback
{    
    public class FeedbackMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public string[] Device { get; set; }
        public string Version { get; set; }
        public string User { get; set; }        

        /// <summary>
        /// For reading queued messages back from JSON.
        /// </summary>
        public FeedbackMessage()
        {
        }

        public FeedbackMessage(Settings settings, DeviceService device, ProductVersion version)
        {            
            Version = version.ToString();
            // Yields "U-<InitDate ticks>-<UserId>". With no InitDate the ticks part is empty, so
            // user 42 gives "U--42".
            User = $"U-{settings.InitDate?.Ticks}-{settings.UserId}";
            // The order is name, product, id, serial.
            Device = new[] { device.Name, device.Product, device.Id, device.Serial };
        }
    }
}
