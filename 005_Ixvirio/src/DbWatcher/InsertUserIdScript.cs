using System;
using Mono.Data.Sqlite;

using Ixvirio.Persistence.Sqlite;

namespace Ixvirio.DbWatcher
{
	/// <summary>
	/// Writes the signed-in user's id into the Additional ValueColumn of the rows whose
	/// Additional WhereColumn holds that column's entry of the Values, e.g. IdUser of the section
	/// named "Melsalor".
	/// </summary>
	public class InsertUserIdScript : IScript
	{
		private ISqliteConnection Connection;

		public InsertUserIdScript(ISqliteConnection connection)
		{
			Connection = connection;
		}

		public void Execute(Instruction item)
		{
			var valueColumn = Convert.ToString(item.Additional[Keywords.ValueColumn]);
			var whereColumn = Convert.ToString(item.Additional[Keywords.WhereColumn]);

			var sql = string.Format("UPDATE {0} SET {1} = @Value WHERE {2} = @Where;", item.Table, valueColumn, whereColumn);

			using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
			{
				connection.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, connection))
				{
					cmd.Parameters.Add(new SqliteParameter("@Value", Connection.IdAuthUser));
					cmd.Parameters.Add(new SqliteParameter("@Where", item.Values[whereColumn]));

					cmd.ExecuteNonQuery();
				}
				connection.Close();
			}
		}
	}
}
