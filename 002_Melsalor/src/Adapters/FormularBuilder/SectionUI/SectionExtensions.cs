using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.SectionUI
{
    public static class SectionExtensions
    {
        /// <summary>
        /// The sections as list values through SectionClassAdapter, which leaves deleted ones out.
        /// </summary>
        public static IEnumerable<ITextValue> Convert(this IEnumerable<Section> sections)
        {
            return SectionClassAdapter.Convert(sections);
        }
    }
}
