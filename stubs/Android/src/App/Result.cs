// Stand-in for Android.App.Result: the result a screen started for a result returns.
namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }
}
