/*
 * Builds an IntrastatDetail from one DataRow for BaseDAO. Null rows are deferred to the base
 * class; otherwise each named column is copied through DbConverter inside a BeginBinding and
 * EndBinding bracket.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class IntrastatDetailDAO : BaseDAO<IntrastatDetail>
	{
		protected override IntrastatDetail GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			IntrastatDetail item = new IntrastatDetail();
			// The caller's ResultState is passed to BeginBinding before any property is set, and
			// EndBinding closes the bracket once all columns are copied, so new mappings belong
			// between the two.
			item.BeginBinding(state);
			item.Id = DbConverter.ToGuid(row[IntrastatDetail.Names.Id]);
			item.Version = DbConverter.ToInt32(row[IntrastatDetail.Names.Version]);
			item.Created = DbConverter.ToDateTimeNullable(row[IntrastatDetail.Names.Created]);
			item.CreatedBy = DbConverter.ToGuid(row[IntrastatDetail.Names.CreatedBy]);
			item.Modified = DbConverter.ToDateTimeNullable(row[IntrastatDetail.Names.Modified]);
			item.ModifiedBy = DbConverter.ToGuid(row[IntrastatDetail.Names.ModifiedBy]);
			item.RowNumber = DbConverter.ToInt32(row[IntrastatDetail.Names.RowNumber]);
			item.IntrastatHeader_Id = DbConverter.ToGuid(row[IntrastatDetail.Names.IntrastatHeader_Id]);
			item.CommodityCode = DbConverter.ToString(row[IntrastatDetail.Names.CommodityCode]);
			// Value, Weight and Quantity all go through ToDecimal, the non-nullable converter.
			item.Value = DbConverter.ToDecimal(row[IntrastatDetail.Names.Value]);
			item.Weight = DbConverter.ToDecimal(row[IntrastatDetail.Names.Weight]);
			item.Quantity = DbConverter.ToDecimal(row[IntrastatDetail.Names.Quantity]);
			item.CountryOrigin_Id = DbConverter.ToGuid(row[IntrastatDetail.Names.CountryOrigin_Id]);
			item.EndBinding();
			return item;
		}


	}
}
