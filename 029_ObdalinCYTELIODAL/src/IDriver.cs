/*
 * Owns a connection and its transaction at an isolation level: it creates and opens the
 * connection, creates a transaction, commits or rolls back, and closes the connection.
 */
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    public interface IDriver
    {
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; }
        IsolationLevel IsolationLevel { get; }

        IDbConnection CreateConnection(string connectionString);
        IDbTransaction CreateTransaction();
        void OpenConnection();
        void Commit();
        void CloseConnection();
        void Rollback();
        void Dispose();
    }
}
