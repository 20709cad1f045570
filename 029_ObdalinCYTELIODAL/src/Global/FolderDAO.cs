/*
 * Reads and creates folder records in the global store. Reads use a per-user filter that hides
 * deleted folders from ordinary users, and lookups by code are narrowed to the current licence.
 * Creating a folder writes the folder and its user link in a global DAL transaction, then has the
 * folder-level DAO create the folder's own data. Both steps run inside one TransactionScope that
 * is completed only after both succeed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;
using System.Transactions;

namespace Obdalin.CYTELIO.DAL.Global
{
    using Folder = Obdalin.CYTELIO.OM.Global.Folder;
    public class FolderDAO : BaseGlobalDAO<Folder>
    {
        /// <summary>
        /// Filters out deleted folders unless the current user is allowed to see them.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            // With no session, no global user, or the default session, null is returned, so no
            // Deleted condition is applied.
            TSession session = DALEngine.CurrentContext;
            if (session == null || session.GlobalUser == null || session.IsDefaultSession)
                return null;

            User user = session.GlobalUser;
            // Global admins, and support users working under a dealer licence, also get no filter.
            // Every other user gets only the Deleted = false condition.
            if (user.IsGlobalAdmin || (user.IsSupport && session.UserLicence != null && session.UserLicence.IsDealer))
                return null;
            else
                return new List<Condition>()
                {
                    Condition.Eq(Folder.Names.Deleted, false)
                };
        }

        public void SaveNewFolder(Folder folder, User user, bool isNpo, bool isRestored, bool isFree = false)
        {
            try
            {
                SystemUtility.StartMSDTCService();
                // Mono has no MSDTC to promote to, and its System.Transactions cannot complete a transaction delegated
                // to SqlClient: there the global rows and the folder database each commit in their own DAL transaction.
                using (TransactionScope scope = Type.GetType("Mono.Runtime") == null ? new TransactionScope() : new TransactionScope(TransactionScopeOption.Suppress))
                {
                    using (DALGlobalTransaction transaction = new DALGlobalTransaction())
                    {
                        BaseGlobalDAO<Folder> folderDao = new BaseGlobalDAO<Folder>();
                        // The folder row is saved first, and its Id is then used for the
                        // User_Folder row that links it to the given user. Both are committed by
                        // the DAL transaction before the folder-level save runs.
                        folderDao.SaveOrUpdate(folder);

                        User_Folder user_folder = new User_Folder();
                        user_folder.Folder_Id = folder.Id;
                        user_folder.User_Id = user.Id;
                        BaseGlobalDAO<User_Folder> usfdao = new BaseGlobalDAO<User_Folder>();
                        usfdao.SaveOrUpdate(user_folder);

                        transaction.Commit();
                    }

                    Obdalin.CYTELIO.DAL.FolderDAO folderCodeDao = new Obdalin.CYTELIO.DAL.FolderDAO();
                    // This creates the folder's own data through the folder-level FolderDAO,
                    // passing on the isNpo, isRestored and isFree flags unchanged.
                    folderCodeDao.SaveNewFolder(folder, isNpo, isRestored, isFree);

                    // Complete is reached only if every step above succeeded. If any step throws,
                    // the scope is disposed uncompleted and the ambient transaction is rolled
                    // back; under Mono the scope is suppressed, so the global rows already
                    // committed remain.
                    scope.Complete();
                }
            }
            catch
            {
                // On any failure, UseDefaultSession is switched off before the exception is
                // rethrown unchanged.
                DALEngine.UseDefaultSession = false;
                throw;
            }
        }

        public override Folder LoadByCode(string code)
        {
            ICriteria criteria =  this.CreateCriteriaExecute(false).Add(Condition.Eq(Folder.Names.Code, code));

            // The licence condition is added only when the current context carries a licence id,
            // so the code is matched within that licence. Otherwise a folder with this code under
            // any licence can match.
            if (DALEngine.CurrentContext.LicenceId != Guid.Empty)
                criteria.Add(Condition.Eq(Folder.Names.Licence_Id, DALEngine.CurrentContext.LicenceId));

            return criteria.UniqueResult<Folder>();
        }

        /// <summary>
        /// A null row goes to the base class. Otherwise each column is copied into a new Folder
        /// between BeginBinding and EndBinding, so any new column needs its own line here. Type and
        /// MemoType are read as strings and then converted to their enums.
        /// </summary>
        protected override Folder GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            Folder res = new Folder();

            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[Folder.Names.Id]);
            res.Version = DbConverter.ToInt32(row[Folder.Names.Version]);
            res.Modified = DbConverter.ToDateTimeNullable(row[Folder.Names.Modified]);
            res.ModifiedBy = DbConverter.ToGuid(row[Folder.Names.ModifiedBy]);
            res.Created = DbConverter.ToDateTimeNullable(row[Folder.Names.Created]);
            res.CreatedBy = DbConverter.ToGuid(row[Folder.Names.CreatedBy]);
            res.Deleted = DbConverter.ToBool(row[Folder.Names.Deleted]);
            res.Root_Id = DbConverter.ToGuid(row[Folder.Names.Root_Id]);
            res.Licence_Id = DbConverter.ToGuid(row[Folder.Names.Licence_Id]);
            res.Currency_Id = DbConverter.ToGuid(row[Folder.Names.Currency_Id]);
            res.Currency2_Id = DbConverter.ToGuid(row[Folder.Names.Currency2_Id]);
            res.Country_Id = DbConverter.ToGuid(row[Folder.Names.Country_Id]);
            res.Language_Id = DbConverter.ToGuid(row[Folder.Names.Language_Id]);
            res.Code = DbConverter.ToString(row[Folder.Names.Code]);
            res.Name = DbConverter.ToString(row[Folder.Names.Name]);
            res.Password = DbConverter.ToString(row[Folder.Names.Password]);
            res.LastVersionNumber = DbConverter.ToString(row[Folder.Names.LastVersionNumber]);
            res.PreviousVersionNumber = DbConverter.ToString(row[Folder.Names.PreviousVersionNumber]);
            res.IsSupportAllowed = DbConverter.ToBool(row[Folder.Names.IsSupportAllowed]);
            res.IsHidden = DbConverter.ToBool(row[Folder.Names.IsHidden]);
            res.IsInvoicing = DbConverter.ToBool(row[Folder.Names.IsInvoicing]);
            res.MigrationStatus = DbConverter.ToInt32(row[Folder.Names.MigrationStatus]);
            res.Type = DbConverter.ToEnum<FolderType>(Convert.ToString(row[Folder.Names.Type]));
            res.Signature = DbConverter.ToGuid(row[Folder.Names.Signature]);
            res.SignatureOriginal = DbConverter.ToGuid(row[Folder.Names.SignatureOriginal]);
            res.VatNumber = DbConverter.ToString(row[Folder.Names.VatNumber]);
            res.LastModified = DbConverter.ToDateTimeNullable(row[Folder.Names.LastModified]);            
            res.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Folder.Names.MemoType]));
            res.Memo = DbConverter.ToString(row[Folder.Names.Memo]);
            res.ValidFrom = DbConverter.ToDateTimeNullable(row[Folder.Names.ValidFrom]);
            res.ValidTo = DbConverter.ToDateTimeNullable(row[Folder.Names.ValidTo]);

            res.IsOrderManagement = DbConverter.ToBool(row[Folder.Names.IsOrderManagement]);
            res.IsStock = DbConverter.ToBool(row[Folder.Names.IsStock]);
            res.IsSubscription = DbConverter.ToBool(row[Folder.Names.IsSubscription]);
            res.IsBatchSerial = DbConverter.ToBool(row[Folder.Names.IsBatchSerial]);
            res.IsCompoundItem = DbConverter.ToBool(row[Folder.Names.IsCompoundItem]);
            res.EndBinding();
            return res;
        }
    }
}
