/*
 * Reads and saves GLAccount entities on top of BaseGLAccountDAO. Before a save, a newly inserted
 * account is recorded in DALEngine.CurrentContext.GLAccountsAdded, and its default central account
 * type is kept consistent with its list of types. At commit, the save and ProcessAddedGLAccounts
 * on that shared context run inside one DALTransaction. A delete can be made conditional on the
 * account having no GLAccount_BookYear rows. Row mapping reuses GetBaseGLAccount, and GetInstance
 * and GetGLAccount both route to GetObject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using System.Transactions;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class GLAccountDAO : BaseGLAccountDAO<GLAccount>
	{
        /// <summary>
        /// Adding to the list and fixing the default type both happen before the base hook runs, so
        /// the base logic sees the adjusted account.
        /// </summary>
        protected override bool OnBeforeSaveOrUpdate(GLAccount savedObject)
        {
            ProcessAddGLAccounts(savedObject);
            return base.OnBeforeSaveOrUpdate(savedObject);
        }

        /// <summary>
        /// The base save and the processing of queued accounts share one transaction. If either
        /// throws, Commit is never reached and the DALTransaction is disposed without committing.
        /// This override does not call base.OnBeforeSaveOrUpdateCommit.
        /// </summary>
        protected override bool OnBeforeSaveOrUpdateCommit(GLAccount savedObject)
        {
            using (DALTransaction trans = new DALTransaction())
            {
                base.SaveOrUpdate(savedObject);
                DALEngine.CurrentContext.ProcessAddedGLAccounts();
                trans.Commit();
            }
            return true;
        }

        /// <summary>
        /// Unless the queue has DismissFilters set, its Conditions are replaced by a single
        /// condition: the count of GLAccount_BookYear rows that point to this account must equal 0.
        /// An account that is still linked to a book year therefore fails that condition.
        /// </summary>
        protected override bool OnAfterDelete(GLAccount deletedObject, ActionQueue actionQueue)
        {
            if (!actionQueue.DismissFilters)
            {
                ICriteria glAccountBY = DetachedCriteria.For<GLAccount_BookYear>()
                                               .Add(Condition.Eq(GLAccount_BookYear.Names.GLAccount_Id, deletedObject.Id))
                                               .SetProjection(Projections.RowCount());
                actionQueue.Conditions = new List<Condition>{Condition.Eq(Projections.SubQuery(glAccountBY), 0)};
            }
            return base.OnAfterDelete(deletedObject, actionQueue);
        }
		
        /// <summary>
        /// Only accounts in insert state are recorded. The list is created on first use, and
        /// Contains keeps an account from being added twice when it is saved more than once in the
        /// same context. SetDefaultCentralAccount runs only for inserts.
        /// </summary>
        private void ProcessAddGLAccounts(GLAccount glAccount)
		{
			if(glAccount == null)
				return;
			if(!glAccount.IsInsertState())
				return;
			if(DALEngine.CurrentContext.GLAccountsAdded == null)
				DALEngine.CurrentContext.GLAccountsAdded = new List<GLAccount>();
			if(!DALEngine.CurrentContext.GLAccountsAdded.Contains(glAccount))
				DALEngine.CurrentContext.GLAccountsAdded.Add(glAccount);
            SetDefaultCentralAccount(glAccount);
		}
        
        /// <summary>
        /// The default is matched by Code, not by reference. Example: default null with types [A,
        /// B] gives A. Default X with types [A, B], where none has code X, gives A. Any default
        /// with an empty or null list gives null.
        /// </summary>
        private void SetDefaultCentralAccount(GLAccount glAccount)
        {
            if (glAccount == null)
                return;
            if (glAccount.DefaultCentralAccountType == null)
            {
                if (!glAccount.CentralAccountTypes.IsNullOrEmpty())
                    glAccount.DefaultCentralAccountType = glAccount.CentralAccountTypes[0];
            }
            else
            {
                if (glAccount.CentralAccountTypes.IsNullOrEmpty())
                    glAccount.DefaultCentralAccountType = null;
                else if (!glAccount.CentralAccountTypes.Where(r => r.Code == glAccount.DefaultCentralAccountType.Code).Any())
                    glAccount.DefaultCentralAccountType = glAccount.CentralAccountTypes[0];
            }
        }

        public override void Delete(GLAccount deletedObject)
        {
            base.Delete(deletedObject);
        }
        
        /// <summary>
        /// Terminate deletes through CreateCriteriaExecute(false).Delete(deletedObject, true),
        /// wrapped by InvokeDelete. It does not go through this class's Delete override.
        /// </summary>
        public void Terminate(GLAccount deletedObject)
        {
            InvokeDelete(deletedObject, delegate() { return CreateCriteriaExecute(false).Delete(deletedObject, true); });
        }

        internal override GLAccount GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        /// <summary>
        /// GetBaseGLAccount fills all the fields between BeginBinding and EndBinding. A null row is
        /// handed back to the base implementation.
        /// </summary>
        protected override GLAccount GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);
            GLAccount obj = new GLAccount();
            obj.BeginBinding(state);
            GetBaseGLAccount(row, obj);
            obj.EndBinding();
            return obj;
        }

        internal GLAccount GetGLAccount(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
        
        #region FillListMethods
        
        #endregion
    }
}
