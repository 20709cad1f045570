/*
 * Turns a DataRow into a Zip object: the record header, the folder and country Guids, and the Code
 * and Name strings.
 */
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class ZipDAO : BaseDAO<Zip>
	{
		protected override Zip GetObject(System.Data.DataRow row, ResultState state)
		{
			// A null row is passed to the base implementation.
			if (row == null) return base.GetObject(null, state);

			Zip retVal = new Zip();

		// Ten columns are read inside the binding bracket. A missing column name makes the DataRow
		// indexer throw before EndBinding.
		retVal.BeginBinding(state);

		retVal.Id = DbConverter.ToGuid(row[Zip.Names.Id]);
		retVal.Version = DbConverter.ToInt32(row[Zip.Names.Version]);
		retVal.Modified = DbConverter.ToDateTimeNullable(row[Zip.Names.Modified]);
		retVal.ModifiedBy = DbConverter.ToGuid(row[Zip.Names.ModifiedBy]);
		retVal.Created = DbConverter.ToDateTimeNullable(row[Zip.Names.Created]);
		retVal.CreatedBy = DbConverter.ToGuid(row[Zip.Names.CreatedBy]);
		retVal.Folder_Id = DbConverter.ToGuid(row[Zip.Names.Folder_Id]);
		// Country_Id is stored as a Guid key only, and the country itself is not loaded.
		retVal.Country_Id = DbConverter.ToGuid(row[Zip.Names.Country_Id]);
		retVal.Code = DbConverter.ToString(row[Zip.Names.Code]);
		retVal.Name = DbConverter.ToString(row[Zip.Names.Name]);

		retVal.EndBinding();

			return retVal;
		}
	}
}
