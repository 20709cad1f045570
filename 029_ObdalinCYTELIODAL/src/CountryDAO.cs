/*
 * Builds a Country from one data row, reading each column named in Country.Names through the
 * DbConverter method for its type. All assignments are placed between BeginBinding and EndBinding,
 * and a null row is left to the base class GetObject.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class CountryDAO : BaseDAO<Country>
    {
        protected override Country GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            Country result = new Country();

            result.BeginBinding(state);

            result.Id = DbConverter.ToGuid(row[Country.Names.Id]);
            result.Version = DbConverter.ToInt32(row[Country.Names.Version]);
            result.Modified = DbConverter.ToDateTimeNullable(row[Country.Names.Modified]);
            result.ModifiedBy = DbConverter.ToGuid(row[Country.Names.ModifiedBy]);
            result.Created = DbConverter.ToDateTimeNullable(row[Country.Names.Created]);
            result.CreatedBy = DbConverter.ToGuid(row[Country.Names.CreatedBy]);
            result.Folder_Id = DbConverter.ToGuid(row[Country.Names.Folder_Id]);
            result.Code = DbConverter.ToString(row[Country.Names.Code]);
            result.Name = DbConverter.ToString(row[Country.Names.Name]);
            result.PhoneCode = DbConverter.ToString(row[Country.Names.PhoneCode]);
            // IsCountry is read as a bool, while EUEntryDate uses the nullable date converter, so
            // a country can have no EU entry date.
            result.IsCountry = DbConverter.ToBool(row[Country.Names.IsCountry]);
            result.EUEntryDate = DbConverter.ToDateTimeNullable(row[Country.Names.EUEntryDate]);
            // VatNumberMask and Country281 are copied as strings with no further checks.
            result.VatNumberMask = DbConverter.ToString(row[Country.Names.VatNumberMask]);
            result.Country281 = DbConverter.ToString(row[Country.Names.Country281]);


            result.EndBinding();

            return result;
        }
    }
}
