/*
 * Fills a VatIntracomList from one result row. A null row goes to the base class. Otherwise,
 * between BeginBinding and EndBinding, a new item receives the audit columns,
 * AdministrationHistory_Id, the customer code, name, VAT country code and number, an OperationType
 * string, two amounts, a related period and year, and an IsAddedByUser flag.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class VatIntracomListDAO : BaseDAO<VatIntracomList>
    {
        protected override VatIntracomList GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            VatIntracomList item = new VatIntracomList();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[VatIntracomList.Names.Id]);
            item.Version = DbConverter.ToInt32(row[VatIntracomList.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[VatIntracomList.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[VatIntracomList.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[VatIntracomList.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[VatIntracomList.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[VatIntracomList.Names.Folder_Id]);
            item.AdministrationHistory_Id = DbConverter.ToGuid(row[VatIntracomList.Names.AdministrationHistory_Id]);
            item.CustomerCode = DbConverter.ToString(row[VatIntracomList.Names.CustomerCode]);
            item.CustomerName = DbConverter.ToString(row[VatIntracomList.Names.CustomerName]);
            item.CustomerVatCountryCode = DbConverter.ToString(row[VatIntracomList.Names.CustomerVatCountryCode]);
            item.CustomerVatNumber = DbConverter.ToString(row[VatIntracomList.Names.CustomerVatNumber]);
            // OperationType is kept as a raw string; unlike ThirdAccountGroup.InputType, it is not
            // converted to an enum.
            item.OperationType = DbConverter.ToString(row[VatIntracomList.Names.OperationType]);
            // CustomerAmount is non-nullable while CustomerAmount2 is nullable, so only the second
            // may be empty.
            item.CustomerAmount = DbConverter.ToDecimal(row[VatIntracomList.Names.CustomerAmount]);
            item.CustomerAmount2 = DbConverter.ToDecimalNullable(row[VatIntracomList.Names.CustomerAmount2]);
            // RelatedPeriod and RelatedYear are read with different widths, Int16 and Int32, and
            // either may be null.
            item.RelatedPeriod = DbConverter.ToInt16Nullable(row[VatIntracomList.Names.RelatedPeriod]);
            item.RelatedYear = DbConverter.ToInt32Nullable(row[VatIntracomList.Names.RelatedYear]);
            item.IsAddedByUser = DbConverter.ToBool(row[VatIntracomList.Names.IsAddedByUser]);
            item.EndBinding();
            return item;
        }
    }
}
