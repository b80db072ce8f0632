

/*
 * Defines list entries for a form builder: every entry gets a numeric Id, a key, a style and an
 * entry type, and value-carrying entries store null in place of an empty string.
 */
namespace Melsalor.Adapters.FormularBuilder
{
    public abstract class BaseEntry : IObjectId
    {
        /// <summary>
        /// Shared by all BaseEntry subclasses; Ids start at 0 and rise by one per constructed
        /// entry, in construction order.
        /// </summary>
        private static int IdCounter = 0;

        public int Id { get; private set; }
        public string Key { get; private set; }

        public ItemStyle Style { get; set; }
        public int EntryType { get; set; }

        public BaseEntry(string key, int entryType)
        {
            Id = IdCounter++;
            Key = key;
            EntryType = entryType;
        }
    }

    public class Entry : BaseEntry
    {


        public object Value { get; set; }
        public string IdValue { get; private set; }

        public Entry(int entryType, string key, object value, string idValue, ItemStyle style) 
            : base(key, entryType)
        {
            IdValue = idValue;
            Value = !IsObjectNullOrEmpty(value) ? value : null;
            Style = style;
        }

        public Entry(int entryType, string key, object value, ItemStyle style)
            : base(key, entryType)
        {
            Value = !IsObjectNullOrEmpty(value) ? value : null;
            Style = style;
        }

        /// <summary>
        /// Leaves Value and IdValue null.
        /// </summary>
        public Entry(int entryType, string key, ItemStyle style)
            : base(key, entryType)
        {
            Style = style;
        }

        /// <summary>
        /// Only null and the empty string count as empty; any other value, including whitespace
        /// strings or zero, is kept as given.
        /// </summary>
        private bool IsObjectNullOrEmpty(object obj)
        {
            if (obj == null)
                return true;
            if (obj is string)
                return string.IsNullOrEmpty(obj.ToString());
            return false;
        }

    }

    public class HeaderEntry : BaseEntry
    {
        public HeaderEntry(int entryType, string key) : base(key, entryType)
        {
        }
    }


}
