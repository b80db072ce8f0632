/*
 * Settable database, calendar and notification paths and an auth token accompany per-user Backup,
 * which returns a long, and Restore.
 */
namespace Ixvirio.Source.Android.Source.Persistence.Backup {
    public interface IBackupService {
        string DatabasePath { get; set; }

        string CalendarPath { get; set; }

        string NotificationPath { get; set; }

        string AuthToken { get; set; }


        long Backup(int userId);

        void Restore(int userId);
    }
}
