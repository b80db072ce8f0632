// Stand-in for Java.Lang.IllegalArgumentException.
namespace Java.Lang
{
    /// <summary>
    /// Derives straight from Throwable; Java's goes through RuntimeException.
    /// </summary>
    public class IllegalArgumentException : Throwable
    {
        public IllegalArgumentException()
        {
        }

        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
