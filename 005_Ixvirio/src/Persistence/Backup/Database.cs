/*
 * Copies an on-device database file into memory for backup, and replaces it from an in-memory copy
 * on restore. Restore moves the current file to a sibling path ending in ".1", writes the new
 * bytes, and then deletes that moved copy.
 */
using System;
using System.IO;

namespace Ixvirio.Persistence.Backup
{
	public class Database
	{
		private readonly string dbPath;

		private string backupPath
		{
			get
			{
				return string.Format("{0}.1",dbPath);
			}
		}



		/// <summary>
		/// Builds the path /data/&lt;package&gt;/databases/&lt;name&gt;. For example, package "a.b"
		/// and name "x.db" give /data/a.b/databases/x.db.
		/// </summary>
		public Database(string packageName,string databaseName) : this(string.Format("/data/{0}/databases/{1}",packageName,databaseName)){}

		public Database(string path)
    {
			dbPath = path;
    }

		public MemoryStream GetDatabaseFile()
		{
			FileStream fileStream = new FileStream(dbPath,FileMode.Open);
			MemoryStream memoryStream = new MemoryStream();
			fileStream.CopyTo(memoryStream);
			fileStream.Close();
			return memoryStream;
		}

		public bool Restore(MemoryStream databaseStream)
		{
			MoveCurrentDatabase();
			WriteDatabase(databaseStream);
			Cleanup();
			return true;
		}

		private void MoveCurrentDatabase()
		{
			if(File.Exists(dbPath))
				File.Move(dbPath,backupPath);
		}

		private void Cleanup()
		{
			if(File.Exists(backupPath))
				File.Delete(backupPath);
		}

		private void WriteDatabase(MemoryStream stream)
		{
			File.WriteAllBytes(dbPath,stream.ToArray());
		}
	}
}
