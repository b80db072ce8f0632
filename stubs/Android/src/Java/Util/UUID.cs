// Stand-in for Java.Util.UUID (files import Java.Util; this is the one type of it that the stand-in has).
namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly System.Guid value;

        UUID(System.Guid value)
        {
            this.value = value;
        }

        public static UUID RandomUUID()
        {
            return new UUID(System.Guid.NewGuid());
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
