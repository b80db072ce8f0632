// Stand-in for Android.Accounts.Account (files import Android.Accounts; the device has no accounts).
namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
    }
}
