/*
 * Stores and reads barrier evaluation rows in SQLite. Each row links a user, a daily evaluation
 * and a barrier by id and holds a compliance value. Every method opens its own connection from the
 * shared connection string and closes it when done, so calls need no order and keep no open state
 * between them. Reads build proxy objects that get the daily and barrier providers along with the
 * raw ids, while Save takes full model objects and writes the ids of their Daily and Barrier. The
 * constructor registers the instance with the watcher.
 */
namespace Ixvirio.Persistence.Sqlite {
  using System;
  using System.Collections.Generic;
  using Mono.Data.Sqlite;
  using Ixvirio.Source.Android.Source.Persistence;
  using Ixvirio.Persistence.Sqlite.Proxy;
  using Ixvirio.DbWatcher;

  public class ContextBarrierEvaluation : IContextBarrierEvaluation, IBarrierEvaluationProvider, IUserUpdater {
    #region Constructor and Class Variables

    /// <summary>
    /// Supplies the connection string for every query and IdAuthUser for New; it is the only
    /// dependency the constructor checks for null.
    /// </summary>
    ISqliteConnection Connection;
		IBarrierProvider BarrierProvider;
		IDailyEvaluationProvider DailyProvider;
		IWatcher Watcher;

    /// <summary>
    /// watcher is dereferenced when the instance registers itself, so it must be non-null even
    /// though only connection is checked; the two providers are stored as given and handed to each
    /// proxy that Load builds.
    /// </summary>
    internal ContextBarrierEvaluation(ISqliteConnection connection,IBarrierProvider barrierProvider, IDailyEvaluationProvider dailyProvider,IWatcher watcher) {
      if (connection == null) throw new ArgumentNullException("connection");
      Watcher = watcher;
      Connection = connection;
			BarrierProvider = barrierProvider;
			DailyProvider = dailyProvider;
      Watcher.SetStructure(this);
    }
    #endregion

    public void UpdateUser(int newUserId) {
      // There is no WHERE clause, so every barrier evaluation row gets newUserId.
      string sql = "UPDATE BarrierEvaluation SET IdUser = @IdUser";
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.AddWithValue("@IdUser", newUserId);
          command.ExecuteNonQuery();
        }
      }
    }

    public void DeleteAll() {
      string sql = "DELETE FROM BarrierEvaluation;";
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.ExecuteNonQuery();
        }
        connection.Close();
      }
    }

		public Ixvirio.Model.BarrierEvaluation New (Ixvirio.Model.DailyEvaluation daily) {
			// Id stays unset, so a later Save takes the insert path; the user comes from the
			// connection, not from the caller.
			return new Ixvirio.Model.BarrierEvaluation { Daily = daily, IdUser = Connection.IdAuthUser };
		}
		
    public IEnumerable<Ixvirio.Model.BarrierEvaluation> Load() {
			var result = new List<Ixvirio.Model.BarrierEvaluation>();
			string sql = "SELECT Id, IdUser, IdDaily, IdBarrier, Compliance FROM BarrierEvaluation";
			using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection)) {
					using (SqliteDataReader reader = command.ExecuteReader()) {
						while (reader.Read()) {
							// The proxy gets the providers plus the raw ids; no barrier or daily
							// object is read at this point.
							var item = new ProxyBarrierEvaluation(DailyProvider, BarrierProvider);
							item.Id = Convert.ToInt32(reader["Id"]);
							item.BarrierId = Convert.ToInt32(reader["IdBarrier"]);
							item.IdUser = Convert.ToInt32(reader["IdUser"]);
							item.DailyId = Convert.ToInt32(reader["IdDaily"]);
							item.Compliance = Convert.ToInt32(reader["Compliance"]);
              result.Add(item);
						}
					}
				}
				connection.Close();
			}
      return result;
    }
    public Ixvirio.Model.BarrierEvaluation Load(int Id) {
      ProxyBarrierEvaluation result = null;
      string sql = "SELECT * FROM BarrierEvaluation WHERE Id = @Id;";
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using(SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.Add(new SqliteParameter("@Id", Id));
          using(SqliteDataReader reader = command.ExecuteReader()) {
            // When no row has this Id, result stays null and null is returned.
            if (reader.Read() && reader.HasRows) {
              result = new ProxyBarrierEvaluation(DailyProvider, BarrierProvider);
							result.Id = Convert.ToInt32(reader["Id"]);
							result.BarrierId = Convert.ToInt32(reader["IdBarrier"]);
							result.IdUser = Convert.ToInt32(reader["IdUser"]);
							result.DailyId = Convert.ToInt32(reader["IdDaily"]);
							result.Compliance = Convert.ToInt32(reader["Compliance"]);
            }
          }
        }
        connection.Close();
      }
      return result;
    }

    public Ixvirio.Model.BarrierEvaluation Save(Ixvirio.Model.BarrierEvaluation item) {
      if (item == null) throw new ArgumentNullException("item");
			// Insert and Update read Barrier.Id and Daily.Id, so both objects must be present
			// before either path runs.
			if (item.Barrier == null) throw new ArgumentNullException ("item.Barrier");
			if (item.Daily == null) throw new ArgumentNullException("item.Daily");

      // An Id marks a stored row: an item with Id 7 updates row 7, and an item without an Id is
      // inserted and gets its new Id filled in.
      if (item.Id.HasValue) {
        item = Update(item);
      } else {
        item = Insert(item);
      }
      return item;
    }

    private Ixvirio.Model.BarrierEvaluation Insert(Ixvirio.Model.BarrierEvaluation item) {
       // last_insert_rowid is tied to the connection, so it has to run in the same command batch
       // as the insert; ExecuteScalar returns its value as the new Id.
       string sql = "INSERT INTO BarrierEvaluation (IdUser, IdDaily, IdBarrier, Compliance) VALUES (@IdUser, @IdDaily, @IdBarrier, @Compliance); SELECT last_insert_rowid();";
       using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
         connection.Open();
         using (SqliteCommand command = new SqliteCommand(sql, connection)) {
					command.Parameters.Add(new SqliteParameter("@IdUser",       item.IdUser));
					command.Parameters.Add(new SqliteParameter("@IdDaily",      item.Daily.Id));
					command.Parameters.Add(new SqliteParameter("@IdBarrier",    item.Barrier.Id));
					command.Parameters.Add(new SqliteParameter("@Compliance",   item.Compliance));
							
					item.Id = Convert.ToInt32(command.ExecuteScalar());
				 }
        connection.Close();
      }
      return item;
    }

    private Ixvirio.Model.BarrierEvaluation Update(Ixvirio.Model.BarrierEvaluation item) {
      string sql = "UPDATE BarrierEvaluation " +
			             "SET IdUser = @IdUser, IdDaily = @IdDaily, IdBarrier = @IdBarrier, Compliance = @Compliance " +
			             "WHERE Id = @Id;";
      
			using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
					// If no row matches this Id, nothing is written, and the item is still
					// returned unchanged.
					command.Parameters.Add(new SqliteParameter("@Id",           item.Id));
					command.Parameters.Add(new SqliteParameter("@IdUser",       item.IdUser));
					command.Parameters.Add(new SqliteParameter("@IdDaily",      item.Daily.Id));
					command.Parameters.Add(new SqliteParameter("@IdBarrier",    item.Barrier.Id));
					command.Parameters.Add(new SqliteParameter("@Compliance",   item.Compliance));
							
					command.ExecuteNonQuery();
				 }
        connection.Close();
      }
      return item;
    }
  }
}
