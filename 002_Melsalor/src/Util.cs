/*
 * Static helpers with no shared state: sending mail with attachments through a chooser, time and
 * text conversions, an MD5 hex string, a reverse lookup in a dictionary, focus and list height
 * adjustments, and reading named int or string properties from objects by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using System.Text;
using System.Security.Cryptography;

namespace Melsalor
{
	public class Util
	{
        public Util()
        {

        }
        public static void SendMail(Context context, string mailTo, string cc, string subject, string text, string type, List<string> filePaths)
        {
            // Attachments become file URIs, and the stream extra is added only when there is at
            // least one.
            List<IParcelable> uris = new List<IParcelable>();
            var emailIntent = new Intent(Intent.ActionSendMultiple);

            emailIntent.SetType(type);
            emailIntent.PutExtra(Intent.ExtraEmail, new string[] { mailTo });
            emailIntent.PutExtra(Intent.ExtraCc, new string[] { cc });
            emailIntent.PutExtra(Intent.ExtraSubject, subject);
            emailIntent.PutExtra(Intent.ExtraText, text);
            foreach (var path in filePaths)
            {
                uris.Add(Android.Net.Uri.FromFile(new File(path)));
            }

            if (uris.Count > 0)
            {
                emailIntent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
            }

            try
            {
                // Any exception from starting the chooser is swallowed, so the caller gets no sign
                // of failure.
                context.StartActivity(Intent.CreateChooser(emailIntent, "Send-Mail:"));
            }
            catch { }
        }
        public static long Convert2TimeStamp(DateTime datetime)
        {
            DateTime d = new DateTime(1970, 1, 1);
            // Local times are converted to UTC first, while the epoch's ticks are used as they
            // are; one second after the epoch in UTC gives 1000.
            TimeSpan t = new TimeSpan(datetime.ToUniversalTime().Ticks - d.Ticks);
            return Convert.ToInt64(t.TotalMilliseconds);
        }

        public static string GetMD5Hash(string text)
        {
            // Null or empty input gives an empty string instead of a hash.
            if (string.IsNullOrEmpty(text)) return string.Empty;

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] textBytes = Encoding.Default.GetBytes(text);
            byte[] hash = md5.ComputeHash(textBytes);

            // BitConverter writes uppercase hex pairs joined by hyphens, so the 16-byte hash
            // becomes 47 characters.
            return BitConverter.ToString(hash);
        }

        public static int GetSourceIndex(Dictionary<int, Type> haystack, Type type)
        {
            // Returns the first key, in the dictionary's enumeration order, whose value is the
            // same Type, or -1 when no value matches.
            foreach (int index in haystack.Keys)
            {
                if (haystack[index] == type)
                    return index;
            }
            return -1;
        }

        public static void SetFocus(EditText editText, Window window)
        {
            if(editText.RequestFocus())
            {
                window.SetSoftInputMode(Android.Views.SoftInput.StateAlwaysVisible);
                string keywordInput = editText.Text;
                // Clearing the text and appending it again puts the cursor after the last
                // character.
                editText.Text = string.Empty;
                editText.Append(keywordInput);
            }
        }

        public static void SetListViewHeightBasedOnChildren(ListView listView)
        {
            var listAdapter = listView.Adapter;
            if (listAdapter == null)
            {
                // pre-condition
                return;
            }

            int totalHeight = 0;

            for (int i = 0; i < listAdapter.Count; i++)
            {
                // Each row is built fresh without a recycled view and measured without a size
                // limit, because Measure(0, 0) passes unspecified specs.
                var listItem = listAdapter.GetView(i, null, listView);
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }

            ViewGroup.LayoutParams par = listView.LayoutParameters;
            // Example: three rows of 100 px with a 2 px divider give 300 + 2 * 2 = 304; an empty
            // adapter gives zero minus one divider height.
            par.Height = totalHeight + listView.DividerHeight * (listAdapter.Count - 1);

            listView.LayoutParameters = par;
            listView.RequestLayout();
        }

        public static DateTime ConvertDatetime(string dateString)
        {
            // Expects day-month-year-hour-minute as written by the overload below; seconds are set
            // to 0, and fewer than five parts or a non-numeric part throws.
            string[] part = dateString.Split('-');
            return new DateTime(int.Parse(part[2]), int.Parse(part[1]), int.Parse(part[0]), int.Parse(part[3]), int.Parse(part[4]), 0);
        }

        public static string ConvertDatetime(DateTime dateTime)
        {
            // Writes no zero padding and no seconds, so a round trip through both overloads drops
            // the seconds.
            return $"{dateTime.Day}-{dateTime.Month}-{dateTime.Year}-{dateTime.Hour}-{dateTime.Minute}";
        }

        public static int[] GetIntPropertyValues(IEnumerable<object> elements, string property)
        {
            var result = new List<int>();
            foreach (object element in elements)
            {
                result.Add(GetIntValue(element, property));
            }
            return result.ToArray();
        }

        public static string[] GetStringPropertyValues(IEnumerable<object> elements, string property)
        {
            var result = new List<string>();
            foreach (object element in elements)
            {
                result.Add(GetStringValue(element, property));
            }
            return result.ToArray();
        }

        public static string[] GetStringPropertyValues(IEnumerable<object> elements, string property, string first)
        {
            var result = new List<string>();
            // The extra first value goes ahead of all property values, so the array is one longer
            // than the element count.
            result.Add(first);
            foreach (object element in elements)
            {
                result.Add(GetStringValue(element, property));
            }
            return result.ToArray();
        }

        private static int GetIntValue(object element, string property)
        {
            // Looks up a public instance property of the object's runtime type by name; a missing
            // name leaves GetProperty null so the call throws, and a value that isn't an int fails
            // the cast.
            return (int)element.GetType().GetProperty(property).GetValue(element);
        }

        private static string GetStringValue(object element, string property)
        {
            return (string)element.GetType().GetProperty(property).GetValue(element);
        }
    }
}
