/*
 * Maps database rows onto GL account objects for the DAOs derived from BaseGLAccountDAO.
 * GetBaseGLAccount copies each column of the shared account layout into an existing object,
 * reading the column by its constant in BaseGLAccount.Names and converting it through DbConverter.
 * Derived DAOs such as GLAccountBalDAO create and bind the object, call this method, and then add
 * their own fields. GetInstance and GetObject are fallbacks that a derived DAO overrides with real
 * row mapping.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Data;
using Obdalin.CYTELIO.DAL;

namespace Obdalin.CYTELIO.DAL.Accounting
{   /// <summary>
    /// Base DAO for GL account object classes.
    /// </summary>
    /// <typeparam name="T">Instance of a GL account object class.</typeparam>
    public class BaseGLAccountDAO<T> : BaseDAO<T>
    {
            /// <summary>
            /// Fills the caller's object in place rather than creating one, so the caller controls
            /// construction and the BeginBinding/EndBinding pair around it. Every column named here
            /// must exist in the row, because the DataRow indexer is used without a presence check
            /// and throws on an unknown column name.
            /// </summary>
            internal void GetBaseGLAccount<T>(DataRow row, T baseGLAccount) where T : OM.Accounting.BaseGLAccount
        {
         // A null row leaves the object untouched and the method returns without error.
         if (row == null) return;

        baseGLAccount.Id = DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.Id]);
         baseGLAccount.Version =  DbConverter.ToInt32(row[OM.Accounting.BaseGLAccount.Names.Version]);
         baseGLAccount.Modified =  DbConverter.ToDateTimeNullable(row[OM.Accounting.BaseGLAccount.Names.Modified]);
         baseGLAccount.ModifiedBy =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.ModifiedBy]);
         baseGLAccount.Created =  DbConverter.ToDateTimeNullable(row[OM.Accounting.BaseGLAccount.Names.Created]);
         baseGLAccount.CreatedBy =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.CreatedBy]);
         baseGLAccount.Folder_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.Folder_Id]);
         baseGLAccount.Title_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.Title_Id]);
         baseGLAccount.GLCategory_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.GLCategory_Id]);
         baseGLAccount.Vat_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.Vat_Id]);
         baseGLAccount.CentralAccountType_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.CentralAccountType_Id]);
         baseGLAccount.Currency_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.Currency_Id]);
         baseGLAccount.GLAccount_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.GLAccount_Id]);
         baseGLAccount.GLAccount2_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.GLAccount2_Id]);
         baseGLAccount.GLAccount3_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.GLAccount3_Id]);
         baseGLAccount.GLAccount4_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.GLAccount4_Id]);
         baseGLAccount.Name =  DbConverter.ToString(row[OM.Accounting.BaseGLAccount.Names.Name]);
         baseGLAccount.Code =  DbConverter.ToString(row[OM.Accounting.BaseGLAccount.Names.Code]);
         // Enum columns are first turned into text with Convert.ToString and then parsed by
         // DbConverter.ToEnum. Side and MemoType below are read the same way.
         baseGLAccount.Type =  DbConverter.ToEnum<OM.GLAccountType>(Convert.ToString(row[OM.Accounting.BaseGLAccount.Names.Type]));
         baseGLAccount.Side =  DbConverter.ToEnum<OM.GLAccountSide>(Convert.ToString(row[OM.Accounting.BaseGLAccount.Names.Side]));
         baseGLAccount.IsToMatch =  DbConverter.ToBool(row[OM.Accounting.BaseGLAccount.Names.IsToMatch]);
         baseGLAccount.IsLocked =  DbConverter.ToBool(row[OM.Accounting.BaseGLAccount.Names.IsLocked]);
         baseGLAccount.IsPrintSum =  DbConverter.ToBool(row[OM.Accounting.BaseGLAccount.Names.IsPrintSum]);
         baseGLAccount.IsTitle =  DbConverter.ToBool(row[OM.Accounting.BaseGLAccount.Names.IsTitle]);
         baseGLAccount.IsResultAccount =  DbConverter.ToBool(row[OM.Accounting.BaseGLAccount.Names.IsResultAccount]);
         baseGLAccount.IsDisallowedExpense =  DbConverter.ToBool(row[OM.Accounting.BaseGLAccount.Names.IsDisallowedExpense]);
         baseGLAccount.IsHidden =  DbConverter.ToBool(row[OM.Accounting.BaseGLAccount.Names.IsHidden]);
         baseGLAccount.MemoType =  DbConverter.ToEnum<OM.MemoType>(Convert.ToString(row[OM.Accounting.BaseGLAccount.Names.MemoType]));
         baseGLAccount.Memo =  DbConverter.ToString(row[OM.Accounting.BaseGLAccount.Names.Memo]);
         baseGLAccount.DeductibilityRate_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccount.Names.DeductibilityRate_Id]);
        }

        /// <summary>
        /// Fallback that yields the default of T, which is null for a class. Derived DAOs override
        /// it to build real instances from the row.
        /// </summary>
        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            return default(T);
        }
        /// <summary>
        /// Ignores the row and defers to the base with a null row, so only a derived override
        /// produces a populated object.
        /// </summary>
        protected override T GetObject(DataRow row, ResultState state)
        {
            return base.GetObject(null, state);
        }
    }
}
