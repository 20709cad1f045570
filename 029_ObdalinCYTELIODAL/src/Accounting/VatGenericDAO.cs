/*
 * Supplies the column-to-property mapping for Vat and its subtypes. GetVat copies one DataRow,
 * read by the names in Vat.Names, onto an instance the caller created; VatAccountDAO then closes
 * that instance with EndBinding. A null row leaves the instance unchanged. References such as the
 * parent, the linked Vat and four central account types are read as Guids, rates as nullable
 * decimals, and several coded columns as enums.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class VatGenericDAO<T> : BaseDAO<T>
    {
        /// <summary>
        /// Fills the instance in place and returns nothing. Every named column must exist in the
        /// row's table or the DataRow indexer throws ArgumentException. The W constraint lets
        /// subtypes such as VatAccount share this mapping.
        /// </summary>
        internal void GetVat<W>(DataRow row, W vat) where W : CYTELIO.OM.Accounting.Vat
        {
            if (row == null)
                return;
            vat.Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.Id]);
            vat.Version = DbConverter.ToInt32(row[CYTELIO.OM.Accounting.Vat.Names.Version]);
            vat.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Accounting.Vat.Names.Modified]);
            vat.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.ModifiedBy]);
            vat.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Accounting.Vat.Names.Created]);
            vat.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.CreatedBy]);
            vat.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.Folder_Id]);
            // Parent_Id, ParentIndex, TreeLevel and TreeLibDesc are copied as stored; no tree
            // structure is built or checked here.
            vat.Parent_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.Parent_Id]);
            vat.Vat_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.Vat_Id]);
            vat.CentralAccountType_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.CentralAccountType_Id]);
            vat.CentralAccountType2_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.CentralAccountType2_Id]);
            vat.CentralAccountType3_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.CentralAccountType3_Id]);
            vat.CentralAccountType4_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.Vat.Names.CentralAccountType4_Id]);
            vat.IType = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.IType]);
            vat.ParentIndex = DbConverter.ToInt32Nullable(row[CYTELIO.OM.Accounting.Vat.Names.ParentIndex]);
            vat.Code = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.Code]);
            // Rate and DeductibilityRate can be null because they use the nullable decimal
            // converter, and nothing here checks their range.
            vat.Rate = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.Vat.Names.Rate]);
            vat.DeductibilityRate = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.Vat.Names.DeductibilityRate]);
            vat.TreeLevel = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.TreeLevel]);
            // ValidFrom and ValidTo use the non-nullable date converter, and their order is not
            // compared here.
            vat.ValidFrom = DbConverter.ToDateTime(row[CYTELIO.OM.Accounting.Vat.Names.ValidFrom]);
            vat.ValidTo = DbConverter.ToDateTime(row[CYTELIO.OM.Accounting.Vat.Names.ValidTo]);
            // TaxType and IntracomStatus are nullable shorts, while Community below uses the
            // non-nullable Int16 converter.
            vat.TaxType = DbConverter.ToInt16Nullable(row[CYTELIO.OM.Accounting.Vat.Names.TaxType]);
            // This enum column, like BaseCompute, TaxCompute and InputType, goes through
            // Convert.ToString first, so ToEnum receives text rather than the raw column object.
            vat.DeductionType = DbConverter.ToEnum<DeductionType>(Convert.ToString(row[CYTELIO.OM.Accounting.Vat.Names.DeductionType]));
            vat.IsInTurnOver = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsInTurnOver]);
            vat.IntracomStatus = DbConverter.ToInt16Nullable(row[CYTELIO.OM.Accounting.Vat.Names.IntracomStatus]);
            vat.IsIntrastat = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsIntrastat]);
            // The four invoice and credit note field columns are plain strings copied without any
            // check.
            vat.BaseInvoiceField = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.BaseInvoiceField]);
            vat.TaxInvoiceField = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.TaxInvoiceField]);
            vat.BaseCreditNoteField = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.BaseCreditNoteField]);
            vat.TaxCreditNoteField = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.TaxCreditNoteField]);
            vat.GLAccountValidPrefix = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.GLAccountValidPrefix]);
            vat.Description = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.Description]);
            vat.TreeLibDesc = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.TreeLibDesc]);
            vat.BaseCompute = DbConverter.ToEnum<BaseComputation>(Convert.ToString(row[CYTELIO.OM.Accounting.Vat.Names.BaseCompute]));
            vat.TaxCompute = DbConverter.ToEnum<TaxComputation>(Convert.ToString(row[CYTELIO.OM.Accounting.Vat.Names.TaxCompute]));
            vat.InputType = DbConverter.ToEnum<InputOperationType>(Convert.ToString(row[CYTELIO.OM.Accounting.Vat.Names.InputType]));
            vat.Community = DbConverter.ToInt16(row[CYTELIO.OM.Accounting.Vat.Names.Community]);
            vat.IsHidden = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsHidden]);
            vat.IsLocked = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsLocked]);
            vat.IsCustomized = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsCustomized]);
            vat.IsInAnnualVatList = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsInAnnualVatList]);
            vat.IsVatInCashBookOrPrincipalJournal = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsVatInCashBookOrPrincipalJournal]);
            vat.IsInvertedBehavior = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsInvertedBehavior]);
            vat.IsVatConsistency = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsVatConsistency]);
            vat.IdentificationCode = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.IdentificationCode]);
            vat.Note = DbConverter.ToString(row[CYTELIO.OM.Accounting.Vat.Names.Note]);
            vat.IsMoss = DbConverter.ToBool(row[CYTELIO.OM.Accounting.Vat.Names.IsMoss]);
        }

        /// <summary>
        /// Returns default(T), which is null for a reference T. VatAccountDAO overrides it to map
        /// the row through GetObject.
        /// </summary>
        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            return default(T);
        }

        /// <summary>
        /// Passes null instead of the row to the base, so no column is read at this level.
        /// VatAccountDAO overrides this with the GetVat mapping.
        /// </summary>
        protected override T GetObject(DataRow row, ResultState state)
        {
            return base.GetObject(null, state);
        }
    }
}
