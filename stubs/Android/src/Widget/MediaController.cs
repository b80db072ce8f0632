// Stand-in for Android.Widget.MediaController: only its player interface, which the app's audio service implements.
using Android.Runtime;

namespace Android.Widget
{
    /// <summary>
    /// Only the player interface and a constructor; Android's Show, Hide and SetMediaPlayer are
    /// absent here.
    /// </summary>
    public class MediaController : FrameLayout
    {
        public interface IMediaPlayerControl : IJavaObject
        {
            int AudioSessionId { get; }
            int BufferPercentage { get; }
            int CurrentPosition { get; }
            int Duration { get; }
            bool IsPlaying { get; }
            bool CanPause();
            bool CanSeekBackward();
            bool CanSeekForward();
            void Pause();
            void SeekTo(int pos);
            void Start();
        }

        public MediaController(Content.Context context, Util.IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
