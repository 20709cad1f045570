/*
 * Maps one DataRow to a new IntrastatCommodity for BaseDAO, which routes row conversion through
 * the overridden GetObject. Columns are looked up by the names in IntrastatCommodity.Names and
 * converted with DbConverter, all between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class IntrastatCommodityDAO : BaseDAO<IntrastatCommodity>
	{
		protected override IntrastatCommodity GetObject(DataRow row, ResultState state)
		{
			// A null row goes to the base implementation, so the base class decides what an absent
			// row yields.
			if (row == null)
				return base.GetObject(null, state);

			IntrastatCommodity item = new IntrastatCommodity();
			item.BeginBinding(state);
			// The DataRow indexer throws ArgumentException for a column name missing from the
			// row's table, so the query must select every column read below.
			item.Id = DbConverter.ToGuid(row[IntrastatCommodity.Names.Id]);
			item.Version = DbConverter.ToInt32(row[IntrastatCommodity.Names.Version]);
			item.Created = DbConverter.ToDateTimeNullable(row[IntrastatCommodity.Names.Created]);
			item.CreatedBy = DbConverter.ToGuid(row[IntrastatCommodity.Names.CreatedBy]);
			item.Modified = DbConverter.ToDateTimeNullable(row[IntrastatCommodity.Names.Modified]);
			item.ModifiedBy = DbConverter.ToGuid(row[IntrastatCommodity.Names.ModifiedBy]);
			item.Code = DbConverter.ToString(row[IntrastatCommodity.Names.Code]);
			item.NameEn = DbConverter.ToString(row[IntrastatCommodity.Names.NameEn]);
			item.NameFr = DbConverter.ToString(row[IntrastatCommodity.Names.NameFr]);
			item.NameNl = DbConverter.ToString(row[IntrastatCommodity.Names.NameNl]);
			item.NameDe = DbConverter.ToString(row[IntrastatCommodity.Names.NameDe]);
			item.Unit = DbConverter.ToString(row[IntrastatCommodity.Names.Unit]);
			item.WeightOptional = DbConverter.ToBool(row[IntrastatCommodity.Names.WeightOptional]);
			item.UntilYear = DbConverter.ToInt32Nullable(row[IntrastatCommodity.Names.UntilYear]);
			item.NewCode = DbConverter.ToString(row[IntrastatCommodity.Names.NewCode]);
			item.BeginYear = DbConverter.ToInt32Nullable(row[IntrastatCommodity.Names.BeginYear]);
			item.EndBinding();
			return item;
		}


	}
}
