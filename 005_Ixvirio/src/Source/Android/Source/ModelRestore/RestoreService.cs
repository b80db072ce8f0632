using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvirio.Persistence.Sqlite;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.VersionedSyncWS;
using Mono.Data.Sqlite;

namespace Ixvirio.Source.Android.Source.ModelRestore {
    /// <summary>
    /// Writes the records the versioned sync service holds for the user back into the database. A
    /// table the server has records for is emptied first and then filled with them, so the rows of
    /// the server replace the local ones; tables without records stay as they are.
    /// </summary>
    public class RestoreService {
        /// <summary>
        /// The tables a record may be written to; records of other entities (Version, SocioData) are
        /// not rows of this database.
        /// </summary>
        private static readonly string[] Tables = {
            "Section", "Aim", "Barrier", "Task", "Timeframe", "AssignedTask", "Evaluation", "DailyEvaluation",
            "Answer", "WeekTemplate", "TimeframeTemplate", "TimeframeTemplateTasks"
        };

        private readonly VersionedSyncService _service;
        private readonly ISqliteConnection _connection;

        public RestoreService(VersionedSyncService service, ISqliteConnection connection) {
            if (service == null) {
                throw new ArgumentNullException("service");
            }

            if (connection == null) {
                throw new ArgumentNullException("connection");
            }

            _service = service;
            _connection = connection;
        }

        /// <summary>
        /// All tables are written in one transaction, so a failure leaves the database as it was.
        /// Only fields that are columns of the table are written, with values as parameters.
        /// </summary>
        public void Restore() {
            var records = _service.GetRecords() ?? new SyncRecord[0];

            using (var connection = new SqliteConnection(_connection.ConnectionString)) {
                connection.Open();
                using (var transaction = connection.BeginTransaction()) {
                    foreach (var table in Tables) {
                        var rows = records.Where(x => x.Entity == table && x.Fields != null).ToList();
                        if (rows.Count == 0) {
                            continue;
                        }

                        var columns = GetColumns(connection, table);

                        using (var delete = new SqliteCommand($"DELETE FROM {table}", connection, transaction)) {
                            delete.ExecuteNonQuery();
                        }

                        foreach (var row in rows) {
                            var fields = row.Fields.Where(x => x.Name != null && columns.ContainsKey(x.Name)).GroupBy(x => x.Name).Select(x => x.First()).ToList();
                            if (fields.Count == 0) {
                                continue;
                            }

                            var sql = $"INSERT INTO {table} ({string.Join(", ", fields.Select(x => $"\"{x.Name}\""))}) VALUES ({string.Join(", ", fields.Select((x, i) => "@p" + i))})";
                            using (var insert = new SqliteCommand(sql, connection, transaction)) {
                                for (int i = 0; i < fields.Count; i++) {
                                    insert.Parameters.AddWithValue("@p" + i, ToValue(fields[i].Value, columns[fields[i].Name]));
                                }
                                insert.ExecuteNonQuery();
                            }
                        }
                    }

                    transaction.Commit();
                }
            }

            // The stores keep loaded items in the cache; they are read again from the database.
            CacheManager.Instance().ClearAll();
        }

        /// <summary>
        /// Column names of the table with their declared types, upper case.
        /// </summary>
        private static Dictionary<string, string> GetColumns(SqliteConnection connection, string table) {
            var columns = new Dictionary<string, string>();
            using (var command = new SqliteCommand($"PRAGMA table_info({table})", connection)) {
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        columns[Convert.ToString(reader["name"])] = (Convert.ToString(reader["type"]) ?? string.Empty).ToUpperInvariant();
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Integer and boolean columns get numbers, date columns DateTime values, the rest text.
        /// </summary>
        private static object ToValue(string text, string columnType) {
            if (text == null) {
                return DBNull.Value;
            }

            if (columnType.Contains("INT") || columnType.Contains("BOOL")) {
                return long.Parse(text, CultureInfo.InvariantCulture);
            }

            if (columnType.Contains("DATE")) {
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            }

            return text;
        }
    }
}
