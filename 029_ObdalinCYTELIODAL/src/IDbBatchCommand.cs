/*
 * Collects IDbCommand objects that run together on one connection and transaction; CountOfCommands
 * gives how many were appended.
 */
using System;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    public interface IDbBatchCommand : IDisposable
    {
        IDbConnection Connection { get; set; }
        IDbTransaction Transaction { set; }
        int CountOfCommands { get; }

        int ExecuteNonQuery();
        void Append(IDbCommand command);
        void Dispose();
    }
}
