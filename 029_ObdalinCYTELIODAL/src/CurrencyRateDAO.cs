/*
 * Builds a CurrencyRate from one data row, reading each column named in CurrencyRate.Names through
 * DbConverter between BeginBinding and EndBinding. A null row goes to the base class GetObject.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class CurrencyRateDAO : BaseDAO<CurrencyRate>
    {
        protected override CurrencyRate GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            CurrencyRate result = new CurrencyRate();

            result.BeginBinding(state);

            result.Id = DbConverter.ToGuid(row[CurrencyRate.Names.Id]);
            result.Version = DbConverter.ToInt32(row[CurrencyRate.Names.Version]);
            result.Modified = DbConverter.ToDateTimeNullable(row[CurrencyRate.Names.Modified]);
            result.ModifiedBy = DbConverter.ToGuid(row[CurrencyRate.Names.ModifiedBy]);
            result.Created = DbConverter.ToDateTimeNullable(row[CurrencyRate.Names.Created]);
            result.CreatedBy = DbConverter.ToGuid(row[CurrencyRate.Names.CreatedBy]);
            result.Folder_Id = DbConverter.ToGuid(row[CurrencyRate.Names.Folder_Id]);
            // Currency_Id and RefCurrency_Id hold two currency ids; only the ids are read here,
            // not the currency records.
            result.Currency_Id = DbConverter.ToGuid(row[CurrencyRate.Names.Currency_Id]);
            result.RefCurrency_Id = DbConverter.ToGuid(row[CurrencyRate.Names.RefCurrency_Id]);
            // ValidFrom and Rate use non-nullable converters, while ValidTo is nullable, so a rate
            // can have a start date and a value with no end date.
            result.ValidFrom = DbConverter.ToDateTime(row[CurrencyRate.Names.ValidFrom]);
            result.ValidTo = DbConverter.ToDateTimeNullable(row[CurrencyRate.Names.ValidTo]);
            result.Rate = DbConverter.ToDecimal(row[CurrencyRate.Names.Rate]);


            result.EndBinding();

            return result;
        }
    }
}
