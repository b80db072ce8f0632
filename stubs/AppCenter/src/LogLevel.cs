// Stand-in for Microsoft.AppCenter.LogLevel: how much of App Center's own log reaches the device's log (the values
// are Android's log priorities).
namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Debug = 3,
        Error = 6,
        Assert = 7
    }
}
