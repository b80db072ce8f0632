// Stand-in for Android.OS.Handler: posts work to the UI queue, now or after a delay.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        readonly List<KeyValuePair<Action, Timer>> delayed = new List<KeyValuePair<Action, Timer>>();

        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            Android.App.Application.SynchronizationContext.Post(state => action(), null);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Timer timer = null;
            timer = new Timer(state =>
            {
                lock (delayed)
                    delayed.RemoveAll(pair => pair.Value == timer);
                timer.Dispose();
                Post(action);
            });
            lock (delayed)
                delayed.Add(new KeyValuePair<Action, Timer>(action, timer));
            timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            lock (delayed)
            {
                foreach (KeyValuePair<Action, Timer> pair in delayed.FindAll(pair => pair.Key == action))
                    pair.Value.Dispose();
                delayed.RemoveAll(pair => pair.Key == action);
            }
        }
    }
}
