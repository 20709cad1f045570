/*
 * Turns one DataRow into a BankTransferHeader for the generic base data-access class. Columns are
 * read by the keys in BankTransferHeader.Names and converted per type with DbConverter, with every
 * assignment placed between BeginBinding and EndBinding. A null row is passed to the base
 * implementation unmapped.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class BankTransferHeaderDAO : BaseDAO<BankTransferHeader>
    {
        protected override BankTransferHeader GetObject(DataRow row, ResultState state)
        {
            // A null row skips object creation entirely; the base class decides what is returned.
            if(row == null) return base.GetObject(null, state);
            BankTransferHeader _BankTransferHeader = new BankTransferHeader();
            // New column mappings belong between this call and EndBinding.
            _BankTransferHeader.BeginBinding(state);
            _BankTransferHeader.Id = DbConverter.ToGuid(row[BankTransferHeader.Names.Id]);
            _BankTransferHeader.Version = DbConverter.ToInt32(row[BankTransferHeader.Names.Version]);
            _BankTransferHeader.Modified = DbConverter.ToDateTimeNullable(row[BankTransferHeader.Names.Modified]);
            _BankTransferHeader.ModifiedBy = DbConverter.ToGuid(row[BankTransferHeader.Names.ModifiedBy]);
            _BankTransferHeader.Created = DbConverter.ToDateTimeNullable(row[BankTransferHeader.Names.Created]);
            _BankTransferHeader.CreatedBy = DbConverter.ToGuid(row[BankTransferHeader.Names.CreatedBy]);
            _BankTransferHeader.Folder_Id = DbConverter.ToGuid(row[BankTransferHeader.Names.Folder_Id]);
            _BankTransferHeader.BookYear_Id = DbConverter.ToGuid(row[BankTransferHeader.Names.BookYear_Id]);
            _BankTransferHeader.BookPeriod_Id = DbConverter.ToGuid(row[BankTransferHeader.Names.BookPeriod_Id]);
            // Status uses the nullable Int16 converter, while ExecutionDate and the audit dates
            // use the nullable DateTime one; each converter must match its property's type.
            _BankTransferHeader.Status = DbConverter.ToInt16Nullable(row[BankTransferHeader.Names.Status]);
            _BankTransferHeader.ExecutionDate = DbConverter.ToDateTimeNullable(row[BankTransferHeader.Names.ExecutionDate]);
            _BankTransferHeader.Description = DbConverter.ToString(row[BankTransferHeader.Names.Description]);
            _BankTransferHeader.EndBinding();
            return _BankTransferHeader;
        }
    }
}
