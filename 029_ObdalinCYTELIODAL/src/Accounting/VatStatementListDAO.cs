/*
 * Turns one DataRow into a VatStatementList for the generic base data-access class. Columns are
 * read by the keys in VatStatementList.Names, converted per type with DbConverter and assigned
 * between BeginBinding and EndBinding, while a null row is handed to the base implementation.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class VatStatementListDAO : BaseDAO<VatStatementList>
    {
        protected override VatStatementList GetObject(DataRow row, ResultState state)
        {
            // For a null row the base result is returned and no object is built.
            if(row == null) return base.GetObject(null, state);
            VatStatementList _VatStatementList = new VatStatementList();
            _VatStatementList.BeginBinding(state);
            _VatStatementList.Id = DbConverter.ToGuid(row[VatStatementList.Names.Id]);
            _VatStatementList.Version = DbConverter.ToInt32(row[VatStatementList.Names.Version]);
            _VatStatementList.Modified = DbConverter.ToDateTimeNullable(row[VatStatementList.Names.Modified]);
            _VatStatementList.ModifiedBy = DbConverter.ToGuid(row[VatStatementList.Names.ModifiedBy]);
            _VatStatementList.Created = DbConverter.ToDateTimeNullable(row[VatStatementList.Names.Created]);
            _VatStatementList.CreatedBy = DbConverter.ToGuid(row[VatStatementList.Names.CreatedBy]);
            _VatStatementList.Folder_Id = DbConverter.ToGuid(row[VatStatementList.Names.Folder_Id]);
            _VatStatementList.AdministrationHistory_Id = DbConverter.ToGuid(row[VatStatementList.Names.AdministrationHistory_Id]);
            _VatStatementList.GridNumber = DbConverter.ToString(row[VatStatementList.Names.GridNumber]);
            // Amount uses the non-nullable decimal converter, AmountCalc and AmountDiff the
            // nullable one. AmountDiff is read from its column, not computed, so Amount 500 with
            // AmountCalc 480 keeps the stored difference rather than a derived 20.
            _VatStatementList.Amount = DbConverter.ToDecimal(row[VatStatementList.Names.Amount]);
            _VatStatementList.AmountCalc = DbConverter.ToDecimalNullable(row[VatStatementList.Names.AmountCalc]);
            _VatStatementList.AmountDiff = DbConverter.ToDecimalNullable(row[VatStatementList.Names.AmountDiff]);
            _VatStatementList.IsAddedByUser = DbConverter.ToBool(row[VatStatementList.Names.IsAddedByUser]);
            // Closes the binding bracket before the object is returned.
            _VatStatementList.EndBinding();
            return _VatStatementList;
        }
    }
}
