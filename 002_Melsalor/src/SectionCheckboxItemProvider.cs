using System.Collections.Generic;
using System.Linq;

namespace Melsalor
{
    /// <summary>
    /// Keeps one list of checkable life areas for the process, so the checked states set through
    /// the list stay with the same objects on every Load.
    /// </summary>
    public class SectionCheckboxItemProvider
    {
        private static SectionCheckboxItemProvider _Instance;

        private List<ISectionCheckboxItem> _Items;

        private SectionCheckboxItemProvider()
        {
        }

        public static SectionCheckboxItemProvider GetInstance()
        {
            return _Instance ?? (_Instance = new SectionCheckboxItemProvider());
        }

        /// <summary>
        /// The life areas that are neither system areas nor deleted, by name, all unchecked at
        /// first. They are read from Core.Context on the first call only.
        /// </summary>
        public IEnumerable<ISectionCheckboxItem> Load()
        {
            if (_Items == null)
            {
                _Items = Core.Context.Section.Load()
                    .Where(x => !x.IsSystemSection && !x.Deleted)
                    .OrderBy(x => x.Bezeichnung)
                    .Select(x => (ISectionCheckboxItem)new SectionCheckboxItem { Section = x, Checked = false })
                    .ToList();
            }

            return _Items;
        }
    }
}
