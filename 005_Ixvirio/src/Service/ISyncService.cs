namespace Ixvirio.Service {
    using System;
    using Ixvirio.Source.Android.Source.Model;
    /// <summary>
    /// Helper interface for Sync
    /// </summary>
    public interface ISyncService {
        /// <summary>
        /// Raised when a sync run ends.
        /// </summary>
        event EventHandler OnSyncFinished;

        /// <summary>
        /// Starts the sync.
        /// </summary>
        /// <param name="idUser">The id user.</param>
        void StartSync(object idUser);
        /// <summary>
        /// Starts the sync critical data.
        /// </summary>
        /// <param name="idUser">The id user.</param>
        /// <param name="item">Item containing the settings</param>
        void StartSyncSocioData(int idUser, SocioData item);
        /// <summary>
        /// Determines whether this one ID is deleted
        /// </summary>
        bool IsDeleted( int idUser );

        /// <summary>
        /// Compares the given backup version for the user to decide whether a restore is needed.
        /// </summary>
        bool MustRestoreBackup( int idUser, long version );

        /// <summary>
        /// Sets the permission settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        ISyncService SetPermissionSettings( SyncPermission settings );

        /// <summary>
        /// Returns the service itself, so setup calls can be chained with SetPermissionSettings.
        /// </summary>
        ISyncService SetAuthToken( string token );

        /// <summary>
        /// Sends device hardware statistics.
        /// </summary>
        void SendHardwareStats( HardwareStats stats );
    }
}
