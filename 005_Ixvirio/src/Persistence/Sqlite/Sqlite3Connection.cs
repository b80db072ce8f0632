/*
 * Holds the database path, the signed-in user id and a connection string, and creates the file and
 * its directory when the file is missing.
 */
namespace Ixvirio.Persistence.Sqlite {
	using System;
	using System.IO;
	using Mono.Data.Sqlite;
	
	public class Sqlite3Connection : ISqliteConnection {
    public string ConnectionString { get; private set; }
		public string DbPath { get; private set; }
    public int IdAuthUser { get; private set; }
		public Sqlite3Connection (string path, int idAuthUser) {
			DbPath = path;
      IdAuthUser = idAuthUser;
      if (!File.Exists(DbPath)) {
        // For "/data/app/x.db" dir is "/data/app"; a path without "/" makes LastIndexOf return -1,
        // and Substring throws.
        string dir = path.Substring(0, path.LastIndexOf("/"));
        if (!Directory.Exists(dir)) {
          Directory.CreateDirectory(dir);
        }
        SqliteConnection.CreateFile(DbPath);
      }
      ConnectionString = string.Format("Data Source={0}", DbPath);
		}
	}
}
