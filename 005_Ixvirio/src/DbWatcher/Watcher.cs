using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

using Ixvirio.Persistence.Sqlite;

namespace Ixvirio.DbWatcher
{
	/// <summary>
	/// One watcher per database. Every store hands itself to SetStructure in its constructor; the
	/// store's table is its class name without "Context" (ContextSection -> Section). The pending
	/// column changes and donated rows of that table are applied once the table exists, so a store
	/// built before the schema updates ran is picked up by a later store of the same table.
	/// </summary>
	public class Watcher : IWatcher
	{
		private static readonly Dictionary<string, Watcher> Instances = new Dictionary<string, Watcher>();

		private readonly object _lock = new object();

		private ISqliteConnection Connection;

		private InstructionHandler Instructions;

		public ContextChange Context { get; private set; }

		private Watcher(ISqliteConnection connection)
		{
			Connection = connection;
			InitChangeContext(connection);
			InitInstructionContext(connection);
		}

		/// <summary>
		/// The same instance for every connection to the same database, until Dispose.
		/// </summary>
		public static IWatcher GetInstance(ISqliteConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			lock (Instances)
			{
				Watcher watcher;
				if (!Instances.TryGetValue(connection.ConnectionString, out watcher))
				{
					watcher = new Watcher(connection);
					Instances.Add(connection.ConnectionString, watcher);
				}
				return watcher;
			}
		}

		public void InitInstructionContext(ISqliteConnection connection)
		{
			Instructions = new InstructionHandler(connection);
		}

		public void InitChangeContext(ISqliteConnection connection)
		{
			Context = new ContextChange(connection);
		}

		/// <summary>
		/// The next GetInstance for this database builds a new watcher.
		/// </summary>
		public void Dispose()
		{
			lock (Instances)
			{
				Watcher watcher;
				if (Instances.TryGetValue(Connection.ConnectionString, out watcher) && watcher == this)
				{
					Instances.Remove(Connection.ConnectionString);
				}
			}
		}

		public void SetStructure(object contextClass)
		{
			lock (_lock)
			{
				if (!ExistsTable(TableOf(contextClass)))
				{
					return;
				}

				UpdateStructure(contextClass);
				CreateStructure(contextClass);
			}
		}

		/// <summary>
		/// Adds or removes the columns of the Change rows not yet done for the table, in Id order.
		/// An added column gets the row's Default in every existing row.
		/// </summary>
		public void UpdateStructure(object contextClass)
		{
			string table = TableOf(contextClass);

			foreach (Change change in Context.Load().Where(x => !x.Done && x.Table == table).OrderBy(x => x.Id))
			{
				using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
				{
					connection.Open();

					string sql = change.Typ == ChangeTyp.Add
						? string.Format("ALTER TABLE {0} ADD COLUMN {1} {2};", table, change.Column, change.ColumnTyp)
						: string.Format("ALTER TABLE {0} DROP COLUMN {1};", table, change.Column);
					using (SqliteCommand cmd = new SqliteCommand(sql, connection))
					{
						cmd.ExecuteNonQuery();
					}

					if (change.Typ == ChangeTyp.Add && change.Default != null)
					{
						using (SqliteCommand cmd = new SqliteCommand(string.Format("UPDATE {0} SET {1} = @Default;", table, change.Column), connection))
						{
							cmd.Parameters.Add(new SqliteParameter("@Default", change.Default));
							cmd.ExecuteNonQuery();
						}
					}

					connection.Close();
				}

				change.Done = true;
				Context.Save(change);
			}
		}

		/// <summary>
		/// Runs the donated instructions not yet done for the table, version by version.
		/// </summary>
		public void CreateStructure(object contextClass)
		{
			string table = TableOf(contextClass);

			List<int> versions = Instructions.Context.Load()
				.Where(x => !x.Done && x.Table == table)
				.Select(x => (int)Math.Floor(x.Version))
				.Distinct()
				.OrderBy(x => x)
				.ToList();

			foreach (int version in versions)
			{
				Instructions.Apply(version, table);
			}
		}

		private static string TableOf(object contextClass)
		{
			string name = contextClass.GetType().Name;

			return name.StartsWith("Context", StringComparison.Ordinal) ? name.Substring("Context".Length) : name;
		}

		private bool ExistsTable(string table)
		{
			using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
			{
				connection.Open();

				using (SqliteCommand cmd = new SqliteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @Name;", connection))
				{
					cmd.Parameters.Add(new SqliteParameter("@Name", table));
					return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
				}
			}
		}
	}
}
