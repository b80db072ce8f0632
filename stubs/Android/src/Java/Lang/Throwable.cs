// Stand-in for Java.Lang.Throwable: the base of the Java exceptions, a .NET exception here.
namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }
    }
}
