// Stand-in for Java.Lang.Class: the class of an activity or receiver, named by its .NET type.
namespace Java.Lang
{
    public sealed class Class : Object
    {
        internal readonly System.Type Type;

        Class(System.Type type)
        {
            Type = type;
        }

        public static Class FromType(System.Type type)
        {
            return new Class(type);
        }

        public string Name { get { return Type.FullName; } }
    }
}
