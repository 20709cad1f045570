/*
 * Turns one DataRow into a CodaOperation for the generic base data-access class. Each column is
 * fetched by its key in CodaOperation.Names, converted per type with DbConverter and assigned
 * between BeginBinding and EndBinding, while a null row is passed to the base implementation.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class CodaOperationDAO : BaseDAO<CodaOperation>
    {
        protected override CodaOperation GetObject(DataRow row, ResultState state)
        {
            // A null row returns the base result without building an object.
            if(row == null) return base.GetObject(null, state);
            CodaOperation _CodaOperation = new CodaOperation();
            _CodaOperation.BeginBinding(state);
            _CodaOperation.Id = DbConverter.ToGuid(row[CodaOperation.Names.Id]);
            _CodaOperation.Version = DbConverter.ToInt32(row[CodaOperation.Names.Version]);
            _CodaOperation.Modified = DbConverter.ToDateTimeNullable(row[CodaOperation.Names.Modified]);
            _CodaOperation.ModifiedBy = DbConverter.ToGuid(row[CodaOperation.Names.ModifiedBy]);
            _CodaOperation.Created = DbConverter.ToDateTimeNullable(row[CodaOperation.Names.Created]);
            _CodaOperation.CreatedBy = DbConverter.ToGuid(row[CodaOperation.Names.CreatedBy]);
            _CodaOperation.Folder_Id = DbConverter.ToGuid(row[CodaOperation.Names.Folder_Id]);
            _CodaOperation.GLAccount_Id = DbConverter.ToGuid(row[CodaOperation.Names.GLAccount_Id]);
            // Family, Operation and Name are copied as strings through the same converter, with no
            // parsing or combining of them here.
            _CodaOperation.Family = DbConverter.ToString(row[CodaOperation.Names.Family]);
            _CodaOperation.Operation = DbConverter.ToString(row[CodaOperation.Names.Operation]);
            _CodaOperation.Name = DbConverter.ToString(row[CodaOperation.Names.Name]);
            // ShowDetail goes through the boolean converter.
            _CodaOperation.ShowDetail = DbConverter.ToBool(row[CodaOperation.Names.ShowDetail]);
            _CodaOperation.EndBinding();
            return _CodaOperation;
        }
    }
}
