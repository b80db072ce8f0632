// Not an Android type: what the views keep for each device: its layout reader (layouts, menus, strings and drawables
// of the app) and the toasts shown since the device last read them.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;

namespace Android
{
    internal class DeviceViews
    {
        static readonly ConditionalWeakTable<Device, DeviceViews> All = new ConditionalWeakTable<Device, DeviceViews>();

        internal LayoutReader Layouts;
        internal readonly List<string> Toasts = new List<string>();

        internal static DeviceViews Of(Context context)
        {
            return All.GetValue(context.Device, device => new DeviceViews());
        }

        internal static DeviceViews Of(Device device)
        {
            return All.GetValue(device, key => new DeviceViews());
        }
    }
}
