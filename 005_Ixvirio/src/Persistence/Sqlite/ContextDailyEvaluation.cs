/*
 * Stores and reads daily evaluation rows in SQLite and keeps every row it reads in a cache.
 * ReadEvaluation is the single point that maps a row to a model and stores it in the cache, so
 * every load path fills it. Load(int) and Load(DateTime) look in the cache first and query only on
 * a miss. Load(begin, end) uses the cache only while _completlyLoaded is set, and a cache-cleared
 * event for the Evaluation type resets that flag. Save chooses insert or update by whether Id has
 * a value, and UpdateUser and DeleteAll change both the table and the cache.
 */
namespace Ixvirio.Persistence.Sqlite {
  using System;
  using System.Collections.Generic;
  using Mono.Data.Sqlite;
  using Ixvirio.Source.Android.Source.Persistence;
  using System.Linq;
  using Ixvirio.DbWatcher;
  
  public class ContextDailyEvaluation : IContextDailyEvaluation, IDailyEvaluationProvider, IUserUpdater {
    #region Constructor and Class Variables

    ISqliteConnection Connection;
    IWatcher Watcher;
    /// <summary>
    /// When true, Load(begin, end) may answer from the cache; OnCacheCleared sets it back to false.
    /// </summary>
    bool _completlyLoaded;

    internal ContextDailyEvaluation(ISqliteConnection connection, IWatcher watcher) {
      if (connection == null) throw new ArgumentNullException("connection");
      Watcher = watcher;
      Connection = connection;
      Watcher.SetStructure(this);
      // _cache comes from a field initializer, so it is already set when the constructor body
      // subscribes here; watcher is dereferenced just before and must be non-null.
      _cache.CacheCleared += OnCacheCleared;
  }

    /// <summary>
    /// Holds every DailyEvaluation that ReadEvaluation builds; Load(int) and Load(DateTime) search
    /// it before going to the database.
    /// </summary>
    private readonly Ixvirio.Source.Android.Source.Cache.ICacheManager _cache = Ixvirio.Source.Android.Source.Cache.CacheManager.Instance();

    #endregion

    /// <summary>
    /// There is no WHERE clause, so every daily row is reassigned to newUserId, and so is every
    /// cached item.
    /// </summary>
    public void UpdateUser(int newUserId) {
      string sql = "UPDATE DailyEvaluation SET IdUser = @IdUser";
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.AddWithValue("@IdUser", newUserId);
          command.ExecuteNonQuery();
        }
      }
      // Cached items are changed in place so that later cache hits agree with the updated table.
      foreach (var item in _cache.GetAll<Ixvirio.Model.DailyEvaluation>())
        item.IdUser = newUserId;
    }

    /// <summary>
    /// Only a clear of the Evaluation type resets the flag; clears of any other type leave it as it
    /// is.
    /// </summary>
    private void OnCacheCleared(Type type) {
      if (type == typeof(Ixvirio.Model.Evaluation)) {
        _completlyLoaded= false;
      }
    }
    public Ixvirio.Model.DailyEvaluation New(DateTime date) {
      // The time of day is dropped, so 10:30 on a given day becomes that day's midnight; Id stays
      // unset, so Save will insert.
      return new Ixvirio.Model.DailyEvaluation { Date = date.Date, IdUser = Connection.IdAuthUser };
    }

    public IEnumerable<Ixvirio.Model.DailyEvaluation> Load(DateTime begin, DateTime end) {
      if (_completlyLoaded) {
        // The cache filter compares against the raw begin and end, time of day included, while the
        // query below uses their .Date; an empty cache result also falls through to the database.
        var items = _cache.Where<Ixvirio.Model.DailyEvaluation>(x => x.Date >= begin && x.Date <= end);
        if (items != null && items.Any()) {
          return items;
        }
      }
      // BETWEEN includes both ends, so rows dated exactly begin.Date or end.Date are returned.
      string sql = "SELECT Id, IdUser, Date, Wellbeeing, RealizationOfScheduling, SatisfactionBalance, LastRelevantChange FROM DailyEvaluation WHERE Date BETWEEN @Begin AND @End";
      var result = new List<Ixvirio.Model.DailyEvaluation> (); 
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.AddWithValue("@Begin", begin.Date);
          command.Parameters.AddWithValue("@End", end.Date);
          using (SqliteDataReader reader = command.ExecuteReader()) {
            while (reader.Read()) {
              result.Add(ReadEvaluation(reader));
            }
          }
        }
      }
      return result;
    }

    public int GetDailyEvaluationCount(DateTime begin, DateTime end) {
      // COUNT always yields one row, so the method returns 0 when no row falls in the range.
      string sql = "SELECT COUNT(Id) as TotalDailyEvaluationCount FROM DailyEvaluation WHERE Date BETWEEN @Begin AND @End";
      var result = 0;
      using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.AddWithValue("@Begin", begin.Date);
          command.Parameters.AddWithValue("@End", end.Date);
          using (SqliteDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              result = reader.GetInt32(0);
            }
          }
        }
      }
      return result;
    }

    public Boolean HasDailyEvaluation(DateTime date) {
      string sql = "SELECT COUNT(Id) as TotalDailyEvaluationCount FROM DailyEvaluation WHERE Date = @Date";

      using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.AddWithValue("@Date", date.Date);
          using (SqliteDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              // Any count above zero gives true, including several rows on the same date.
              return reader.GetInt32(0) != 0;
            }
          }
        }
      }
      return false;
    }

    public IEnumerable<Ixvirio.Model.DailyEvaluation> Load() {
      // Passing false returns every row with no date cut-off, and each row is cached through
      // ReadEvaluation.
      return Load(false);
    }
 
    public IEnumerable<Ixvirio.Model.DailyEvaluation> Load(Boolean onlyLatest) {

      string sql = "SELECT Id, IdUser, Date, Wellbeeing, RealizationOfScheduling, SatisfactionBalance, LastRelevantChange FROM DailyEvaluation";
      var result = new List<Ixvirio.Model.DailyEvaluation>();
      using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
         
          using (SqliteDataReader reader = command.ExecuteReader()) {
            while (reader.Read()) {
              if (onlyLatest) {
                DateTime date = Convert.ToDateTime(reader["Date"]);
                var diff = DateTime.Now - date;
                // diff includes the time of day: a row dated at midnight 60 days ago and read at
                // 09:00 gives 60.375 days and is skipped; the date is checked before
                // ReadEvaluation, so skipped rows are not cached.
                if (diff.TotalDays > 60) {
                  continue;
                }
              }
              result.Add(ReadEvaluation(reader));
            }
          }
        }
        connection.Close();
      }
      return result;
    }
    /// <summary>
    /// Id, Date, IdUser and LastRelevantChange are converted directly, so a NULL in any of them
    /// makes Convert throw; the three score columns keep the model default when NULL.
    /// </summary>
    private Ixvirio.Model.DailyEvaluation ReadEvaluation (SqliteDataReader reader) {
      var item = new Ixvirio.Model.DailyEvaluation();
      item.Id = Convert.ToInt32(reader["Id"]);
      item.Date = Convert.ToDateTime(reader["Date"]);
      item.IdUser = Convert.ToInt32(reader["IdUser"]);

      object wellBeeing = reader["Wellbeeing"];
      if (wellBeeing != DBNull.Value) {
        item.Wellbeeing = Convert.ToInt32(wellBeeing);
      }

      object realizationOfScheduling = reader["RealizationOfScheduling"];
      if (realizationOfScheduling != DBNull.Value) {
        item.RealizationOfScheduling = Convert.ToInt32(realizationOfScheduling);
      }

      object satisfactionBalance = reader["SatisfactionBalance"];
      if (satisfactionBalance != DBNull.Value) {
        item.SatisfactionBalance = Convert.ToInt32(satisfactionBalance);
      }

      item.LastRelevantChange = Convert.ToDateTime(reader["LastRelevantChange"]);

      // Every mapped row is stored in the cache, so any load fills it as a side effect.
      _cache.Store(item);
      return item;
    }
    public Ixvirio.Model.DailyEvaluation Load(int Id) {
      // A cache hit returns without a query; a miss that finds no row in the table returns null.
      var ret = _cache.FirstOrDefault<Ixvirio.Model.DailyEvaluation>(x => x.Id == Id);
      if (ret != null) {
        return ret;
      }

      Ixvirio.Model.DailyEvaluation item = null;
      string sql = "SELECT Id, IdUser, Date, Wellbeeing, RealizationOfScheduling, SatisfactionBalance, LastRelevantChange FROM DailyEvaluation WHERE Id = @Id;";
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using(SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.Add(new SqliteParameter("@Id", Id));
          using(SqliteDataReader reader = command.ExecuteReader()) {
            if (reader.Read() && reader.HasRows) {
              item = ReadEvaluation(reader);
            }
          }
        }
        connection.Close();
      }
      return item;
    }
    public Ixvirio.Model.DailyEvaluation Load(DateTime date) {
      // Cache items are matched on the date part of the argument; when several rows share that
      // date, the first one read is returned.
      var ret = _cache.FirstOrDefault<Ixvirio.Model.DailyEvaluation>(x => x.Date.Equals(date.Date));
      if (ret != null) {
        return ret;
      }
      Ixvirio.Model.DailyEvaluation item = null; 
      string sql = "SELECT Id, IdUser, Date, Wellbeeing, RealizationOfScheduling, SatisfactionBalance, LastRelevantChange FROM DailyEvaluation WHERE Date = @Date";
      using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        SqliteCommand command = new SqliteCommand(sql, connection);
        command.Parameters.AddWithValue("@Date", date.Date);
        using (SqliteDataReader reader = command.ExecuteReader()) {
          if (reader.Read()) {
            item = ReadEvaluation(reader);
          }
        }
      }
   
      return item;
    }

    public Ixvirio.Model.DailyEvaluation Save(Ixvirio.Model.DailyEvaluation item) {
      if (item == null) throw new ArgumentNullException("item");

      // With an Id the row is updated; without one it is inserted and the item gets the new Id.
      if (item.Id.HasValue) {
        item = Update(item);
      } else {
        item = Insert(item);
      }
      return item;
    }

    private Ixvirio.Model.DailyEvaluation Insert(Ixvirio.Model.DailyEvaluation item) {
       // last_insert_rowid belongs to the connection, so it runs in the same batch as the insert;
       // the new item is not added to the cache here.
       string sql = "INSERT INTO DailyEvaluation (IdUser, Date, Wellbeeing, RealizationOfScheduling, SatisfactionBalance, LastRelevantChange) " +
                    "VALUES (@IdUser, @Date, @Wellbeeing, @RealizationOfScheduling, @SatisfactionBalance, @LastRelevantChange); SELECT last_insert_rowid();";
       using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
         connection.Open();
         using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.Parameters.Add(new SqliteParameter("@IdUser",                     item.IdUser));
          command.Parameters.Add(new SqliteParameter("@Date",                       item.Date));
          command.Parameters.Add(new SqliteParameter("@Wellbeeing",                 item.Wellbeeing));
          command.Parameters.Add(new SqliteParameter("@RealizationOfScheduling",    item.RealizationOfScheduling));
          command.Parameters.Add(new SqliteParameter("@SatisfactionBalance",        item.SatisfactionBalance));
          command.Parameters.Add(new SqliteParameter("@LastRelevantChange",         item.LastRelevantChange));
          item.Id = Convert.ToInt32(command.ExecuteScalar());
          }
        connection.Close();
      }
      return item;
    }

    private Ixvirio.Model.DailyEvaluation Update(Ixvirio.Model.DailyEvaluation item) {
      string sql = "UPDATE DailyEvaluation " +
                   "SET IdUser = @IdUser, Date = @Date, Wellbeeing = @Wellbeeing, RealizationOfScheduling = @RealizationOfScheduling, " + 
                   "SatisfactionBalance = @SatisfactionBalance, LastRelevantChange = @LastRelevantChange " +
                   "WHERE Id = @Id;";
      
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          // Every column, IdUser and Date included, is overwritten from the item.
          command.Parameters.Add(new SqliteParameter("@Id",                         item.Id));
          command.Parameters.Add(new SqliteParameter("@IdUser",                     item.IdUser));
          command.Parameters.Add(new SqliteParameter("@Date",                       item.Date));
          command.Parameters.Add(new SqliteParameter("@Wellbeeing",                 item.Wellbeeing));
          command.Parameters.Add(new SqliteParameter("@RealizationOfScheduling",    item.RealizationOfScheduling));
          command.Parameters.Add(new SqliteParameter("@SatisfactionBalance",        item.SatisfactionBalance));
          command.Parameters.Add(new SqliteParameter("@LastRelevantChange",         item.LastRelevantChange));
          command.ExecuteNonQuery();
        }
        connection.Close();
      }
      return item;
    }
    /// <summary>
    /// Removes every row in the table and the cached items, so Load(int) and Load(DateTime) no
    /// longer return deleted items.
    /// </summary>
    public void DeleteAll() {
      string sql = "DELETE FROM DailyEvaluation";
      using(SqliteConnection connection = new SqliteConnection(Connection.ConnectionString)) {
        connection.Open();
        using (SqliteCommand command = new SqliteCommand(sql, connection)) {
          command.ExecuteNonQuery();
        }
      }
      _cache.Clear<Ixvirio.Model.DailyEvaluation>();
    }
  }
}
