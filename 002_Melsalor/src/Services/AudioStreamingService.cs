/*
 * Wraps an Android MediaPlayer that streams one AudioStreamItem at a time and acts as a
 * MediaController's player control. Open sets the data source and prepares asynchronously, and
 * playback starts once preparation is done. Start, Pause and Stop raise the matching events with
 * the current item. Stop replaces the player with a new one.
 */
using Android.Media;
using Android.Net;
using Android.Widget;
using Java.IO;

using AStream = Android.Media.Stream;

namespace Melsalor.Services
{
    public class AudioStreamingService : Java.Lang.Object, MediaController.IMediaPlayerControl
    {
        public delegate void OnPlay(AudioStreamItem item);
        public delegate void OnPause(AudioStreamItem item);
        public delegate void OnStop(AudioStreamItem item);

        public event OnPlay StartPlay;
        public event OnPause PausePlay;
        public event OnStop StopPlay;

        public int AudioSessionId { get { return Player.AudioSessionId; } }

        /// <summary>
        /// Always reports a full buffer.
        /// </summary>
        public int BufferPercentage { get { return 100; } }

        public int CurrentPosition { get { return Player.CurrentPosition; } }

        public int Duration { get { return Player.Duration; } }

        public bool IsPlaying { get { return Player.IsPlaying; } }

        public MediaPlayer Player;
        public AudioStreamItem Current;

        public AudioStreamingService()
        {
            InitPlayer();
        }

        private void InitPlayer()
        {
            Player = new MediaPlayer();
            Player.SetAudioStreamType(AStream.Music);
        }

        public bool CanPause()
        {
            return IsPlaying;
        }

        /// <summary>
        /// Backward and forward seeking are both turned off for the controller, and SeekTo does
        /// nothing unless the player is playing.
        /// </summary>
        public bool CanSeekBackward()
        {
            return false;
        }

        public bool CanSeekForward()
        {
            return false;
        }

        public void Stop()
        {
            Player.Stop();
            // A stopped MediaPlayer needs to be prepared again before reuse, so a new idle player
            // is created instead, ready for the next Open.
            InitPlayer();
            // The event receives the item before Current is cleared.
            StopPlay?.Invoke(Current);
            Current = null;
        }

        public void Pause()
        {
            Player.Pause();
            PausePlay?.Invoke(Current);
        }

        public void SeekTo(int pos)
        {
            if (!IsPlaying)
            {
                return;
            }

            Player.SeekTo(pos);
        }

        public bool Open(AudioStreamItem item)
        {
            Current = item;

            // SetDataSource works on an idle player, such as the one created in the constructor or
            // by Stop.
            Player.SetDataSource(item.DataSource);
            Player.PrepareAsync();
            // Playback starts from this handler once asynchronous preparation is done, and Start
            // raises StartPlay.
            Player.Prepared += (s, e) => {
                Start();
            };

            return true;
        }

        public void Start()
        {
            Player.Start();
            StartPlay?.Invoke(Current);
        }
    }
}
