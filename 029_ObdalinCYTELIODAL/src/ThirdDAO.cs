using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class ThirdDAO : BaseDAO<Third>
	{
		/// <summary>
		/// Turns a DataRow into a Third object: the record header, five reference Guids and four
		/// string fields.
		/// </summary>
		protected override Third GetObject(System.Data.DataRow row, ResultState state)
		{
			// A null row is passed to the base implementation.
			if (row == null) return base.GetObject(null, state);

			Third retVal = new Third();

		// There are 15 columns in all. Each name must exist in the row's table, because the
		// DataRow string indexer throws otherwise.
		retVal.BeginBinding(state);

		retVal.Id = DbConverter.ToGuid(row[Third.Names.Id]);
		// Version uses ToInt32. Modified and Created use the nullable date converter.
		retVal.Version = DbConverter.ToInt32(row[Third.Names.Version]);
		retVal.Modified = DbConverter.ToDateTimeNullable(row[Third.Names.Modified]);
		retVal.ModifiedBy = DbConverter.ToGuid(row[Third.Names.ModifiedBy]);
		retVal.Created = DbConverter.ToDateTimeNullable(row[Third.Names.Created]);
		retVal.CreatedBy = DbConverter.ToGuid(row[Third.Names.CreatedBy]);
		retVal.Folder_Id = DbConverter.ToGuid(row[Third.Names.Folder_Id]);
		// Civility, VAT country, language and currency are kept as Guid keys, not loaded objects.
		retVal.ThirdCivility_Id = DbConverter.ToGuid(row[Third.Names.ThirdCivility_Id]);
		retVal.VatCountry_Id = DbConverter.ToGuid(row[Third.Names.VatCountry_Id]);
		retVal.Language_Id = DbConverter.ToGuid(row[Third.Names.Language_Id]);
		retVal.Currency_Id = DbConverter.ToGuid(row[Third.Names.Currency_Id]);
		// Code, Name, VatNumber and WebSite are copied as strings, with no validation.
		retVal.Code = DbConverter.ToString(row[Third.Names.Code]);
		retVal.Name = DbConverter.ToString(row[Third.Names.Name]);
		retVal.VatNumber = DbConverter.ToString(row[Third.Names.VatNumber]);
		retVal.WebSite = DbConverter.ToString(row[Third.Names.WebSite]);

		retVal.EndBinding();

			return retVal;
		}
	}
}
