// Stand-in for the coaching platform (coaching.example, platform.example, media-provider.example and their SOAP web
// services SyncService.asmx, RestoreService.asmx, VersionedSyncService.asmx): a small HttpListener on 127.0.0.1 that
// keeps what the app sends, per user, in memory for as long as it runs.
//   mono Server.exe PORT [AUDIO_FOLDER]
// AUDIO_FOLDER holds the audio exercises: a file "index" with one "title;description;file" line each, and the files.
// Point the app at it with the device's --pref settings (prefCoachingUrl=http://127.0.0.1:PORT, ...; README).
// A coach's PIN reset for user ID: GET http://127.0.0.1:PORT/Client/SetPinForceReset/?id=ID&force=true
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono Server.exe PORT [AUDIO_FOLDER]");
                return 2;
            }

            using (var platform = new Platform(args.Length > 1 ? args[1] : null))
            {
                platform.Log = Console.Out;
                platform.Start(port);
                Console.WriteLine("platform stand-in on " + platform.Url + " (Ctrl+C ends it)");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
