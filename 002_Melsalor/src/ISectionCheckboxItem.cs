/*
 * Pairs a Section with a settable checked flag.
 */
using Ixvirio.Model;

namespace Melsalor
{
    public interface ISectionCheckboxItem
    {
        Section Section { get; set; }

        bool Checked { get; set; }
    }
}
