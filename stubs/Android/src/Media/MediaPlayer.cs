// Stand-in for Android.Media.MediaPlayer: plays nothing, but keeps a player's state: the data source, prepared
// (raised on the UI queue), playing, paused, stopped, and a position that runs while it plays.
using System;
using System.Diagnostics;
using Android.Util;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        enum State { Idle, Initialized, Preparing, Prepared, Started, Paused, Stopped, Completed, End }

        static int nextSession = 1;

        State state = State.Idle;
        readonly Stopwatch played = new Stopwatch();
        int startPosition;

        public MediaPlayer()
        {
            AudioSessionId = nextSession++;
        }

        public event EventHandler Prepared;
        /// <summary>
        /// Never raised in this stub; Android raises it on a playback error.
        /// </summary>
        public event EventHandler<ErrorEventArgs> Error;

        public string DataSource { get; private set; }
        public int AudioSessionId { get; private set; }
        /// <summary>
        /// Always 0 here; Android gives the prepared file's length in milliseconds, or -1 when it
        /// has none.
        /// </summary>
        public int Duration { get { return 0; } }
        public bool IsPlaying { get { return state == State.Started; } }

        public int CurrentPosition
        {
            // Keeps growing past any end, since no state here ever becomes Completed; Android's
            // stops at the duration.
            get { return startPosition + (int)played.ElapsedMilliseconds; }
        }

        /// <summary>
        /// The stream type is ignored.
        /// </summary>
        public void SetAudioStreamType(Stream streamtype)
        {
        }

        public void SetDataSource(string path)
        {
            Expect("SetDataSource", State.Idle);
            DataSource = path;
            state = State.Initialized;
        }

        public void Prepare()
        {
            Expect("Prepare", State.Initialized, State.Stopped);
            state = State.Prepared;
        }

        public void PrepareAsync()
        {
            Expect("PrepareAsync", State.Initialized, State.Stopped);
            state = State.Preparing;
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                if (state != State.Preparing)
                    return;
                state = State.Prepared;
                if (Prepared != null)
                    Prepared(this, EventArgs.Empty);
            }, null);
        }

        public void Start()
        {
            Expect("Start", State.Prepared, State.Started, State.Paused, State.Completed);
            if (state != State.Started)
                played.Start();
            state = State.Started;
            Log.Info("MediaPlayer", "playing " + DataSource);
        }

        public void Pause()
        {
            Expect("Pause", State.Started, State.Paused);
            played.Stop();
            state = State.Paused;
        }

        public void Stop()
        {
            Expect("Stop", State.Prepared, State.Started, State.Paused, State.Stopped, State.Completed);
            played.Reset();
            startPosition = 0;
            state = State.Stopped;
        }

        public void SeekTo(int msec)
        {
            Expect("SeekTo", State.Prepared, State.Started, State.Paused, State.Completed);
            startPosition = msec;
            if (played.IsRunning)
                played.Restart();
            else
                played.Reset();
        }

        public void Reset()
        {
            played.Reset();
            startPosition = 0;
            DataSource = null;
            state = State.Idle;
        }

        public void Release()
        {
            played.Reset();
            state = State.End;
        }

        // A call in a state that Android refuses raises Java.Lang.IllegalStateException there; here a Throwable.
        void Expect(string call, params State[] allowed)
        {
            if (Array.IndexOf(allowed, state) < 0)
                throw new Java.Lang.Throwable("MediaPlayer." + call + " called in state " + state);
        }

        public class ErrorEventArgs : EventArgs
        {
            public MediaError What { get; set; }
            public int Extra { get; set; }
            public bool Handled { get; set; }
        }
    }

    public enum MediaError
    {
        Unknown = 1,
        ServerDied = 100
    }
}
