// Not an Android type: the IAttributeSet that the device hands to a view it builds from an element of a layout file.
// Values are read from the android: namespace (the app: namespace for the support widgets' own attributes);
// "@string/x" is the app's string, sizes ("12dp", "3px", "14sp") are pixels at density 1.
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android
{
    internal class LayoutAttributes : Java.Lang.Object, IAttributeSet
    {
        internal static readonly XNamespace AndroidNamespace = "http://schemas.android.com/apk/res/android";
        internal static readonly XNamespace AppNamespace = "http://schemas.android.com/apk/res-auto";

        internal readonly XElement Element;
        readonly LayoutReader reader;

        internal LayoutAttributes(XElement element, LayoutReader reader)
        {
            Element = element;
            this.reader = reader;
        }

        // The attribute's value as written, null when the element has none.
        internal string Raw(string name)
        {
            XAttribute attribute = Element.Attribute(AndroidNamespace + name) ?? Element.Attribute(AppNamespace + name);
            return attribute == null ? null : attribute.Value;
        }

        // A text: "@string/x" becomes the app's string x.
        internal string GetText(string name)
        {
            string value = Raw(name);
            if (value != null && value.StartsWith("@string/"))
                return reader.GetString(value.Substring("@string/".Length));
            return value;
        }

        // A background: "#RRGGBB" or "@drawable/x".
        internal Drawable GetDrawable(string reference)
        {
            return reader.GetDrawable(reference);
        }

        internal int GetDimension(string name, int defaultValue)
        {
            string value = Raw(name);
            if (value == null)
                return defaultValue;
            if (value == "match_parent" || value == "fill_parent")
                return -1;
            if (value == "wrap_content")
                return -2;
            Match match = Regex.Match(value, @"^(-?[0-9.]+)(dp|dip|px|sp|pt|mm|in)?$");
            return match.Success ? (int)float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : defaultValue;
        }

        internal float GetFloat(string name, float defaultValue)
        {
            string value = Raw(name);
            float result;
            return value != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        internal bool GetBool(string name, bool defaultValue)
        {
            string value = Raw(name);
            return value == null ? defaultValue : value == "true";
        }
    }
}
