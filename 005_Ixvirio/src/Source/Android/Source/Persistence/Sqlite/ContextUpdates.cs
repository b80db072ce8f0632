/*
 * Applies one-time SQL schema steps to an SQLite database and records each applied step's
 * identifier in a StructureUpdates table, so that step is not applied again. Steps are added
 * process-wide through the static Register method, into a dictionary shared by every instance.
 * Initialize must run first, because GetUpdateIdentifiers and RunUpdates read and write
 * StructureUpdates. RunUpdates then reads the recorded identifiers and runs, one statement at a
 * time, every registered step whose identifier is not among them. Each method opens its own
 * connection, built from the injected connection's string.
 */
using System;
using System.Linq;
using Ixvirio.Persistence.Sqlite;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using Ixvirio.Source.Android.Source.Persistence.StructureUpdates;

namespace Ixvirio.Source.Android.Source.Persistence.Sqlite
{
    public class ContextUpdates
    {
        private readonly ISqliteConnection _connection;

        /// <summary>
        /// Keyed by step identifier. Register uses Dictionary.Add, which throws ArgumentException
        /// on a duplicate identifier, so each step can be registered only once per process.
        /// </summary>
        private static readonly Dictionary<string, BaseUpdate> _updates = new Dictionary<string, BaseUpdate>();

        public bool UpdatesRan { get; set; }

        public ContextUpdates(ISqliteConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            _connection = connection;
        }

        /// <summary>
        /// IF NOT EXISTS makes this repeatable on a database that already has the table.
        /// </summary>
        public void Initialize()
        {
            const string sql = "CREATE TABLE IF NOT EXISTS StructureUpdates (Identifier varchar(255) NOT NULL)";

            using (var connection = new SqliteConnection(_connection.ConnectionString))
            {
                connection.Open();
                using (var cmd = new SqliteCommand(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public IEnumerable<string> GetUpdateIdentifiers()
        {
            var localUpdates = new List<string>();

            const string sql = "SELECT Identifier FROM StructureUpdates";
            using (var connection = new SqliteConnection(_connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            localUpdates.Add(reader.GetString(0));
                        }
                    }
                }
            }

            return localUpdates;
        }

        /// <summary>
        /// The statements run without a transaction. If one fails, the earlier statements of that
        /// step stay applied while the step stays unrecorded, and the exception escapes before
        /// UpdatesRan is set.
        /// </summary>
        public void RunUpdates()
        {
            var applied = new List<string>();

            var localUpdates = GetUpdateIdentifiers();

            using (var connection = new SqliteConnection(_connection.ConnectionString))
            {
                connection.Open();
                try
                {
                    foreach (var update in _updates)
                    {
                        // The match is ordinal and case-sensitive: a recorded "Sync" does not
                        // cover a registered "sync".
                        if (!localUpdates.Any(x => x == update.Key))
                        {
                            foreach (var u in update.Value.Updates)
                            {
                                using (var cmd = new SqliteCommand(u, connection))
                                {
                                    cmd.ExecuteNonQuery();
                                }
                            }

                            applied.Add(update.Key);
                        }
                    }
                }
                finally
                {
                    // The steps that ran whole are recorded even when a later step fails, so the next
                    // run does not apply them again.
                    foreach (string r in applied)
                    {
                        using (var cmd = new SqliteCommand("INSERT INTO StructureUpdates (Identifier) VALUES (@Identifier)", connection))
                        {
                            cmd.Parameters.AddWithValue("@Identifier", r);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }

            UpdatesRan = true;
        }

        public static void Register(BaseUpdate update)
        {
            _updates.Add(update.Identifier, update);
        }
    }
}
