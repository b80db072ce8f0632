/*
 * Runs one UPDATE per instruction on a connection opened from the stored connection string and
 * closed afterwards; every row with that name is marked.
 */
using Mono.Data.Sqlite;

using Ixvirio.Persistence.Sqlite;

namespace Ixvirio.DbWatcher
{
	/// <summary>
	/// Marks the sections whose Bezeichnung is given in the Values as system sections.
	/// </summary>
	public class SetAsSystemSection : IScript
	{
		private ISqliteConnection Connection;

		public SetAsSystemSection(ISqliteConnection connection)
		{
			Connection = connection;
		}

		public void Execute(Instruction item)
		{
			var sql = "UPDATE Section SET IsSystemSection = @IsSystemSection WHERE Bezeichnung = @Bezeichnung;";

			using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
			{
				connection.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, connection))
				{
					cmd.Parameters.Add(new SqliteParameter("@IsSystemSection", true));
					// The Values must hold the key "Bezeichnung"; otherwise the lookup throws
					// KeyNotFoundException.
					cmd.Parameters.Add(new SqliteParameter("@Bezeichnung", item.Values["Bezeichnung"]));

					cmd.ExecuteNonQuery();
				}
				connection.Close();
			}
		}
	}
}
