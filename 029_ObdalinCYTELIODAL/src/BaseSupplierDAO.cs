/*
 * Copies the columns common to every supplier record from a DataRow onto a BaseSupplier object,
 * for DAOs whose entity type is T. GetBaseSupplier fills an instance the caller provides, so any
 * BaseSupplier subtype can share it. Values are looked up by the names in BaseSupplier.Names and
 * converted through DbConverter or Enum.Parse. GetInstance and GetObject build nothing themselves
 * and leave construction to derived DAOs.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    #region BaseSupplierDAO

    public  class BaseSupplierDAO<T> : BaseDAO<T>
    {
        /// <summary>
        /// Overwrites the properties of an existing instance and does not call BeginBinding or
        /// EndBinding, so those calls stay with the caller. The column set differs from the
        /// customer mapping: it has workplace, template, payment-block and invoice-approval flags,
        /// and no reminder or grouping fields.
        /// </summary>
        internal void GetBaseSupplier<TBaseSupplier>(System.Data.DataRow row, TBaseSupplier baseSupplier) where TBaseSupplier : Obdalin.CYTELIO.OM.BaseSupplier
        {
			// A null row returns at once and leaves the instance untouched.
			if(row == null) return;
			baseSupplier.Id = DbConverter.ToGuid(row[BaseSupplier.Names.Id]);
			baseSupplier.Version = DbConverter.ToInt32(row[BaseSupplier.Names.Version]);
			baseSupplier.Modified = DbConverter.ToDateTimeNullable(row[BaseSupplier.Names.Modified]);
			baseSupplier.ModifiedBy = DbConverter.ToGuid(row[BaseSupplier.Names.ModifiedBy]);
			baseSupplier.Created = DbConverter.ToDateTimeNullable(row[BaseSupplier.Names.Created]);
			baseSupplier.CreatedBy = DbConverter.ToGuid(row[BaseSupplier.Names.CreatedBy]);
			baseSupplier.Folder_Id = DbConverter.ToGuid(row[BaseSupplier.Names.Folder_Id]);
			baseSupplier.Third_Id = DbConverter.ToGuid(row[BaseSupplier.Names.Third_Id]);
			baseSupplier.Vat_Id = DbConverter.ToGuid(row[BaseSupplier.Names.Vat_Id]);
			baseSupplier.SupplierCategory_Id = DbConverter.ToGuid(row[BaseSupplier.Names.SupplierCategory_Id]);
			baseSupplier.GLTemplate_Id = DbConverter.ToGuid(row[BaseSupplier.Names.GLTemplate_Id]);
			baseSupplier.GLAccount_Id = DbConverter.ToGuid(row[BaseSupplier.Names.GLAccount_Id]);
			baseSupplier.GLAccount2_Id = DbConverter.ToGuid(row[BaseSupplier.Names.GLAccount2_Id]);
			baseSupplier.PayCode_Id = DbConverter.ToGuid(row[BaseSupplier.Names.PayCode_Id]);
			baseSupplier.DeliveryTerm_Id = DbConverter.ToGuid(row[BaseSupplier.Names.DeliveryTerm_Id]);
			baseSupplier.PayTerm_Id = DbConverter.ToGuid(row[BaseSupplier.Names.PayTerm_Id]);
			baseSupplier.PayMode_Id = DbConverter.ToGuid(row[BaseSupplier.Names.PayMode_Id]);
			baseSupplier.ThirdAccountGroup_Id = DbConverter.ToGuid(row[BaseSupplier.Names.ThirdAccountGroup_Id]);
			baseSupplier.Code = DbConverter.ToString(row[BaseSupplier.Names.Code]);
			// Enum.Parse takes a name or a numeric string; an empty value, as Convert.ToString
			// yields for DBNull, throws instead of giving a default.
			baseSupplier.VatApplicable = (VatApplicable)System.Enum.Parse(typeof(VatApplicable), System.Convert.ToString(row[BaseSupplier.Names.VatApplicable]));
			baseSupplier.DiscountRate = DbConverter.ToDecimalNullable(row[BaseSupplier.Names.DiscountRate]);
			baseSupplier.IsLocked = DbConverter.ToBool(row[BaseSupplier.Names.IsLocked]);
			baseSupplier.IsPaymentBlocked = DbConverter.ToBool(row[BaseSupplier.Names.IsPaymentBlocked]);
			baseSupplier.IsInvoiceApproval = DbConverter.ToBool(row[BaseSupplier.Names.IsInvoiceApproval]);
			baseSupplier.IsHidden = DbConverter.ToBool(row[BaseSupplier.Names.IsHidden]);
			baseSupplier.IsTemplate = DbConverter.ToBool(row[BaseSupplier.Names.IsTemplate]);
			// MemoType is also parsed by Enum.Parse, so it fails in the same way on an empty
			// value.
			baseSupplier.MemoType = (MemoType)System.Enum.Parse(typeof(MemoType), System.Convert.ToString(row[BaseSupplier.Names.MemoType]));
			baseSupplier.Memo = DbConverter.ToString(row[BaseSupplier.Names.Memo]);
			baseSupplier.ConditionalDiscountRate = DbConverter.ToDecimalNullable(row[BaseSupplier.Names.ConditionalDiscountRate]);
			baseSupplier.ConditionalDiscountDays = DbConverter.ToDecimalNullable(row[BaseSupplier.Names.ConditionalDiscountDays]);
			baseSupplier.CommodityCode = DbConverter.ToString(row[BaseSupplier.Names.CommodityCode]);
			// Agent_Id is read here, after the memo fields, and not beside the other foreign keys;
			// the order of assignments has no visible effect.
			baseSupplier.Agent_Id = DbConverter.ToGuid(row[BaseSupplier.Names.Agent_Id]);
			baseSupplier.IsWorkplace = DbConverter.ToBool(row[BaseSupplier.Names.IsWorkplace]);
			baseSupplier.WorkplaceWarehouse_Id = DbConverter.ToGuid(row[BaseSupplier.Names.WorkplaceWarehouse_Id]);
			baseSupplier.GlobalDiscountRate = DbConverter.ToDecimalNullable(row[BaseSupplier.Names.GlobalDiscountRate]);
			baseSupplier.CreditLimit = DbConverter.ToDecimalNullable(row[BaseSupplier.Names.CreditLimit]);
        }

        /// <summary>
        /// Yields default(T), null for reference types, until a subclass overrides it.
        /// </summary>
        internal virtual T GetInstance(System.Data.DataRow row,ResultState state)
        {
			return default(T);
        }

        /// <summary>
        /// The row is ignored and null is passed to the base in every case.
        /// </summary>
        protected override T GetObject(DataRow row,ResultState state)
        {
			return base.GetObject(null,state);
        }


    }

    #endregion
}
