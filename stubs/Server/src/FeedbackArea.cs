// Stand-in for the platform's feedback receiver (platform.example/Client/ReceiveFeedback?message=BASE64): the message
// is the Base64 of the feedback's JSON; it is kept as JSON text.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Server
{
    public class FeedbackArea
    {
        readonly Platform platform;

        public FeedbackArea(Platform platform)
        {
            this.platform = platform;
        }

        public List<string> Messages { get; } = new List<string>();

        public void Answer(HttpListenerContext context)
        {
            string message = context.Request.QueryString["message"];
            byte[] json;
            try
            {
                json = Convert.FromBase64String(message ?? "");
            }
            catch (FormatException)
            {
                Platform.Text(context, 400, "the message is no Base64 text");
                return;
            }
            if (json.Length == 0)
            {
                Platform.Text(context, 400, "no message");
                return;
            }
            Messages.Add(Encoding.UTF8.GetString(json));
            if (platform.Log != null)
                platform.Log.WriteLine("feedback: " + Messages[Messages.Count - 1]);
            Platform.Text(context, 200, "true");
        }
    }
}
