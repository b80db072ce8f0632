using System;
using System.IO;
using System.Net;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Melsalor.Feedback;
using Melsalor.Services;

namespace Melsalor.Activities
{
    /// <summary>
    /// Feedback to the platform: subject and text. A message that cannot be sent stays in the queue
    /// file and is sent again when a later screen starts.
    /// </summary>
    [Activity(Label = "Feedback", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class FeedbackFormActivity : BaseActivity
    {
        private const string QUEUE_FILE = "feedback.json";

        /// <summary>
        /// One queue for the process; the lock keeps a send from the form and one from SendPending
        /// from writing the file at the same time.
        /// </summary>
        private static FeedbackPersistenceService _PersistenceService;
        private static readonly object _QueueLock = new object();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.FeedbackForm);

            InitFrame();

            FindViewById<Button>(Resource.Id.btnFeedbackSend).Click += Send_Click;
        }

        private void Send_Click(object sender, EventArgs e)
        {
            var subject = FindViewById<EditText>(Resource.Id.txtFeedbackSubject);
            var text = FindViewById<EditText>(Resource.Id.txtFeedbackText);

            var message = new FeedbackMessage(Settings, new DeviceService(this), new ProductVersion(Settings.UserId))
            {
                Subject = subject.Text,
                Body = text.Text
            };

            var service = GetPersistenceService(this);
            lock (_QueueLock)
            {
                service.Add(message);
            }

            var action = new ActionProcessor(this)
                .WithUiInteraction()
                .WithMessage("Feedback wird gesendet ...")
                .WithAction(() =>
                {
                    lock (_QueueLock)
                    {
                        service.SendPendingMessages().Wait();
                        return !service.HasPending;
                    }
                });

            action.Finish += sent =>
            {
                Toast.MakeText(this, sent
                    ? "Vielen Dank, Ihr Feedback wurde gesendet."
                    : "Das Feedback konnte nicht gesendet werden. Es wird beim nächsten Start gesendet.", ToastLength.Long).Show();
                subject.Text = string.Empty;
                text.Text = string.Empty;
            };

            action.Run();
        }

        /// <summary>
        /// Creates the queue file when it is missing; the queue reads it once.
        /// </summary>
        private static FeedbackPersistenceService GetPersistenceService(Context context)
        {
            lock (_QueueLock)
            {
                if (_PersistenceService == null)
                {
                    var path = Path.Combine(context.ApplicationContext.FilesDir.AbsolutePath, QUEUE_FILE);
                    if (!File.Exists(path))
                        File.WriteAllText(path, string.Empty);

                    _PersistenceService = new FeedbackPersistenceService(path, new FeedbackGateway(new WebClient()));
                }

                return _PersistenceService;
            }
        }

        /// <summary>
        /// Sends queued messages on a background thread. It needs neither the database nor a user,
        /// so it also runs before Core.Context is set.
        /// </summary>
        public static void SendPending(Context context)
        {
            var service = GetPersistenceService(context);

            new Thread(() =>
            {
                lock (_QueueLock)
                {
                    if (service.HasPending)
                        service.SendPendingMessages().Wait();
                }
            }).Start();
        }

        public static void Start(AppCompatActivity activity)
        {
            activity.StartActivity(typeof(FeedbackFormActivity));
        }
    }
}
