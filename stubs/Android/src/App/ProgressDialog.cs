// Stand-in for Android.App.ProgressDialog: a message (and progress) shown while work runs.
using System.IO;
using Android.Content;

namespace Android.App
{
    public class ProgressDialog : AlertDialog
    {
        ProgressDialogStyle style;

        public ProgressDialog(Context context) : base(context)
        {
            Max = 100;
        }

        public int Progress { get; set; }
        public int Max { get; set; }
        public bool Indeterminate { get; set; }

        public void SetProgressStyle(ProgressDialogStyle style)
        {
            this.style = style;
        }

        public static ProgressDialog Show(Context context, string title, string message)
        {
            return Show(context, title, message, false);
        }

        /// <summary>
        /// Android's show also makes the dialog not cancelable, whereas this one leaves
        /// cancelability as the constructor set it.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            ProgressDialog dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.Indeterminate = indeterminate;
            dialog.Show();
            return dialog;
        }

        internal override void PrintText(TextWriter output, string indent)
        {
            base.PrintText(output, indent);
            output.WriteLine(indent + (style == ProgressDialogStyle.Spinner || Indeterminate ? "progress (spinner)" : "progress " + Progress + "/" + Max));
        }
    }
}
