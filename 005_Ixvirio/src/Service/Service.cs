/*
 * Hands out the app's services from one object that holds the shared context. The restore, sync,
 * backup and pin services are created on first access, and the same instance is returned
 * afterwards. The notification service is whatever the constructor received.
 */
using Ixvirio.Persistence;
using Ixvirio.Source.Android.Source.Service.Implementation;
using Ixvirio.Source.Android.Source.Service.Interface;
using Ixvirio.Source.Android.Source.Persistence.Backup;

namespace Ixvirio.Service
{
    public class Service : IService
    {
        private IContext Context;
        private SyncService _SyncService;
        private RestoreService _RestoreService;
        private BackupService _BackupService;
        private PinService _PinService;
        private INotificationService _NotificationService;

        public Service(IContext context, INotificationService notificationService = null)
        {
            this.Context = context;
            // The notification service is optional; when it is omitted, NotificationService
            // returns null.
            this._NotificationService = notificationService;
        }

        public IRestoreService RestoreService
        {
            get
            {
                if (_RestoreService == null)
                {
                    // The restore and sync services get the shared context; the backup and pin
                    // services are built without it.
                    _RestoreService = new RestoreService(this.Context);
                }
                return this._RestoreService;
            }
        }

        public ISyncService SyncService
        {
            get
            {
                if (_SyncService == null)
                {
                    _SyncService = new SyncService(this.Context);
                }
                return this._SyncService;
            }
        }

        public INotificationService NotificationService
        {
            get
            {
                return _NotificationService;
            }
        }

        public IBackupService BackupService
        {
            get
            {
                if (_BackupService == null)
                {
                    _BackupService = new BackupService();
                }
                return this._BackupService;
            }
        }

        public IPinService PinService
        {
            get
            {
                if (_PinService == null)
                {
                    _PinService = new PinService();
                }
                return this._PinService;
            }
        }
    }  
}
