/*
 * Runs the current session's queued actions against SQL Server inside a transaction opened on the
 * driver. The order is ValidateBeforeCommit, which also picks up the session, then Execute, then
 * InvokeAfterCommit. Nothing here commits or rolls back the transaction. The isGlobal flag, set
 * once from the transaction type, selects which of the session's action queues is read every time.
 */
using Ionic.Zip;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
namespace Obdalin.CYTELIO.DAL
{
    internal class SqlExecutor : IExecutor
    {
        private TSession _session;
        private CriteriaParams _criteriaParams;
        private bool isGlobal;

        private SqlDriver _driver;
        private Type _transactionType;

        public IDriver Driver
        {
            get { return _driver; }
        }

        public Type TransactionType
        {
            get { return _transactionType; }
        }

        internal SqlExecutor(Type transactionType)
        {
            _transactionType = transactionType;
            _driver = new SqlDriver();
            isGlobal = CriteriaUtility.IsGlobalTransaction(_transactionType);
        }

        /// <summary>
        /// Throws if no connection exists. Returns false when the queue is empty, so the caller can
        /// skip execution; only when there is work does a missing transaction type throw. It also
        /// assigns _session, which Execute and InvokeBeforeCommitOrRollback rely on.
        /// </summary>
        public bool ValidateBeforeCommit()
        {
            if (_driver.Connection == null)
                throw new Exception("Connection is null. Should create connection before commit");
            _session = DALEngine.IsValidContext();
            var lstActionQueue = _session.GetActionQueues(isGlobal);
            if (lstActionQueue.IsNULLOrEmpty()) return false;
            if (_transactionType == null)
                throw new Exception("Please specify transaction type before commit");
            return true;
        }

        public void InvokeBeforeCommitOrRollback(bool isRollback)
        {
            if (_session != null)
                _session.InvokeBeforeCommitOrRollback(isRollback);
        }

        public void Execute()
        {
            ExecuteMultipleBatch();
        }

        private void ExecuteMultipleBatch()
        {
            var lstActionQueue = _session.GetActionQueues(isGlobal);
            if (lstActionQueue.IsNULLOrEmpty()) return;
            SqlCommandGenerator sqlGenerator = new SqlCommandGenerator();
            // The generator turns the queue into batch commands and fills _criteriaParams by
            // reference; InvokeAfterCommit later reads its ExecutionEntities.
            var lstCmds = sqlGenerator.GetBatchCommands(lstActionQueue, ref _criteriaParams);
            if (lstCmds.IsNULLOrEmpty()) return;
            // The transaction is opened only when there is at least one command. Each command is
            // bound to the driver's connection and transaction and disposed right after it runs.
            // An exception from one command leaves the later ones unrun.
            _driver.CreateTransaction();
            foreach (IDbBatchCommand cmd in lstCmds)
            {
                using (cmd)
                {
                    cmd.Connection = _driver.Connection;
                    cmd.Transaction = _driver.Transaction;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        private void ExecuteSingleBatch()
        {
            var lstActionQueue = _session.GetActionQueues(isGlobal);
            if (lstActionQueue.IsNULLOrEmpty()) return;
            SqlCommandGenerator sqlGenerator = new SqlCommandGenerator();
            var lstCmds = sqlGenerator.GetCommands(lstActionQueue, ref _criteriaParams);
            if (lstCmds.IsNULLOrEmpty()) return;

            string strCmdsText = string.Empty;
            string strFunctionCommand = string.Empty;
            _driver.CreateTransaction();
            try
            {

                for (int i = 0; i < lstCmds.Count; i++)
                {
                    using (IDbCommand command = lstCmds[i])
                    {
                        command.Connection = _driver.Connection;
                        command.Transaction = _driver.Transaction;
                        // Builds a text copy of each command with parameter names replaced by
                        // quoted values. Example: "VALUES (@a, @b)" with @a=1 and @b=2 first
                        // matches "@a," and gives "('1', @b)", then ", @b" gives "('1', '2')". The
                        // command itself still runs with its parameters.
                        strFunctionCommand += command.CommandText;
                        foreach (SqlParameter para in command.Parameters)
                        {
                            var strBefore = ", " + para.ParameterName;
                            var strAfter = para.ParameterName + ",";
                            if (strFunctionCommand.Contains(strAfter))
                                strFunctionCommand = strFunctionCommand.Replace(strAfter, "'" + para.SqlValue + "',");
                            else if (strFunctionCommand.Contains(strBefore))
                                strFunctionCommand = strFunctionCommand.Replace(strBefore, ", '" + para.SqlValue + "'");
                            else
                                strFunctionCommand = strFunctionCommand.Replace(para.ParameterName, "'" + para.SqlValue + "'");
                        }
                        strCmdsText += strFunctionCommand;
                        strCmdsText += Environment.NewLine;
                        strFunctionCommand = string.Empty;
                        command.ExecuteNonQuery();

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void InvokeAfterCommit()
        {
            // Each executed entity has its status refreshed, then the current context's callbacks
            // run, then DALEngine.CleanCached is called with the same isGlobal flag.
            if (_criteriaParams != null && _criteriaParams.ExecutionEntities != null && _criteriaParams.ExecutionEntities.Count > 0)
            {
                foreach (var entity in _criteriaParams.ExecutionEntities)
                {
                    CriteriaUtility.RefreshEntityStatus(entity);
                }
            }
            if (DALEngine.CurrentContext != null)
                DALEngine.CurrentContext.InvokeCallbacks();
            DALEngine.CleanCached(isGlobal);
        }
    }
}
