// Not an Android type: the IAttributeSet that the device hands to a view it builds from an element of a layout file.
using System.Xml.Linq;
using Android.Util;

namespace Android
{
    internal class LayoutAttributes : Java.Lang.Object, IAttributeSet
    {
        internal readonly XElement Element;

        internal LayoutAttributes(XElement element)
        {
            Element = element;
        }
    }
}
