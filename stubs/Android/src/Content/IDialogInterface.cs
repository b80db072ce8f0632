// Stand-in for Android.Content.IDialogInterface: a dialog that can be closed; its button numbers.
using Android.Runtime;

namespace Android.Content
{
    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public static class DialogInterface
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;
    }
}
