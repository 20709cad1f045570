/*
 * Exposes an executor, built for type T on T's connection, as an IDbTransaction. Commit returns
 * silently when validation fails; otherwise it opens the connection, runs the before-commit hooks,
 * executes, commits, closes and runs the after-commit hooks. Any exception along that path rolls
 * back and is rethrown. Rollback and Dispose clear the DAL cache, passing whether T is a global
 * transaction.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// Base Class from which all the dal transaction classes will inherit.
	/// </summary>
	public abstract class BaseDALTransaction<T> : MarshalByRefObject, IDbTransaction
	{
		#region Protected Fields
		protected IExecutor _executor;
		#endregion

		#region Constructors
		public BaseDALTransaction()
		{
			_executor = ExecutorFactory.CreateInstance(typeof(T));
			_executor.Driver.CreateConnection(DALEngine.GetConnection<T>());
		}
		#endregion

		#region Public Methods
		public void Commit()
		{
			try
			{
				if (!_executor.ValidateBeforeCommit())
					return;

				_executor.Driver.OpenConnection();
				_executor.InvokeBeforeCommitOrRollback(false);
				_executor.Execute();
				_executor.Driver.Commit();
				_executor.Driver.CloseConnection();
				_executor.InvokeAfterCommit();
			}
			catch
			{
				Rollback();
				throw;
			}
		}

		public IDbConnection Connection
		{
			get { return _executor.Driver.Connection; }
		}

		public IsolationLevel IsolationLevel
		{
			get { return _executor.Driver.IsolationLevel; }
		}

		public void Rollback()
		{
			if (_executor.Driver.Transaction != null)
			{
				_executor.Driver.Rollback();
				DALEngine.CleanCached(CriteriaUtility.IsGlobalTransaction(typeof(T)));
			}
		}

		public void Dispose()
		{
			// The cache is cleared here only when the driver has no open transaction, and the
			// driver is disposed in either case.
			if(_executor.Driver.Transaction == null)
				DALEngine.CleanCached(CriteriaUtility.IsGlobalTransaction(typeof(T)));

			_executor.Driver.Dispose();
		}
		#endregion
	}
}
