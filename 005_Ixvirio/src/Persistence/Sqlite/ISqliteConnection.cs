/*
 * Exposes the connection string, database path and authenticated user id for SQLite.
 */
namespace Ixvirio.Persistence.Sqlite {
    public interface ISqliteConnection {
        string ConnectionString { get; }

        string DbPath { get; }

        int IdAuthUser { get; }
    }
}
