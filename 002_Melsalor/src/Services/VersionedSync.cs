/*
 * Links the app to the sync server and rebuilds local reminders. TimeframeNotificationInitializer
 * clears the notification repository and registers a reminder again for every stored timeframe.
 * VersionedSync checks whether the sync host is reachable and restores local data from the server
 * on the caller's thread. It also uploads local records on background threads, each of which first
 * checks reachability and returns quietly when the host is down.
 */
using System;
using System.Linq;
using System.Threading;

using Android.Content;
using Android.Support.V7.App;

using Melsalor;
using Melsalor.Activities;

using Ixvirio;
using Ixvirio.Model;
using Ixvirio.Persistence;
using Ixvirio.Source.Android;
using Ixvirio.Source.Android.Source.ModelRestore;
using Ixvirio.Source.Android.Source.ModelSync;
using Ixvirio.Source.Android.VersionedSyncWS;

namespace Melsalor.Services
{
    public static class TimeframeNotificationInitializer
    {
        public static void SetDefault()
        {
            // Resetting first keeps timeframes from being registered twice when they are added
            // again below.
            Notification.NotificationHandler.GetRepository().Reset();

            // ToList loads all timeframes before the loop starts adding reminders.
            var timeFrames = Core.Context.Timeframe.Load().ToList();

            foreach (var timeFrame in timeFrames)
            {
                Core.Service.NotificationService.Add(timeFrame);
            }
        }
    }

    public class VersionedSync
    {
        private readonly Context _context;

        public VersionedSync(Context context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
        }
        
        /// <summary>
        /// Reachability is probed with a plain TCP connect to the sync service's host and port (80 by
        /// default) rather than an HTTP request. Any exception, including a timeout or DNS failure,
        /// counts as unavailable.
        /// </summary>
        public bool IsCoachingPlattformAvailable
        {
            get
            {
                try
                {
                    using (var tcpClient = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
                    {
                        tcpClient.SendTimeout = 1000;
                        // Host and port come from the sync service's default URL; a URL without an
                        // explicit port uses the scheme's default.
                        var address = new Uri(VersionedSyncService.DefaultUrl);
                        tcpClient.Connect(address.Host, address.Port);

                        if (tcpClient.Connected)
                        {
                            tcpClient.Close();

                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                // Reached when Connect returns without the socket being connected.
                return false;
            }
        }

        /// <summary>
        /// Runs synchronously on the calling thread, unlike the sync methods.
        /// </summary>
        public void Restore()
        {
            GetRestoreService().Restore();
        }

        /// <summary>
        /// The service is authenticated with a token that carries the stored user id; restored data
        /// is written through the shared SQLite connection.
        /// </summary>
        public RestoreService GetRestoreService()
        {
            var svc = new VersionedSyncService();
            var authToken = new AuthToken();
            authToken.IdUser = new Settings(_context).UserId;
            svc.AuthTokenValue = authToken;

            return new RestoreService(svc, Core.Context.SqliteConnection);
        }

        public void SyncAll()
        {
            // A new thread per call keeps the reachability check and the uploads off the caller's
            // thread; the method returns before any of them has run.
            var thread = new Thread(() =>
                {
                    if (!IsCoachingPlattformAvailable)
                    {
                        return;
                    }

                    var syncService = new ModelSyncService(
                        new Settings(_context).UserId,
                        new VersionedSyncService(),
                        Core.Context.SyncModelTimeframe,
                        Core.Context.SyncModelEvaluation,
                        Core.Context.SyncModelSection,
                        Core.Context.SyncModelDailyEvaluation,
                        Core.Context.SyncModelAnswer,
                        Core.Context.SyncModelTimeframeTemplate,
                        Core.Context.SyncModelWeekTemplate,
                        Core.Context.SyncModelAim,
                        Core.Context.SyncModelBarrier,
                        Core.Context.SyncModelTask);

                    // Timeframes in system sections are left out of the upload. The other model
                    // types are sent in full, one Sync call per type in this order, followed by
                    // the product version and the GetSocioData record.
                    syncService.Sync(
                        Core.Context.Timeframe.Load().Where(
                            x => !x.Section.IsSystemSection));
                    syncService.Sync(Core.Context.Evaluation.Load());
                    syncService.Sync(Core.Context.Section.Load());
                    syncService.Sync(Core.Context.DailyEvaluation.Load());
                    syncService.Sync(Core.Context.Answer.Load());
                    syncService.Sync(Core.Context.TimeframeTemplate.LoadForSync());
                    syncService.Sync(Core.Context.WeekTemplate.Load());
                    syncService.Sync(Core.Context.Aim.Load());
                    syncService.Sync(Core.Context.Barrier.Load());
                    syncService.Sync(Core.Context.Task.Load());
                    // Settings is read anew for each value, so the user id is the one stored at
                    // that moment.
                    syncService.SyncVersion(new ProductVersion(new Settings(_context).UserId));
                    syncService.Sync(new Settings(_context).GetSocioData());
                });

            thread.Start();
        }

        public void SyncSocioData()
        {
            var thread = new Thread(() =>
                {
                    if (!IsCoachingPlattformAvailable)
                    {
                        return;
                    }

                    // The service is built with the same model set as in SyncAll, but only the
                    // GetSocioData record is sent.
                    var syncService = new ModelSyncService(
                        new Settings(_context).UserId,
                        new VersionedSyncService(),
                        Core.Context.SyncModelTimeframe,
                        Core.Context.SyncModelEvaluation,
                        Core.Context.SyncModelSection,
                        Core.Context.SyncModelDailyEvaluation,
                        Core.Context.SyncModelAnswer,
                        Core.Context.SyncModelTimeframeTemplate,
                        Core.Context.SyncModelWeekTemplate,
                        Core.Context.SyncModelAim,
                        Core.Context.SyncModelBarrier,
                        Core.Context.SyncModelTask);

                    syncService.Sync(new Settings(_context).GetSocioData());
                });

            thread.Start();
        }
    }
}
