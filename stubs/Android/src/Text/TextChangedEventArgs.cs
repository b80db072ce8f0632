// Stand-in for Android.Text.TextChangedEventArgs: a text view's text changed; Start, BeforeCount and AfterCount tell
// which part.
using System;
using System.Collections.Generic;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public IEnumerable<char> Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }

        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }
    }
}
