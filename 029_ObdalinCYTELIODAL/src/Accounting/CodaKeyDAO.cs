/*
 * Turns one DataRow into a CodaKey for the generic base data-access class, reading columns by the
 * keys in CodaKey.Names and assigning the converted values between BeginBinding and EndBinding. A
 * null row goes to the base implementation.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class CodaKeyDAO : BaseDAO<CodaKey>
    {
        protected override CodaKey GetObject(DataRow row, ResultState state)
        {
            // No CodaKey is created when the row is null.
            if(row == null) return base.GetObject(null, state);
            CodaKey _CodaKey = new CodaKey();
            _CodaKey.BeginBinding(state);
            _CodaKey.Id = DbConverter.ToGuid(row[CodaKey.Names.Id]);
            _CodaKey.Version = DbConverter.ToInt32(row[CodaKey.Names.Version]);
            _CodaKey.Modified = DbConverter.ToDateTimeNullable(row[CodaKey.Names.Modified]);
            _CodaKey.ModifiedBy = DbConverter.ToGuid(row[CodaKey.Names.ModifiedBy]);
            _CodaKey.Created = DbConverter.ToDateTimeNullable(row[CodaKey.Names.Created]);
            _CodaKey.CreatedBy = DbConverter.ToGuid(row[CodaKey.Names.CreatedBy]);
            _CodaKey.Folder_Id = DbConverter.ToGuid(row[CodaKey.Names.Folder_Id]);
            // All three link ids are read unconditionally from their own columns; the method does
            // not choose one among them.
            _CodaKey.GLAccount_Id = DbConverter.ToGuid(row[CodaKey.Names.GLAccount_Id]);
            _CodaKey.Customer_Id = DbConverter.ToGuid(row[CodaKey.Names.Customer_Id]);
            _CodaKey.Supplier_Id = DbConverter.ToGuid(row[CodaKey.Names.Supplier_Id]);
            _CodaKey.Key = DbConverter.ToString(row[CodaKey.Names.Key]);
            // IsUsed goes through the boolean converter.
            _CodaKey.IsUsed = DbConverter.ToBool(row[CodaKey.Names.IsUsed]);
            _CodaKey.EndBinding();
            return _CodaKey;
        }
    }
}
