/*
 * Builds a CashDetail object from one DataRow, one property per column, for the generic
 * BaseDAO<CashDetail> machinery. A null row is delegated to the base. Otherwise a new object is
 * filled between BeginBinding(state) and EndBinding() and then returned.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    #region CashDetailDAO

    public  class CashDetailDAO:BaseDAO<CashDetail>
    {
        #region Get methods.
        /// <summary>
        /// Overrides the BaseDAO hook that turns a query row into an entity.
        /// </summary>
        protected override CashDetail GetObject(DataRow row,ResultState state)
        {
			// With no row there is nothing to map, so the base decides what is returned.
			if(row == null) return base.GetObject(null,state);

            CashDetail cashDetail = new CashDetail();
            // Every property assignment sits between BeginBinding(state) and EndBinding(); a newly
            // mapped column belongs inside that bracket.
            cashDetail.BeginBinding(state);
			cashDetail.Id = DbConverter.ToGuid(row[CashDetail.Names.Id]);
			cashDetail.Version = DbConverter.ToInt32(row[CashDetail.Names.Version]);
			cashDetail.Modified = DbConverter.ToDateTimeNullable(row[CashDetail.Names.Modified]);
			cashDetail.ModifiedBy = DbConverter.ToGuid(row[CashDetail.Names.ModifiedBy]);
			cashDetail.Created = DbConverter.ToDateTimeNullable(row[CashDetail.Names.Created]);
			cashDetail.CreatedBy = DbConverter.ToGuid(row[CashDetail.Names.CreatedBy]);
			// CashType, InvoiceStatus and Interest are kept as plain Int32 codes, not enums.
			cashDetail.CashType = DbConverter.ToInt32(row[CashDetail.Names.CashType]);
			cashDetail.CashHeader_Id = DbConverter.ToGuid(row[CashDetail.Names.CashHeader_Id]);
			cashDetail.InvoiceStatus = DbConverter.ToInt32(row[CashDetail.Names.InvoiceStatus]);
			cashDetail.Interest = DbConverter.ToInt32(row[CashDetail.Names.Interest]);
			cashDetail.Payee_Id = DbConverter.ToGuid(row[CashDetail.Names.Payee_Id]);
			cashDetail.Amount = DbConverter.ToDecimalNullable(row[CashDetail.Names.Amount]);
			// MemoType stays a raw Int16 here, while the customer and supplier mappings parse it
			// into the MemoType enum.
			cashDetail.MemoType = DbConverter.ToInt16(row[CashDetail.Names.MemoType]);
			cashDetail.Memo = DbConverter.ToString(row[CashDetail.Names.Memo]);
			cashDetail.IsLocked = DbConverter.ToBool(row[CashDetail.Names.IsLocked]);
			cashDetail.IsBooked = DbConverter.ToBool(row[CashDetail.Names.IsBooked]);
			cashDetail.DocumentHeader_Id = DbConverter.ToGuid(row[CashDetail.Names.DocumentHeader_Id]);
			cashDetail.GLTrans_Id = DbConverter.ToGuid(row[CashDetail.Names.GLTrans_Id]);
			cashDetail.Comment = DbConverter.ToString(row[CashDetail.Names.Comment]);
			cashDetail.CommentExternal = DbConverter.ToString(row[CashDetail.Names.CommentExternal]);
			cashDetail.Payer_Id = DbConverter.ToGuid(row[CashDetail.Names.Payer_Id]);
			cashDetail.Reference = DbConverter.ToString(row[CashDetail.Names.Reference]);
			cashDetail.IsApproved = DbConverter.ToBool(row[CashDetail.Names.IsApproved]);
			// Coef goes through the non-nullable ToDecimal, while Amount above uses
			// ToDecimalNullable.
			cashDetail.Coef = DbConverter.ToDecimal(row[CashDetail.Names.Coef]);
			cashDetail.LineOrder = DbConverter.ToInt32(row[CashDetail.Names.LineOrder]);
			cashDetail.IsTransfered = DbConverter.ToBool(row[CashDetail.Names.IsTransfered]);
            cashDetail.EndBinding();
            return cashDetail;
        }
        #endregion
    }

    #endregion
}
