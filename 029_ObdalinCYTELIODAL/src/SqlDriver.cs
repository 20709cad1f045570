/*
 * Implements IDriver over the SQL Server ADO.NET client, holding one connection and at most one
 * transaction per instance. Callers call CreateConnection, then OpenConnection, then
 * CreateTransaction. The transaction is begun only once, so repeated calls return the same object.
 * Commit, Rollback and CloseConnection do nothing when their target is absent, and Dispose
 * releases the transaction before the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    public class SqlDriver : IDriver
    {
        private SqlTransaction _sqlTransaction;
        private SqlConnection _sqlConnection;

        public IDbConnection Connection
        {
            get { return _sqlConnection; }
        }

        public IDbTransaction Transaction
        {
            get { return _sqlTransaction; }
        }

        public IsolationLevel IsolationLevel
        {
            get
            {
                // With no begun transaction, the level is reported as Unspecified instead of being
                // read from the connection.
                if (_sqlTransaction != null)
                    return _sqlTransaction.IsolationLevel;
                return IsolationLevel.Unspecified;
            }
        }

        public IDbConnection CreateConnection(string connectionString)
        {
            _sqlConnection = new SqlConnection(connectionString);
            return _sqlConnection;
        }

        public void OpenConnection()
        {
            if (_sqlConnection == null)
            {
                throw new Exception("Connection is null. Should create connection before opening");
            }
            _sqlConnection.Open();
        }

        public IDbTransaction CreateTransaction()
        {
            // Returns null instead of throwing when no connection has been created.
            // BeginTransaction also needs the connection to be open first.
            if (_sqlTransaction == null && _sqlConnection != null)
                _sqlTransaction = _sqlConnection.BeginTransaction();
            return _sqlTransaction;
        }

        public void Commit()
        {
            if (_sqlTransaction != null)
                _sqlTransaction.Commit();
        }

        public void CloseConnection()
        {
            if (_sqlConnection != null && _sqlConnection.State != ConnectionState.Closed)
                _sqlConnection.Close();
        }

        public void Rollback()
        {
            if (_sqlTransaction != null)
                _sqlTransaction.Rollback();
        }

        public void Dispose()
        {
            if (_sqlTransaction != null)
                _sqlTransaction.Dispose();
            if (_sqlConnection != null)
                _sqlConnection.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
