// Stand-in for Java.Lang.Boolean: a boxed bool.
namespace Java.Lang
{
    public sealed class Boolean : Object
    {
        public static readonly Boolean True = new Boolean(true);
        public static readonly Boolean False = new Boolean(false);

        readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue()
        {
            return value;
        }

        public static implicit operator bool(Boolean value)
        {
            return value.value;
        }

        public override string ToString()
        {
            return value ? "true" : "false";
        }
    }
}
