// Not an Android type: the UI thread's queue behind Application.SynchronizationContext. Any thread posts; the device
// runs what is posted, in order, on its own thread.
using System.Collections.Generic;
using System.Threading;

namespace Android
{
    internal class UiQueue : SynchronizationContext
    {
        readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (posted)
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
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
