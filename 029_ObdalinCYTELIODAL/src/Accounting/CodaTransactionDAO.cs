/*
 * Turns one DataRow into a CodaTransaction for the generic base data-access class. Columns are
 * read by the keys in CodaTransaction.Names, converted with the DbConverter method for each type
 * and assigned between BeginBinding and EndBinding. A null row is left to the base implementation.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class CodaTransactionDAO : BaseDAO<CodaTransaction>
    {
        protected override CodaTransaction GetObject(DataRow row, ResultState state)
        {
            // No CodaTransaction is created for a null row; the base class decides the result.
            if(row == null) return base.GetObject(null, state);
            CodaTransaction _CodaTransaction = new CodaTransaction();
            _CodaTransaction.BeginBinding(state);
            _CodaTransaction.Id = DbConverter.ToGuid(row[CodaTransaction.Names.Id]);
            _CodaTransaction.Version = DbConverter.ToInt32(row[CodaTransaction.Names.Version]);
            _CodaTransaction.Modified = DbConverter.ToDateTimeNullable(row[CodaTransaction.Names.Modified]);
            _CodaTransaction.ModifiedBy = DbConverter.ToGuid(row[CodaTransaction.Names.ModifiedBy]);
            _CodaTransaction.Created = DbConverter.ToDateTimeNullable(row[CodaTransaction.Names.Created]);
            _CodaTransaction.CreatedBy = DbConverter.ToGuid(row[CodaTransaction.Names.CreatedBy]);
            _CodaTransaction.Folder_Id = DbConverter.ToGuid(row[CodaTransaction.Names.Folder_Id]);
            _CodaTransaction.GLTrans_Id = DbConverter.ToGuid(row[CodaTransaction.Names.GLTrans_Id]);
            // Detail and LongDetail are read as two separate string columns; neither is derived
            // from the other.
            _CodaTransaction.Detail = DbConverter.ToString(row[CodaTransaction.Names.Detail]);
            _CodaTransaction.LongDetail = DbConverter.ToString(row[CodaTransaction.Names.LongDetail]);
            // SeekType uses the non-nullable Int16 converter, so its property must be typed to
            // match.
            _CodaTransaction.SeekType = DbConverter.ToInt16(row[CodaTransaction.Names.SeekType]);
            _CodaTransaction.Filename = DbConverter.ToString(row[CodaTransaction.Names.Filename]);
            _CodaTransaction.EndBinding();
            return _CodaTransaction;
        }
    }
}
