/*
 * Builds a new SqlExecutor for the given transaction type on each CreateInstance call.
 */
using System;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    internal class ExecutorFactory
    {
        internal static IExecutor CreateInstance(Type transactionType)
        {
            return new SqlExecutor(transactionType);
        }
    }
}
