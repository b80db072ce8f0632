// Stand-in for the media host (media-provider.example/audio): /audio/index is the folder's file "index" (one
// "title;description;file" line an exercise), /audio/FILE the file of that name in the folder.
using System.IO;
using System.Net;

namespace Server
{
    public class AudioArea
    {
        readonly string folder;

        public AudioArea(string folder)
        {
            this.folder = folder;
        }

        public void Answer(HttpListenerContext context)
        {
            string name = Path.GetFileName(WebUtility.UrlDecode(context.Request.Url.AbsolutePath.Substring("/audio/".Length)));
            string path = folder == null || name == "" ? null : Path.Combine(folder, name);
            if (path == null || !File.Exists(path))
            {
                Platform.Text(context, 404, "not found");
                return;
            }
            Platform.Bytes(context, 200, name == "index" ? "text/plain; charset=utf-8" : "audio/mpeg", File.ReadAllBytes(path));
        }
    }
}
