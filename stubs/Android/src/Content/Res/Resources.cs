// Stand-in for Android.Content.Res.Resources: the app's strings (Resources/values/*.xml beside the app) by their
// Resource.String id, dimensions, and the display's metrics (density 1).
using System;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        readonly Device device;

        internal Resources(Device device)
        {
            this.device = device;
            DisplayMetrics = new DisplayMetrics();
        }

        public DisplayMetrics DisplayMetrics { get; private set; }

        public string GetString(int id)
        {
            string text = device.GetString(id);
            if (text == null)
                throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            return text;
        }

        public string GetText(int id)
        {
            return GetString(id);
        }

        public string[] GetStringArray(int id)
        {
            string[] items = device.GetStringArray(id);
            if (items == null)
                throw new NotFoundException("String array resource ID #0x" + id.ToString("x"));
            return items;
        }

        // A dimension from values/*.xml ("48dp", "12sp", "3px"); a dip is a pixel on the device.
        public float GetDimension(int id)
        {
            float? value = device.GetDimension(id);
            if (value == null)
                throw new NotFoundException("Dimension resource ID #0x" + id.ToString("x"));
            return value.Value;
        }

        public int GetDimensionPixelSize(int id)
        {
            return (int)Math.Round(GetDimension(id));
        }

        public Theme NewTheme()
        {
            return new Theme();
        }

        public class NotFoundException : Exception
        {
            public NotFoundException() { }
            public NotFoundException(string message) : base(message) { }
        }

        public sealed class Theme : Java.Lang.Object
        {
            internal Theme()
            {
            }

            // No styled attributes are read here: every attribute takes its default.
            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
            {
                return new TypedArray();
            }

            public TypedArray ObtainStyledAttributes(int[] attrs)
            {
                return new TypedArray();
            }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The ids of a stand-in build are the constants in Resource.Designer.cs; nothing to update.
        public static void UpdateIdValues() { }
    }
}
