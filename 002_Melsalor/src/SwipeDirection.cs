/*
 * The four swipe directions; Top is the default value 0.
 */
namespace Melsalor
{
    public enum SwipeDirection { Top, Bottom, Left, Right }
}
