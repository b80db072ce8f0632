// Stand-in for Java.Lang.Integer: a boxed int.
namespace Java.Lang
{
    public sealed class Integer : Object
    {
        readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Always a new object; Java caches values from -128 to 127.
        /// </summary>
        public static Integer ValueOf(int i)
        {
            return new Integer(i);
        }

        public int IntValue()
        {
            return value;
        }

        public static explicit operator int(Integer value)
        {
            return value.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
