// Stand-in for Android.Text.InputTypes: what kind of text an input view takes (the keyboard it shows).
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2
    }
}
