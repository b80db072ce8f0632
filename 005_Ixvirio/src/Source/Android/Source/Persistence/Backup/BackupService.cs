/*
 * Sends the local database and two XML files to a SyncService web service as one backup, and
 * writes a returned backup back to the paths set on this object. The stream properties read their
 * source again on every access: the database through Database.GetDatabaseFile, and the XML files
 * from disk, giving an empty stream when a file is absent. DatabasePath, CalendarPath,
 * NotificationPath and AuthToken must be set before Backup or Restore is called.
 */
using System;
using System.IO;
using System.Linq;

using Ixvirio.Persistence.Backup;
using Ixvirio.Source.Android.SyncWS;

namespace Ixvirio.Source.Android.Source.Persistence.Backup
{
	internal class BackupService: IBackupService
	{
		/// <summary>
		/// Restore matches each returned file name against these exact strings and ignores any
		/// other name.
		/// </summary>
		public const String DATABASE_FILENAME = "Melsalor.db3";
		public const String CALENDAR_FILENAME = "Calendar.xml";
		public const String NOTIFICATION_FILENAME = "Notification.xml";

		#region design

		public String DatabasePath
		{
			get;
			set;
		}

		public String CalendarPath
		{
			get;
			set;
		}

		public String NotificationPath
		{
			get;
			set;
		}

		public String AuthToken
		{
			get;
			set;
		}

		#endregion

		#region streams

		/// <summary>
		/// A new Database is built from DatabasePath on every get, so each access yields a fresh
		/// stream.
		/// </summary>
		MemoryStream _databaseStream
		{
			get
			{
				Ixvirio.Persistence.Backup.Database database = new Ixvirio.Persistence.Backup.Database(DatabasePath);
				return database.GetDatabaseFile();
			}
		}

		MemoryStream _calendarStream
		{
			get
			{
				// A missing file becomes an empty stream, so Backup sends a zero-length array
				// instead of failing.
				if (!File.Exists(CalendarPath)) {
					return new MemoryStream();
				}

				return new MemoryStream(File.ReadAllBytes(CalendarPath));
			}
		}

		MemoryStream _notificationStream
		{
			get
			{
				if (!File.Exists(NotificationPath)) {
					return new MemoryStream();
				}

				return new MemoryStream(File.ReadAllBytes(NotificationPath));
			}
		}

		#endregion

		/// <summary>
		/// Backup the current local database via web service to the server.
		/// </summary>
		/// <param name="userId">user id</param>
		/// <returns>Timestamp of creation from the backup.</returns>
		public long Backup(int userId)
		{
			SyncService service = new SyncService();

			return service.Backup(userId, AuthToken, _databaseStream.ToArray(), 
				_calendarStream.ToArray(), 
				_notificationStream.ToArray());
		}

		/// <summary>
		/// Restore the latest backup for the specified user from server via web service.
		/// </summary>
		/// <param name="userId">user id</param>
		public void Restore(int userId)
		{
			SyncService service = new SyncService();

			BackupFile[] files = service.Restore(userId, AuthToken);

			// store all files to the devices internal storage
            Ixvirio.Persistence.Backup.Database backup = new Ixvirio.Persistence.Backup.Database(DatabasePath);

			foreach (BackupFile file in files) {
				switch (file.Filename) {
				case DATABASE_FILENAME:
					// An empty payload is skipped, so a file that was missing at backup time does
					// not overwrite local data with nothing on restore.
					if (file.Data.Length > 0) {
						backup.Restore(new MemoryStream(file.Data));
					}
					break;
				case CALENDAR_FILENAME:
					if (file.Data.Length > 0) {
						File.WriteAllBytes(CalendarPath, file.Data);
					}
					break;
				case NOTIFICATION_FILENAME:
					if (file.Data.Length > 0) {
						File.WriteAllBytes(NotificationPath, file.Data);
					}
					break;
				}
			}
		}
	}
}
