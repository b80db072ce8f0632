// Stand-in for Android.Content.Res.TypedArray: styled attributes; the stand-in reads none, so each is its default.
namespace Android.Content.Res
{
    public sealed class TypedArray : Java.Lang.Object
    {
        internal TypedArray()
        {
        }

        /// <summary>
        /// Always the default here; Android reads the attribute.
        /// </summary>
        public bool GetBoolean(int index, bool defValue) { return defValue; }
        public int GetColor(int index, int defValue) { return defValue; }
        public float GetDimension(int index, float defValue) { return defValue; }
        public int GetDimensionPixelSize(int index, int defValue) { return defValue; }
        public float GetFloat(int index, float defValue) { return defValue; }
        public int GetInt(int index, int defValue) { return defValue; }
        public string GetString(int index) { return null; }
        public bool HasValue(int index) { return false; }
    }
}
