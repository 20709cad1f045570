/*
 * Converts one DataRow into an IntrastatHeader for BaseDAO's overridden GetObject. A null row is
 * left to the base class; otherwise a new object is bound with the caller's ResultState, filled
 * column by column through DbConverter using IntrastatHeader.Names, and closed with EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class IntrastatHeaderDAO : BaseDAO<IntrastatHeader>
	{
		protected override IntrastatHeader GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			IntrastatHeader item = new IntrastatHeader();
			item.BeginBinding(state);
			item.Id = DbConverter.ToGuid(row[IntrastatHeader.Names.Id]);
			item.Version = DbConverter.ToInt32(row[IntrastatHeader.Names.Version]);
			item.Created = DbConverter.ToDateTimeNullable(row[IntrastatHeader.Names.Created]);
			item.CreatedBy = DbConverter.ToGuid(row[IntrastatHeader.Names.CreatedBy]);
			item.Modified = DbConverter.ToDateTimeNullable(row[IntrastatHeader.Names.Modified]);
			item.ModifiedBy = DbConverter.ToGuid(row[IntrastatHeader.Names.ModifiedBy]);
			item.GLTransHeader_Id = DbConverter.ToGuid(row[IntrastatHeader.Names.GLTransHeader_Id]);
			item.Flow = DbConverter.ToString(row[IntrastatHeader.Names.Flow]);
			item.Year = DbConverter.ToInt32(row[IntrastatHeader.Names.Year]);
			item.Month = DbConverter.ToInt32(row[IntrastatHeader.Names.Month]);
			item.Journal = DbConverter.ToString(row[IntrastatHeader.Names.Journal]);
			// Number is read with the 64-bit nullable converter, the only Int64 mapping in this
			// method.
			item.Number = DbConverter.ToInt64Nullable(row[IntrastatHeader.Names.Number]);
			item.ThirdPartyCode = DbConverter.ToString(row[IntrastatHeader.Names.ThirdPartyCode]);
			item.CountryCode = DbConverter.ToString(row[IntrastatHeader.Names.CountryCode]);
			// Transaction and Region use ToInt16 while Transport uses ToInt16Nullable; the
			// converter picked must match each property's declared type for the assignment to
			// compile.
			item.Transaction = DbConverter.ToInt16(row[IntrastatHeader.Names.Transaction]);
			item.Region = DbConverter.ToInt16(row[IntrastatHeader.Names.Region]);
			item.Transport = DbConverter.ToInt16Nullable(row[IntrastatHeader.Names.Transport]);
			item.Incoterm = DbConverter.ToString(row[IntrastatHeader.Names.Incoterm]);
			item.EndBinding();
			return item;
		}


	}
}
