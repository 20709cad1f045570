/*
 * Runs work for a transaction type through a driver, with hooks that run around commit and
 * rollback.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    public interface IExecutor
    {
        Type TransactionType { get; }
        IDriver Driver { get; }

        bool ValidateBeforeCommit();
        void InvokeBeforeCommitOrRollback(bool isRollback);
        void InvokeAfterCommit();
        void Execute();
    }
}
