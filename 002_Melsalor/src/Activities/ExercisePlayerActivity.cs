/*
 * Lists audio exercises loaded through AudioStreamingProvider and drives a single
 * AudioStreamingService from the list and three buttons. OnCreate routes the player's start, pause
 * and stop events to one status line, hooks up the list and buttons, then begins loading. The
 * status line also reports loading, failure, an empty list or a prompt to choose. A row tap
 * replaces the player's current item, and the buttons act on whatever the player holds as Current.
 * The loaded array is shared by the click handler and the adapter.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Melsalor.Services;

namespace Melsalor.Activities
{
    /// <summary>
    /// The audio exercises of the media server: a tap on an exercise plays it; play, pause and stop
    /// act on the current one.
    /// </summary>
    [Activity(Label = "Übungen", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan, Icon = "@drawable/Icon")]
    public class ExercisePlayerActivity : BaseActivity
    {
        /// <summary>
        /// One player per screen instance; every handler below acts on it through Current and
        /// IsPlaying.
        /// </summary>
        private readonly AudioStreamingService _Player = new AudioStreamingService();
        /// <summary>
        /// Empty until a load succeeds, then replaced whole; the adapter holds the same array, so a
        /// row's position indexes both.
        /// </summary>
        private AudioStreamItem[] _Items = new AudioStreamItem[0];
        private TextView _Status;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ExercisePlayer);

            InitFrame();

            _Status = FindViewById<TextView>(Resource.Id.txtExerciseStatus);

            // The null-conditional keeps a null item from throwing; the status then shows the
            // prefix alone.
            _Player.StartPlay += item => _Status.Text = $"Wiedergabe: {item?.Title}";
            _Player.PausePlay += item => _Status.Text = $"Pausiert: {item?.Title}";
            _Player.StopPlay += item => _Status.Text = "Gestoppt";

            FindViewById<ListView>(Resource.Id.lstExercises).ItemClick += Exercise_ItemClick;
            FindViewById<Button>(Resource.Id.btnExercisePlay).Click += Play_Click;
            FindViewById<Button>(Resource.Id.btnExercisePause).Click += Pause_Click;
            FindViewById<Button>(Resource.Id.btnExerciseStop).Click += Stop_Click;

            // Runs after _Status is assigned, because loading writes to it at once.
            LoadExercises();
        }

        /// <summary>
        /// The index is downloaded on a background thread; the list is filled on the UI thread.
        /// </summary>
        private void LoadExercises()
        {
            // Captured by both lambdas: written by the action and read in Finish.
            AudioStreamItem[] loaded = null;
            _Status.Text = "Übungen werden geladen ...";

            var action = new ActionProcessor(this).WithAction(() =>
            {
                // Blocks the worker until the download task ends; a null result counts as failure.
                loaded = new AudioStreamingProvider().Load().Result;
                return loaded != null;
            });

            action.Finish += success =>
            {
                if (!success)
                {
                    _Status.Text = "Die Übungen konnten nicht geladen werden. Bitte prüfen Sie die Internetverbindung.";
                    return;
                }

                // On failure this is skipped, so the earlier array and adapter stay in place.
                _Items = loaded;
                // An empty result still gets an adapter, with zero rows.
                _Status.Text = _Items.Length == 0 ? "Keine Übungen vorhanden." : "Bitte wählen Sie eine Übung.";
                FindViewById<ListView>(Resource.Id.lstExercises).Adapter = new ExerciseAdapter(LayoutInflater, _Items);
            };

            action.Run();
        }

        private void Exercise_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Stops the current item before another is opened; opening does not call Start here,
            // so playback begins from Play.
            if (_Player.Current != null)
                _Player.Stop();

            _Player.Open(_Items[e.Position]);
        }

        private void Play_Click(object sender, EventArgs e)
        {
            if (_Player.Current == null)
            {
                Toast.MakeText(this, "Bitte wählen Sie zuerst eine Übung.", ToastLength.Short).Show();
                return;
            }

            // Start only when not already playing, so a second tap does nothing.
            if (!_Player.IsPlaying)
                _Player.Start();
        }

        private void Pause_Click(object sender, EventArgs e)
        {
            // Pause only while playing; otherwise the tap is ignored.
            if (_Player.IsPlaying)
                _Player.Pause();
        }

        private void Stop_Click(object sender, EventArgs e)
        {
            if (_Player.Current != null)
                _Player.Stop();
        }

        protected override void OnDestroy()
        {
            // Playback ends with the screen.
            if (_Player.Current != null)
                _Player.Stop();

            base.OnDestroy();
        }

        public static void Start(AppCompatActivity activity)
        {
            activity.StartActivity(typeof(ExercisePlayerActivity));
        }

        /// <summary>
        /// One row per exercise: title and description.
        /// </summary>
        private class ExerciseAdapter : BaseAdapter
        {
            private readonly LayoutInflater _Inflater;
            private readonly AudioStreamItem[] _Items;

            public ExerciseAdapter(LayoutInflater inflater, AudioStreamItem[] items)
            {
                _Inflater = inflater;
                _Items = items;
            }

            public override int Count => _Items.Length;

            /// <summary>
            /// No Java object is exposed per row; callers use the position against the array
            /// instead.
            /// </summary>
            public override Java.Lang.Object GetItem(int position)
            {
                return null;
            }

            public override long GetItemId(int position)
            {
                // The position doubles as the row id.
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // Recycled rows are reused, and both texts are overwritten on every call, so no
                // stale title or description remains.
                var view = convertView ?? _Inflater.Inflate(Resource.Layout.ExerciseItem, parent, false);
                view.FindViewById<TextView>(Resource.Id.txtExerciseTitle).Text = _Items[position].Title;
                view.FindViewById<TextView>(Resource.Id.txtExerciseDescription).Text = _Items[position].Description;
                return view;
            }
        }
    }
}
