namespace Ixvirio.Service {
    using Source.Android.Source.Persistence.Backup;
    using Ixvirio.Source.Android.Source.Service.Interface;
    /// <summary>
    /// Single access point for the app's service instances.
    /// </summary>
    public interface IService {
        /// <summary>
        /// Gets the notification service.
        /// </summary>
        /// <value>The notification service.</value>
        INotificationService NotificationService { get; }
        /// <summary>
        /// Gets the sync service.
        /// </summary>
        /// <value>The sync service.</value>
        ISyncService SyncService { get; }

        /// <summary>
        /// Gets the restore service.
        /// </summary>
        /// <value>The restore service.</value>
        IRestoreService RestoreService { get; }

        /// <summary>
        /// Gets the backup service.
        /// </summary>
        /// <value>The backup service.</value>
        IBackupService BackupService { get; }

        /// <summary>
        /// Gets the pin service.
        /// </summary>
        /// <value>The pin service.</value>
        IPinService PinService { get; }
    }
}
