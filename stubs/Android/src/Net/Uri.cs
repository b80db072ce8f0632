// Stand-in for Android.Net.Uri: an address (file://, content://, http://).
using Android.OS;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, IParcelable
    {
        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new StringUri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        public abstract string Scheme { get; }
        public abstract string Path { get; }

        /// <summary>
        /// Equality is by reference; Android compares the text.
        /// </summary>
        class StringUri : Uri
        {
            readonly string text;

            internal StringUri(string text)
            {
                this.text = text;
            }

            public override string Scheme
            {
                get { int colon = text.IndexOf(':'); return colon < 0 ? null : text.Substring(0, colon); }
            }

            public override string Path
            {
                // Percent escapes stay encoded here; Android's Path decodes them.
                get { System.Uri uri; return System.Uri.TryCreate(text, System.UriKind.Absolute, out uri) ? uri.AbsolutePath : text; }
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
