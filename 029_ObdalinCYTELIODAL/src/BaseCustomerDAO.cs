/*
 * Copies the columns common to every customer record from a DataRow onto a BaseCustomer object,
 * for DAOs whose entity type is T. GetBaseCustomer fills an instance that the caller has already
 * created, so one mapping serves any BaseCustomer subtype. Column names come from
 * BaseCustomer.Names, and each value passes through DbConverter or Enum.Parse. GetInstance and
 * GetObject do no mapping of their own: they return default(T), or the base result for a null row,
 * so building a real object is left to the derived DAO.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    #region BaseCustomerDAO

    /// <summary>
    /// Generic over the entity type T; the customer mapping itself is the separate generic method
    /// below, constrained to BaseCustomer.
    /// </summary>
    public  class BaseCustomerDAO<T> : BaseDAO<T>
    {
        /// <summary>
        /// Writes into the supplied instance and returns nothing; it neither creates the object nor
        /// brackets the assignments with BeginBinding/EndBinding, so the caller must handle both,
        /// as CashHeaderCategoryDAO does around GetFolderCategory. A column name missing from the
        /// row's table makes the DataRow indexer throw.
        /// </summary>
        internal void GetBaseCustomer<TBaseCustomer>(System.Data.DataRow row, TBaseCustomer baseCustomer) where TBaseCustomer : Obdalin.CYTELIO.OM.BaseCustomer
        {
			// A null row leaves every property of the instance unchanged, with no error raised.
			if(row == null) return;
			baseCustomer.Id = DbConverter.ToGuid(row[BaseCustomer.Names.Id]);
			baseCustomer.Version = DbConverter.ToInt32(row[BaseCustomer.Names.Version]);
			// Created and Modified are read as nullable dates, while the user ids next to them go
			// through ToGuid.
			baseCustomer.Modified = DbConverter.ToDateTimeNullable(row[BaseCustomer.Names.Modified]);
			baseCustomer.ModifiedBy = DbConverter.ToGuid(row[BaseCustomer.Names.ModifiedBy]);
			baseCustomer.Created = DbConverter.ToDateTimeNullable(row[BaseCustomer.Names.Created]);
			baseCustomer.CreatedBy = DbConverter.ToGuid(row[BaseCustomer.Names.CreatedBy]);
			baseCustomer.Folder_Id = DbConverter.ToGuid(row[BaseCustomer.Names.Folder_Id]);
			baseCustomer.Third_Id = DbConverter.ToGuid(row[BaseCustomer.Names.Third_Id]);
			baseCustomer.Vat_Id = DbConverter.ToGuid(row[BaseCustomer.Names.Vat_Id]);
			baseCustomer.CustomerCategory_Id = DbConverter.ToGuid(row[BaseCustomer.Names.CustomerCategory_Id]);
			baseCustomer.GLTemplate_Id = DbConverter.ToGuid(row[BaseCustomer.Names.GLTemplate_Id]);
			baseCustomer.GLAccount_Id = DbConverter.ToGuid(row[BaseCustomer.Names.GLAccount_Id]);
			baseCustomer.GLAccount2_Id = DbConverter.ToGuid(row[BaseCustomer.Names.GLAccount2_Id]);
			baseCustomer.PayCode_Id = DbConverter.ToGuid(row[BaseCustomer.Names.PayCode_Id]);
			baseCustomer.DiscountCategory_Id = DbConverter.ToGuid(row[BaseCustomer.Names.DiscountCategory_Id]);
			baseCustomer.Tariff_Id = DbConverter.ToGuid(row[BaseCustomer.Names.Tariff_Id]);
			baseCustomer.PayMode_Id = DbConverter.ToGuid(row[BaseCustomer.Names.PayMode_Id]);
			baseCustomer.PayTerm_Id = DbConverter.ToGuid(row[BaseCustomer.Names.PayTerm_Id]);
			baseCustomer.DeliveryTerm_Id = DbConverter.ToGuid(row[BaseCustomer.Names.DeliveryTerm_Id]);
			baseCustomer.Agent_Id = DbConverter.ToGuid(row[BaseCustomer.Names.Agent_Id]);
			baseCustomer.ThirdAccountGroup_Id = DbConverter.ToGuid(row[BaseCustomer.Names.ThirdAccountGroup_Id]);
			baseCustomer.Code = DbConverter.ToString(row[BaseCustomer.Names.Code]);
			// Enum.Parse accepts either a member name or a numeric string, so a stored 1 becomes
			// the enum value 1. An empty string, which Convert.ToString gives for DBNull, makes it
			// throw.
			baseCustomer.VatApplicable = (VatApplicable)System.Enum.Parse(typeof(VatApplicable), System.Convert.ToString(row[BaseCustomer.Names.VatApplicable]));
			// LastReminderLevel is a nullable short, unlike ElectronicInvoiceFormat further down,
			// which is read as a plain Int16.
			baseCustomer.LastReminderLevel = DbConverter.ToInt16Nullable(row[BaseCustomer.Names.LastReminderLevel]);
			baseCustomer.LastReminderDate = DbConverter.ToDateTimeNullable(row[BaseCustomer.Names.LastReminderDate]);
			baseCustomer.DiscountRate = DbConverter.ToDecimalNullable(row[BaseCustomer.Names.DiscountRate]);
			baseCustomer.GlobalDiscountRate = DbConverter.ToDecimalNullable(row[BaseCustomer.Names.GlobalDiscountRate]);
			baseCustomer.IsPartialDelivery = DbConverter.ToBool(row[BaseCustomer.Names.IsPartialDelivery]);
			baseCustomer.IsPartialDeliveryClosed = DbConverter.ToBool(row[BaseCustomer.Names.IsPartialDeliveryClosed]);
			baseCustomer.IsGroupOrderAllowed = DbConverter.ToBool(row[BaseCustomer.Names.IsGroupOrderAllowed]);
			baseCustomer.IsGroupOrderDifferentAgent = DbConverter.ToBool(row[BaseCustomer.Names.IsGroupOrderDifferentAgent]);
			baseCustomer.IsGroupOrderDifferentReference = DbConverter.ToBool(row[BaseCustomer.Names.IsGroupOrderDifferentReference]);
			baseCustomer.IsGroupDeliveryAllowed = DbConverter.ToBool(row[BaseCustomer.Names.IsGroupDeliveryAllowed]);
			baseCustomer.IsGroupDeliveryDifferentAgent = DbConverter.ToBool(row[BaseCustomer.Names.IsGroupDeliveryDifferentAgent]);
			baseCustomer.IsGroupDeliveryDifferentAddress = DbConverter.ToBool(row[BaseCustomer.Names.IsGroupDeliveryDifferentAddress]);
			baseCustomer.IsGroupDeliveryDifferentReference = DbConverter.ToBool(row[BaseCustomer.Names.IsGroupDeliveryDifferentReference]);
			baseCustomer.IsReminderBlocked = DbConverter.ToBool(row[BaseCustomer.Names.IsReminderBlocked]);
			baseCustomer.IsLocked = DbConverter.ToBool(row[BaseCustomer.Names.IsLocked]);
			baseCustomer.IsHidden = DbConverter.ToBool(row[BaseCustomer.Names.IsHidden]);
			// MemoType is parsed into the enum here, while CashDetailDAO and CashHeaderDAO keep
			// the same kind of column as a raw Int16.
			baseCustomer.MemoType = (MemoType)System.Enum.Parse(typeof(MemoType), System.Convert.ToString(row[BaseCustomer.Names.MemoType]));
			baseCustomer.Memo = DbConverter.ToString(row[BaseCustomer.Names.Memo]);
			baseCustomer.ConditionalDiscountRate = DbConverter.ToDecimalNullable(row[BaseCustomer.Names.ConditionalDiscountRate]);
			// Days are read as a nullable decimal, the same conversion used for the rate above it.
			baseCustomer.ConditionalDiscountDays = DbConverter.ToDecimalNullable(row[BaseCustomer.Names.ConditionalDiscountDays]);
			baseCustomer.CommodityCode = DbConverter.ToString(row[BaseCustomer.Names.CommodityCode]);
			baseCustomer.ElectronicInvoiceFormat = DbConverter.ToInt16(row[BaseCustomer.Names.ElectronicInvoiceFormat]);
			baseCustomer.IncludePDF = DbConverter.ToBool(row[BaseCustomer.Names.IncludePDF]);
			baseCustomer.CreditLimit = DbConverter.ToDecimalNullable(row[BaseCustomer.Names.CreditLimit]);
        }

        /// <summary>
        /// Returns default(T), which is null when T is a class, so callers get no object until a
        /// subclass overrides this.
        /// </summary>
        internal virtual T GetInstance(System.Data.DataRow row,ResultState state)
        {
			return default(T);
        }

        /// <summary>
        /// The row is not passed on: the base always receives null, the same call other DAOs here
        /// make when they are given no row.
        /// </summary>
        protected override T GetObject(DataRow row,ResultState state)
        {
			return base.GetObject(null,state);
        }


    }

    #endregion
}
