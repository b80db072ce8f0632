// Stand-in for the coaching platform: the HTTP listener and what it keeps. Each service area is a file of its own
// (SyncArea, RestoreArea, VersionedSyncArea, CoachingArea, FeedbackArea, AudioArea); this class routes a request by
// its path. Requests are answered one after another on the listener's thread, so the areas need no locks; a reader on
// another thread (a test) locks the Platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public class Platform : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<int, UserData> users = new Dictionary<int, UserData>();
        readonly SyncArea sync;
        readonly RestoreArea restore;
        readonly VersionedSyncArea versionedSync;
        readonly CoachingArea coaching;
        readonly FeedbackArea feedback;
        readonly AudioArea audio;
        Thread thread;

        /// <param name="audioFolder">the folder with the audio index file ("index") and the files; none: no exercises</param>
        public Platform(string audioFolder = null)
        {
            sync = new SyncArea(this);
            restore = new RestoreArea(this);
            versionedSync = new VersionedSyncArea(this);
            coaching = new CoachingArea(this);
            feedback = new FeedbackArea(this);
            audio = new AudioArea(audioFolder);
        }

        public int Port { get; private set; }

        /// <summary>http://127.0.0.1:PORT, without a slash at the end.</summary>
        public string Url { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>Where each request is written, one line; none by default.</summary>
        public TextWriter Log { get; set; }

        /// <summary>The feedback messages received, as their JSON text, oldest first.</summary>
        public List<string> Feedback { get { return feedback.Messages; } }

        /// <summary>What the platform keeps for the user; created empty on first use.</summary>
        public UserData User(int id)
        {
            lock (this)
            {
                UserData user;
                if (!users.TryGetValue(id, out user))
                    users[id] = user = new UserData();
                return user;
            }
        }

        /// <summary>Listens on 127.0.0.1:port; port 0 takes a free one.</summary>
        public void Start(int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Listen) { IsBackground = true, Name = "platform" };
            thread.Start();
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                lock (this)
                {
                    Answer(context);
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (Log != null)
            {
                string query = context.Request.Url.PathAndQuery;
                Log.WriteLine("{0} {1} {2}", context.Request.HttpMethod, query.Length > 200 ? query.Substring(0, 200) + "..." : query, context.Request.Headers["SOAPAction"]);
            }
            try
            {
                if (path.EndsWith("/SyncService.asmx", StringComparison.OrdinalIgnoreCase))
                    sync.Answer(context);
                else if (path.EndsWith("/RestoreService.asmx", StringComparison.OrdinalIgnoreCase))
                    restore.Answer(context);
                else if (path.EndsWith("/VersionedSyncService.asmx", StringComparison.OrdinalIgnoreCase))
                    versionedSync.Answer(context);
                else if (path.StartsWith("/Client/ReceiveFeedback", StringComparison.OrdinalIgnoreCase))
                    feedback.Answer(context);
                else if (path.StartsWith("/Client/", StringComparison.OrdinalIgnoreCase))
                    coaching.Answer(context);
                else if (path.StartsWith("/audio/", StringComparison.OrdinalIgnoreCase))
                    audio.Answer(context);
                else
                    Text(context, 404, "not found");
            }
            catch (Exception e)
            {
                if (Log != null)
                    Log.WriteLine(e);
                try { Text(context, 500, e.Message); } catch (Exception) { }
            }
        }

        /// <summary>Answers with a plain text.</summary>
        internal static void Text(HttpListenerContext context, int status, string text)
        {
            Bytes(context, status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        internal static void Bytes(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }
    }
}
