/*
 * Turns one DataRow of a query result into a BankTransferDetail object for the generic base
 * data-access class. The single override reads each mapped column by the key held in
 * BankTransferDetail.Names, converts it with a DbConverter method chosen for that column's type,
 * and assigns it to the new object between BeginBinding and EndBinding. A null row is handed back
 * to the base class instead of being mapped.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class BankTransferDetailDAO : BaseDAO<BankTransferDetail>
    {
        /// <summary>
        /// Overrides the base hook that builds one object per row; state is only passed on to
        /// BeginBinding.
        /// </summary>
        protected override BankTransferDetail GetObject(DataRow row, ResultState state)
        {
            // With no row, the result is whatever the base yields for null, so no
            // BankTransferDetail is created and BeginBinding is not called.
            if(row == null) return base.GetObject(null, state);
            BankTransferDetail _BankTransferDetail = new BankTransferDetail();
            // Every assignment below must stay between this call and EndBinding; a new column
            // mapping placed after EndBinding would fall outside that bracket.
            _BankTransferDetail.BeginBinding(state);
            // The DataRow string indexer throws ArgumentException when the row's table lacks the
            // named column, so the query feeding this method must return every column mapped here.
            _BankTransferDetail.Id = DbConverter.ToGuid(row[BankTransferDetail.Names.Id]);
            _BankTransferDetail.Version = DbConverter.ToInt32(row[BankTransferDetail.Names.Version]);
            _BankTransferDetail.Modified = DbConverter.ToDateTimeNullable(row[BankTransferDetail.Names.Modified]);
            _BankTransferDetail.ModifiedBy = DbConverter.ToGuid(row[BankTransferDetail.Names.ModifiedBy]);
            _BankTransferDetail.Created = DbConverter.ToDateTimeNullable(row[BankTransferDetail.Names.Created]);
            _BankTransferDetail.CreatedBy = DbConverter.ToGuid(row[BankTransferDetail.Names.CreatedBy]);
            _BankTransferDetail.Folder_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.Folder_Id]);
            _BankTransferDetail.BankTransferHeader_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.BankTransferHeader_Id]);
            _BankTransferDetail.GLAccount_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.GLAccount_Id]);
            _BankTransferDetail.Customer_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.Customer_Id]);
            _BankTransferDetail.Supplier_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.Supplier_Id]);
            _BankTransferDetail.OtherBeneficiary_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.OtherBeneficiary_Id]);
            _BankTransferDetail.BankAccount_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.BankAccount_Id]);
            _BankTransferDetail.Currency_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.Currency_Id]);
            _BankTransferDetail.GLMatch_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.GLMatch_Id]);
            _BankTransferDetail.GLTrans_Id = DbConverter.ToGuid(row[BankTransferDetail.Names.GLTrans_Id]);
            _BankTransferDetail.Date = DbConverter.ToDateTimeNullable(row[BankTransferDetail.Names.Date]);
            _BankTransferDetail.IsAddedByUser = DbConverter.ToBool(row[BankTransferDetail.Names.IsAddedByUser]);
            _BankTransferDetail.IsSelected = DbConverter.ToBool(row[BankTransferDetail.Names.IsSelected]);
            _BankTransferDetail.IsNational = DbConverter.ToBool(row[BankTransferDetail.Names.IsNational]);
            // Amount goes through the non-nullable decimal converter while the next three amounts
            // use the nullable one; a change in a column's nullability means switching its
            // converter to match.
            _BankTransferDetail.Amount = DbConverter.ToDecimal(row[BankTransferDetail.Names.Amount]);
            _BankTransferDetail.Amount2 = DbConverter.ToDecimalNullable(row[BankTransferDetail.Names.Amount2]);
            _BankTransferDetail.AmountDue = DbConverter.ToDecimalNullable(row[BankTransferDetail.Names.AmountDue]);
            _BankTransferDetail.CurrencyAmount = DbConverter.ToDecimalNullable(row[BankTransferDetail.Names.CurrencyAmount]);
            _BankTransferDetail.Comment = DbConverter.ToString(row[BankTransferDetail.Names.Comment]);
            _BankTransferDetail.CommentExternal = DbConverter.ToString(row[BankTransferDetail.Names.CommentExternal]);
            _BankTransferDetail.GLTransRecognition = DbConverter.ToString(row[BankTransferDetail.Names.GLTransRecognition]);
            _BankTransferDetail.OriginalAmount = DbConverter.ToDecimalNullable(row[BankTransferDetail.Names.OriginalAmount]);
            _BankTransferDetail.OriginalCurrencyAmount = DbConverter.ToDecimalNullable(row[BankTransferDetail.Names.OriginalCurrencyAmount]);
            _BankTransferDetail.Cost = DbConverter.ToInt16Nullable(row[BankTransferDetail.Names.Cost]);
            _BankTransferDetail.Payments = DbConverter.ToInt16Nullable(row[BankTransferDetail.Names.Payments]);
            // Closes the bracket opened by BeginBinding before the object goes back to the caller.
            _BankTransferDetail.EndBinding();
            return _BankTransferDetail;
        }
    }
}
