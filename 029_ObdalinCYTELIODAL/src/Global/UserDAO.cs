/*
 * Data access for global users. Lookups build criteria on fresh UserDAO instances, and
 * GetDefaultFilter adds a Deleted = false condition for ordinary sessions, so soft-deleted users
 * stay hidden from them. Delete and DeleteCommit only set the Deleted flag and save the user,
 * while Terminate removes the row inside a DALGlobalTransaction. GetObject maps every user column
 * of a result row onto a User.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class UserDAO : BaseGlobalDAO<User>
    {
        /// <summary>
        /// Load the user with Login and Email if exists
        /// </summary>
        public User LoadByLoginName(string loginName, string emailAddress)
        {
            // A null or empty login returns null without querying, whatever the email. For
            // example, ("", "x") gives null. Otherwise both the email and the login conditions
            // must match.
            if (string.IsNullOrEmpty(loginName)) return null;

            // The criteria are built on a new UserDAO, so conditions set on this instance are not
            // used.
            return new UserDAO().CreateCriteria().Add(Condition.Eq(User.Names.EmailAddress, emailAddress))
                .Add(Condition.Eq(User.Names.Login, loginName)).UniqueResult<User>();
        }

        /// <summary>
        /// Decides whether queries see soft-deleted users. The null returns add no condition, while
        /// the final list restricts results to Deleted = false.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            // With no current context, no global user, or the default session, null is returned,
            // so those callers also see deleted users.
            var session = DALEngine.CurrentContext;
            if (session == null 
                || session.GlobalUser == null 
                || session.IsDefaultSession)
                return null;

            var user = DALEngine.CurrentContext.GlobalUser;
            // A global admin gets null, and so does a support user whose session licence is
            // present and is a dealer licence. For example, IsSupport true with UserLicence null
            // falls through to the Deleted filter.
            if (user.IsGlobalAdmin ||
                (user.IsSupport && session.UserLicence != null && session.UserLicence.IsDealer))
            {
                //increase rights for Global Admins and Dealer Supports
                return null;
            }
            // Every other signed-in user only sees rows where Deleted is false.
            return new List<Condition> {Condition.Eq(User.Names.Deleted, false)};
        }

        /// <summary>
        /// Soft delete: sets the Deleted flag and saves through SaveOrUpdate. The row stays in the
        /// table and is hidden only by the default filter.
        /// </summary>
        public override void Delete(User deletedObject)
        {
            deletedObject.Deleted = true;
            SaveOrUpdate(deletedObject);
        }

        /// <summary>
        /// The same soft delete through SaveOrUpdateCommit, with success reported as a bool. Any
        /// exception is swallowed and becomes false.
        /// </summary>
        public override bool DeleteCommit(User deletedObject)
        {
            try
            {
                // The flag is set before saving, so after a false return the in-memory object
                // still has Deleted = true.
                deletedObject.Deleted = true;
                SaveOrUpdateCommit(deletedObject);


                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Delete the user from the database
        /// </summary>
        public bool Terminate(User deletedObject)
        {
            // Hard delete by Id inside a DALGlobalTransaction. Commit runs only after Delete()
            // returns, and any exception from the delete or the commit yields false.
            try
            {
                using (var tc = new DALGlobalTransaction())
                {
                    var userDao = new UserDAO();
                    // Criteria go on a fresh UserDAO, and its parameterless Delete() acts on them,
                    // matching the single Id of the given user.
                    userDao.CreateCriteria().Add(Condition.Eq(User.Names.Id, deletedObject.Id));
                    userDao.Delete();
                    tc.Commit();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region Object creation

        /// <summary>
        /// Maps the row to a User, reading every column named in User.Names between
        /// BeginBinding(state) and EndBinding().
        /// </summary>
        protected override User GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new User();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[User.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[User.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[User.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[User.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[User.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[User.Names.CreatedBy]);
            obj.Licence_Id = DbConverter.ToGuid(row[User.Names.Licence_Id]);
            obj.Folder_Id = DbConverter.ToGuid(row[User.Names.Folder_Id]);
            obj.Login = DbConverter.ToString(row[User.Names.Login]);
            obj.Password = DbConverter.ToString(row[User.Names.Password]);
            obj.FullName = DbConverter.ToString(row[User.Names.FullName]);
            obj.EmailAddress = DbConverter.ToString(row[User.Names.EmailAddress]);
            // AccountingLevel, and below it LogisticsLevel and StabilityLevel, are turned into
            // text with Convert.ToString and then parsed into their enums.
            obj.AccountingLevel = DbConverter.ToEnum<UserAccountingLevel>(Convert.ToString(row[User.Names.AccountingLevel]));
            obj.LastSessionReference = DbConverter.ToString(row[User.Names.LastSessionReference]);
            // Both culture columns go through DbConverter.ToCultureInfo rather than staying
            // strings.
            obj.CultureInfoUI = DbConverter.ToCultureInfo(row[User.Names.CultureInfoUI]);
            obj.CultureInfo = DbConverter.ToCultureInfo(row[User.Names.CultureInfo]);
            obj.DecimalSeparator = DbConverter.ToString(row[User.Names.DecimalSeparator]);
            obj.ThousandSeparator = DbConverter.ToString(row[User.Names.ThousandSeparator]);
            obj.DateSeparator = DbConverter.ToString(row[User.Names.DateSeparator]);
            obj.DateFormat = DbConverter.ToString(row[User.Names.DateFormat]);
            obj.LanguageReporting = DbConverter.ToString(row[User.Names.LanguageReporting]);
            obj.LanguageVat = DbConverter.ToString(row[User.Names.LanguageVat]);
            obj.LanguageThird = DbConverter.ToString(row[User.Names.LanguageThird]);
            obj.IsGlobalAdmin = DbConverter.ToBool(row[User.Names.IsGlobalAdmin]);
            obj.IsLicenceAdmin = DbConverter.ToBool(row[User.Names.IsLicenceAdmin]);
            obj.IsActivated = DbConverter.ToBool(row[User.Names.IsActivated]);
            obj.IsGlobalSupport = DbConverter.ToBool(row[User.Names.IsGlobalSupport]);
            obj.IsSupport = DbConverter.ToBool(row[User.Names.IsSupport]);
            obj.IsMonitoring = DbConverter.ToBool(row[User.Names.IsMonitoring]);
            obj.LogisticsLevel = DbConverter.ToEnum<UserLogisticsLevel>(Convert.ToString(row[User.Names.LogisticsLevel]));
            obj.StabilityLevel = DbConverter.ToEnum<UserStabilityLevel>(Convert.ToString(row[User.Names.StabilityLevel]));
            obj.PhoneNumber = DbConverter.ToString(row[User.Names.PhoneNumber]);
            obj.LastActivationRequest = DbConverter.ToDateTimeNullable(row[User.Names.LastActivationRequest]);
            obj.LastActivationResponse = DbConverter.ToDateTimeNullable(row[User.Names.LastActivationResponse]);
            // CountFor, and later AdminRights, are read as string arrays through ToArrayString.
            obj.CountFor = DbConverter.ToArrayString(row[User.Names.CountFor]);
            obj.Checksum = DbConverter.ToString(row[User.Names.Checksum]);
            obj.FirstName = DbConverter.ToString(row[User.Names.FirstName]);
            obj.LastName = DbConverter.ToString(row[User.Names.LastName]);
            obj.Prefix = DbConverter.ToString(row[User.Names.Prefix]);
            obj.AuthenticationMethod = DbConverter.ToInt32(row[User.Names.AuthenticationMethod]);
            obj.IsGlobalAdminReadOnly = DbConverter.ToBool(row[User.Names.IsGlobalAdminReadOnly]);
            obj.AdminRights = DbConverter.ToArrayString(row[User.Names.AdminRights]);
            obj.IsTranslator = DbConverter.ToBool(row[User.Names.IsTranslator]);
            // Deleted is the flag that Delete, DeleteCommit and GetDefaultFilter rely on.
            obj.Deleted = DbConverter.ToBool(row[User.Names.Deleted]);
            obj.LoginHashed = DbConverter.ToGuid(row[User.Names.LoginHashed]);
            obj.ValidFrom = DbConverter.ToDateTimeNullable(row[User.Names.ValidFrom]);
            obj.ValidTo = DbConverter.ToDateTimeNullable(row[User.Names.ValidTo]);
            obj.SessionTimeOut = DbConverter.ToInt32Nullable(row[User.Names.SessionTimeOut]);
            obj.MiddleName = DbConverter.ToString(row[User.Names.MiddleName]);
            obj.PasswordValidUntil = DbConverter.ToDateTimeNullable(row[User.Names.PasswordValidUntil]);            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
