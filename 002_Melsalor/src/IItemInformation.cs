/*
 * Name, Android color and dash flag, which IGraph inherits for every chart series.
 */
using Android.Graphics;

namespace Melsalor
{
    public interface IItemInformation
    {
        string Name { get; set; }
        Color Color { get; set; }
        bool IsDashed { get; set; }
    }
}
