// Stand-in for Android.Runtime.JniHandleOwnership: how a Java handle is handed to a .NET peer (unused here).
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16
    }
}
