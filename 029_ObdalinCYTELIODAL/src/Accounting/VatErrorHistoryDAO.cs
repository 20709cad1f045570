/*
 * Turns one DataRow into a VatErrorHistory for the generic base data-access class. Each column is
 * looked up by its key in VatErrorHistory.Names, converted with the matching DbConverter method
 * and assigned between BeginBinding and EndBinding. A null row is left to the base implementation.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class VatErrorHistoryDAO : BaseDAO<VatErrorHistory>
    {
        protected override VatErrorHistory GetObject(DataRow row, ResultState state)
        {
            // No VatErrorHistory is built for a null row; the base class supplies the result.
            if(row == null) return base.GetObject(null, state);
            VatErrorHistory _VatErrorHistory = new VatErrorHistory();
            _VatErrorHistory.BeginBinding(state);
            _VatErrorHistory.Id = DbConverter.ToGuid(row[VatErrorHistory.Names.Id]);
            _VatErrorHistory.Version = DbConverter.ToInt32(row[VatErrorHistory.Names.Version]);
            _VatErrorHistory.Modified = DbConverter.ToDateTimeNullable(row[VatErrorHistory.Names.Modified]);
            _VatErrorHistory.ModifiedBy = DbConverter.ToGuid(row[VatErrorHistory.Names.ModifiedBy]);
            _VatErrorHistory.Created = DbConverter.ToDateTimeNullable(row[VatErrorHistory.Names.Created]);
            _VatErrorHistory.CreatedBy = DbConverter.ToGuid(row[VatErrorHistory.Names.CreatedBy]);
            _VatErrorHistory.Folder_Id = DbConverter.ToGuid(row[VatErrorHistory.Names.Folder_Id]);
            _VatErrorHistory.AdministrationHistory_Id = DbConverter.ToGuid(row[VatErrorHistory.Names.AdministrationHistory_Id]);
            // The four customer fields are copied as plain strings; country code and VAT number
            // stay separate and are not joined or validated here.
            _VatErrorHistory.CustomerCode = DbConverter.ToString(row[VatErrorHistory.Names.CustomerCode]);
            _VatErrorHistory.CustomerName = DbConverter.ToString(row[VatErrorHistory.Names.CustomerName]);
            _VatErrorHistory.CustomerVatCountryCode = DbConverter.ToString(row[VatErrorHistory.Names.CustomerVatCountryCode]);
            _VatErrorHistory.CustomerVatNumber = DbConverter.ToString(row[VatErrorHistory.Names.CustomerVatNumber]);
            // Amount here uses the nullable decimal converter, unlike the non-nullable Amount in
            // the bank transfer and statement mappings.
            _VatErrorHistory.Amount = DbConverter.ToDecimalNullable(row[VatErrorHistory.Names.Amount]);
            // CheckCode and ErrorType both go through the nullable Int16 converter and are copied
            // as stored numbers.
            _VatErrorHistory.CheckCode = DbConverter.ToInt16Nullable(row[VatErrorHistory.Names.CheckCode]);
            _VatErrorHistory.ErrorType = DbConverter.ToInt16Nullable(row[VatErrorHistory.Names.ErrorType]);
            _VatErrorHistory.EndBinding();
            return _VatErrorHistory;
        }
    }
}
