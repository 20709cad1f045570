/*
 * Collects commands and runs them one after another on a connection and transaction that the
 * caller supplies. ExecuteNonQuery puts Connection and Transaction onto each command only when it
 * runs, so both must be set before that call. Dispose releases every appended command and empties
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// A batch of SqlCommands run on one connection and transaction. The commands run in the
    /// order they were appended; ExecuteNonQuery returns the sum of their affected rows.
    /// </summary>
    internal class SqlClientSqlCommandSet : IDbBatchCommand
    {
        private readonly List<IDbCommand> _commands = new List<IDbCommand>();
        private IDbTransaction _transaction;

        public IDbConnection Connection { get; set; }

        public IDbTransaction Transaction
        {
            // Write-only. The value is read only inside ExecuteNonQuery, and a null value leaves
            // each command with no transaction.
            set { _transaction = value; }
        }

        public int CountOfCommands
        {
            get { return _commands.Count; }
        }

        public void Append(IDbCommand command)
        {
            _commands.Add(command);
        }

        public int ExecuteNonQuery()
        {
            if (Connection == null)
            {
                throw new InvalidOperationException("Connection was not set on the command set.");
            }
            int rows = 0;
            foreach (IDbCommand command in _commands)
            {
                command.Connection = Connection;
                command.Transaction = _transaction;
                // If a command throws, the commands before it have already run, and nothing in
                // this method undoes them.
                int affected = command.ExecuteNonQuery();
                // Negative counts are skipped, so results 3, -1 and 2 add up to 5.
                if (affected > 0)
                {
                    rows += affected;
                }
            }
            return rows;
        }

        public void Dispose()
        {
            foreach (IDbCommand command in _commands)
            {
                command.Dispose();
            }
            _commands.Clear();
        }
    }
}
