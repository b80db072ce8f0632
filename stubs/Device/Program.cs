// The device program: starts the app on the Android stand-in's device and runs the commands read from standard
// input (stubs/Android/src/Device/Device.cs lists them: screen, tap, long, item, type, check, rate, menu, nav, dialog,
// back, touch, wait, alarms, fire, notifications, open, quit; IDs are Resource.Id names or "texts" in double quotes,
// and tap, long, type, check and rate take the row form LIST N CHILD).
//   mono Device.exe --app <Melsalor.dll> --data <folder> [--pref name=value ...] [--network off] [--wifi off]
// --pref presets a value in the app's default shared preferences ("file:key=value" in another preferences file);
// --network off takes the device offline, --wifi off leaves it on the mobile network only.
using System;
using System.Collections.Generic;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string app = null;
            string data = null;
            List<KeyValuePair<string, string>> preferences = new List<KeyValuePair<string, string>>();
            bool network = true;
            bool wifi = true;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--app":
                        app = value;
                        break;
                    case "--data":
                        data = value;
                        break;
                    case "--pref":
                        int equals = value == null ? -1 : value.IndexOf('=');
                        if (equals <= 0)
                            return Usage("--pref takes name=value");
                        preferences.Add(new KeyValuePair<string, string>(value.Substring(0, equals), value.Substring(equals + 1)));
                        break;
                    case "--network":
                        network = value != "off";
                        break;
                    case "--wifi":
                        wifi = value != "off";
                        break;
                    default:
                        return Usage("unknown argument " + args[i]);
                }
                i++;
            }
            if (app == null || data == null)
                return Usage("--app and --data are needed");

            Android.Device device = Android.Device.Open(app, data);
            device.Network = network;
            device.Wifi = network && wifi;
            foreach (KeyValuePair<string, string> preference in preferences)
                device.SetPreference(preference.Key, preference.Value);
            try
            {
                device.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e);
            }
            device.Run(Console.In, Console.Out);
            return 0;
        }

        static int Usage(string problem)
        {
            Console.Error.WriteLine(problem);
            Console.Error.WriteLine("usage: mono Device.exe --app <Melsalor.dll> --data <folder> [--pref name=value ...] [--network off] [--wifi off]");
            return 2;
        }
    }
}
