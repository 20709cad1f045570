/*
 * Builds a VatAnnualList object from one result row for BaseDAO. A null row is deferred to the
 * base class. Otherwise, between BeginBinding and EndBinding, a new item receives the audit
 * columns, an AdministrationHistory_Id key, the customer code, name, VAT country code and number,
 * turnover and VAT amounts, and an IsAddedByUser flag. Its layout closely mirrors
 * VatIntracomListDAO.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class VatAnnualListDAO : BaseDAO<VatAnnualList>
    {
        protected override VatAnnualList GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            VatAnnualList item = new VatAnnualList();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[VatAnnualList.Names.Id]);
            item.Version = DbConverter.ToInt32(row[VatAnnualList.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[VatAnnualList.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[VatAnnualList.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[VatAnnualList.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[VatAnnualList.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[VatAnnualList.Names.Folder_Id]);
            item.AdministrationHistory_Id = DbConverter.ToGuid(row[VatAnnualList.Names.AdministrationHistory_Id]);
            item.CustomerCode = DbConverter.ToString(row[VatAnnualList.Names.CustomerCode]);
            item.CustomerName = DbConverter.ToString(row[VatAnnualList.Names.CustomerName]);
            item.CustomerVatCountryCode = DbConverter.ToString(row[VatAnnualList.Names.CustomerVatCountryCode]);
            item.CustomerVatNumber = DbConverter.ToString(row[VatAnnualList.Names.CustomerVatNumber]);
            // CustomerTurnover and CustomerVatAmount use the non-nullable decimal converter, while
            // CustomerTurnover2 and CustomerVatAmount2 use the nullable one, so only those two may
            // be empty.
            item.CustomerTurnover = DbConverter.ToDecimal(row[VatAnnualList.Names.CustomerTurnover]);
            item.CustomerTurnover2 = DbConverter.ToDecimalNullable(row[VatAnnualList.Names.CustomerTurnover2]);
            item.CustomerVatAmount = DbConverter.ToDecimal(row[VatAnnualList.Names.CustomerVatAmount]);
            item.CustomerVatAmount2 = DbConverter.ToDecimalNullable(row[VatAnnualList.Names.CustomerVatAmount2]);
            // IsAddedByUser is copied from the row as stored; nothing here sets it from context.
            item.IsAddedByUser = DbConverter.ToBool(row[VatAnnualList.Names.IsAddedByUser]);
            item.EndBinding();
            return item;
        }
    }
}
