using Mono.Data.Sqlite;

using Ixvirio.Persistence.Sqlite;

namespace Ixvirio.DbWatcher
{
	/// <summary>
	/// Inserts one row into the instruction's table; the Values give the columns and their values.
	/// </summary>
	public class InsertScript : IScript
	{
		private ISqliteConnection Connection;

		public InsertScript(ISqliteConnection connection)
		{
			Connection = connection;
		}

		public void Execute(Instruction item)
		{
			using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
			{
				connection.Open();
				using (SqliteCommand cmd = new SqliteCommand(QueryBuilder.CreateInsertQuery(item), connection))
				{
					foreach (var name in item.Values.Keys)
					{
						cmd.Parameters.Add(new SqliteParameter("@" + name, item.Values[name]));
					}

					cmd.ExecuteNonQuery();
				}
				connection.Close();
			}
		}
	}
}
