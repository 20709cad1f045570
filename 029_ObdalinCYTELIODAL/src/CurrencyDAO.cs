/*
 * Maps one data row onto a new Currency, converting each column named in Currency.Names with
 * DbConverter inside the BeginBinding and EndBinding pair. A null row is passed on to the base
 * class GetObject together with its state.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class CurrencyDAO : BaseDAO<Currency>
    {
        protected override Currency GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            Currency result = new Currency();

            result.BeginBinding(state);

            result.Id = DbConverter.ToGuid(row[Currency.Names.Id]);
            result.Version = DbConverter.ToInt32(row[Currency.Names.Version]);
            result.Modified = DbConverter.ToDateTimeNullable(row[Currency.Names.Modified]);
            result.ModifiedBy = DbConverter.ToGuid(row[Currency.Names.ModifiedBy]);
            result.Created = DbConverter.ToDateTimeNullable(row[Currency.Names.Created]);
            result.CreatedBy = DbConverter.ToGuid(row[Currency.Names.CreatedBy]);
            result.Folder_Id = DbConverter.ToGuid(row[Currency.Names.Folder_Id]);
            result.Code = DbConverter.ToString(row[Currency.Names.Code]);
            result.CodeISO = DbConverter.ToString(row[Currency.Names.CodeISO]);
            result.Name = DbConverter.ToString(row[Currency.Names.Name]);
            // NumberOfDecimals, Rate and RateDate all use nullable converters, so a currency can
            // carry no stored rate, rate date or decimal count.
            result.NumberOfDecimals = DbConverter.ToInt16Nullable(row[Currency.Names.NumberOfDecimals]);
            result.Rate = DbConverter.ToDecimalNullable(row[Currency.Names.Rate]);
            result.RateDate = DbConverter.ToDateTimeNullable(row[Currency.Names.RateDate]);
            // IsRateInverse and IsLinkedToTransaction are bool flags read with ToBool, the same
            // converter used for the other flags.
            result.IsRateInverse = DbConverter.ToBool(row[Currency.Names.IsRateInverse]);
            result.IsLinkedToTransaction = DbConverter.ToBool(row[Currency.Names.IsLinkedToTransaction]);


            result.EndBinding();

            return result;
        }
    }
}
