/*
 * Shows Android alert dialogs with one or two buttons, and short toast messages, passing the
 * caller's callbacks to the button click handlers. One shared instance comes from GetInstance, and
 * since it keeps no state, each call builds and shows a new dialog from the given context.
 */
using System;
using Android.Content;
using Android.App;
using Android.Widget;

namespace Melsalor.Service
{
    public class DialogService
    {
        private static DialogService Instance;
        private DialogService() { }

        public static DialogService GetInstance()
        {
            // The instance is created on the first call and returned unchanged on later calls.
            if(Instance == null)
            {
                Instance = new DialogService();
            }
            return Instance;
        }

        public void CreateYesNo(Context context, String message, Action actionYes, Action actionNo)
        {
            AlertDialog.Builder b = new AlertDialog.Builder(context);
            b.SetMessage(message);
            // Each button runs only its own callback, and the standard alert dialog closes after
            // the click.
            b.SetPositiveButton("Ja", (s, e) => { actionYes(); });
            b.SetNegativeButton("Nein", (s, e) => { actionNo(); });
            b.Create().Show();
        }

        public void CreateAllOnlyOne(Context context, String message, Action actionYes, Action actionNo)
        {
            AlertDialog.Builder b = new AlertDialog.Builder(context);
            b.SetMessage(message);
            // The positive button runs actionYes and the negative one runs actionNo, as in
            // CreateYesNo.
            b.SetPositiveButton("Alle", (s, e) => { actionYes(); });
            b.SetNegativeButton("Nur diese", (s, e) => { actionNo(); });
            b.Create().Show();
        }

        public void Create(Context context, String message, Action action)
        {
            AlertDialog.Builder b = new AlertDialog.Builder(context);
            b.SetMessage(message);
            b.SetPositiveButton("Okay", (s, e) => { action(); });
            b.Create().Show();
        }

        public void CreateBubble(Context context, String[] items)
        {
            // Each item gets its own toast, in array order, so an empty array shows nothing.
            foreach (String s in items)
            {
                CreateBubble(context, s);
            }
        }

        public void CreateBubble(Context context, String text)
        {
            Toast.MakeText(context, text, ToastLength.Short).Show();
        }
    }
}
