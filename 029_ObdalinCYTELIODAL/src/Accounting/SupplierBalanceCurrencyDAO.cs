/*
 * Turns one DataRow into a SupplierBalanceCurrency for the generic base data-access class. Columns
 * are read by the keys in SupplierBalanceCurrency.Names, converted per type with DbConverter and
 * assigned between BeginBinding and EndBinding. A null row is passed to the base implementation.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class SupplierBalanceCurrencyDAO : BaseDAO<SupplierBalanceCurrency>
    {
        protected override SupplierBalanceCurrency GetObject(DataRow row, ResultState state)
        {
            // A null row yields the base result with no object built.
            if(row == null) return base.GetObject(null, state);
            SupplierBalanceCurrency _SupplierBalanceCurrency = new SupplierBalanceCurrency();
            _SupplierBalanceCurrency.BeginBinding(state);
            _SupplierBalanceCurrency.Id = DbConverter.ToGuid(row[SupplierBalanceCurrency.Names.Id]);
            _SupplierBalanceCurrency.Version = DbConverter.ToInt32(row[SupplierBalanceCurrency.Names.Version]);
            _SupplierBalanceCurrency.Modified = DbConverter.ToDateTimeNullable(row[SupplierBalanceCurrency.Names.Modified]);
            _SupplierBalanceCurrency.ModifiedBy = DbConverter.ToGuid(row[SupplierBalanceCurrency.Names.ModifiedBy]);
            _SupplierBalanceCurrency.Created = DbConverter.ToDateTimeNullable(row[SupplierBalanceCurrency.Names.Created]);
            _SupplierBalanceCurrency.CreatedBy = DbConverter.ToGuid(row[SupplierBalanceCurrency.Names.CreatedBy]);
            _SupplierBalanceCurrency.Folder_Id = DbConverter.ToGuid(row[SupplierBalanceCurrency.Names.Folder_Id]);
            // Parent, book year and book period ids are read independently; the method does not
            // check them against each other.
            _SupplierBalanceCurrency.Parent_Id = DbConverter.ToGuid(row[SupplierBalanceCurrency.Names.Parent_Id]);
            _SupplierBalanceCurrency.BookYear_Id = DbConverter.ToGuid(row[SupplierBalanceCurrency.Names.BookYear_Id]);
            _SupplierBalanceCurrency.BookPeriod_Id = DbConverter.ToGuid(row[SupplierBalanceCurrency.Names.BookPeriod_Id]);
            // Debit, Credit and Total each come from their own column through the nullable decimal
            // converter. Total is not computed here, so a row with Debit 100 and Credit 40 keeps
            // whatever Total the column holds rather than a derived 60.
            _SupplierBalanceCurrency.Debit = DbConverter.ToDecimalNullable(row[SupplierBalanceCurrency.Names.Debit]);
            _SupplierBalanceCurrency.Credit = DbConverter.ToDecimalNullable(row[SupplierBalanceCurrency.Names.Credit]);
            _SupplierBalanceCurrency.Total = DbConverter.ToDecimalNullable(row[SupplierBalanceCurrency.Names.Total]);
            _SupplierBalanceCurrency.IsAmount2 = DbConverter.ToBool(row[SupplierBalanceCurrency.Names.IsAmount2]);
            _SupplierBalanceCurrency.EndBinding();
            return _SupplierBalanceCurrency;
        }
    }
}
