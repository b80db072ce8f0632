// Stand-in for Java.IO.File: a path on the device's data folder.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public File(File parent, string child)
        {
            Path = System.IO.Path.Combine(parent.Path, child);
        }

        public string Path { get; private set; }
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(Path); } }
        public string Name { get { return System.IO.Path.GetFileName(Path); } }
        /// <summary>
        /// Uses the absolute path, so a bare name has a parent here; Java's getParent gives null.
        /// </summary>
        public string Parent { get { return System.IO.Path.GetDirectoryName(AbsolutePath); } }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || Directory.Exists(Path);
        }

        public bool IsDirectory
        {
            get { return Directory.Exists(Path); }
        }

        public bool Delete()
        {
            // A directory that is not empty throws IOException here; Java's delete returns false.
            if (System.IO.File.Exists(Path))
                System.IO.File.Delete(Path);
            else if (Directory.Exists(Path))
                Directory.Delete(Path);
            else
                return false;
            return true;
        }

        public long Length()
        {
            return System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
