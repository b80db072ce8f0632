// Stand-in for Android.OS.BuildVersionCodes: the API levels that version checks compare with.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        IceCreamSandwich = 14,
        JellyBean = 16,
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        OMr1 = 27,
        P = 28
    }
}
