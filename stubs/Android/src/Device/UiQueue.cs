// Not an Android type: the UI thread's queue behind Application.SynchronizationContext. Any thread posts; the device
// runs what is posted, in order, on its own thread.
using System.Collections.Generic;
using System.Threading;

namespace Android
{
    internal class UiQueue : SynchronizationContext
    {
        readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        readonly Thread thread = Thread.CurrentThread;

        // How many pieces of work have been posted so far.
        internal long PostedCount { get; private set; }

        internal bool OnThread { get { return Thread.CurrentThread == thread; } }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (posted)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                PostedCount++;
            }
        }

        // On the device's thread the work runs at once; another thread waits until the device has run it.
        public override void Send(SendOrPostCallback d, object state)
        {
            if (OnThread)
            {
                d(state);
                return;
            }
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.WaitOne();
            }
        }

        // Runs until nothing is left, including what the work run here posts.
        internal void RunAll()
        {
            while (true)
            {
                KeyValuePair<SendOrPostCallback, object> work;
                lock (posted)
                {
                    if (posted.Count == 0)
                        return;
                    work = posted.Dequeue();
                }
                work.Key(work.Value);
            }
        }
    }
}
