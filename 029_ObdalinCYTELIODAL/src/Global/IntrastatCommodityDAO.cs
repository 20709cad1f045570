/*
 * Builds an IntrastatCommodity from one database row, or returns the base result when the row is
 * null. Columns are copied through DbConverter between BeginBinding and EndBinding. Each language
 * name column fills its own property.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
    using IntrastatCommodity = Obdalin.CYTELIO.OM.Global.IntrastatCommodity;
	public class IntrastatCommodityDAO : BaseGlobalDAO<IntrastatCommodity>
	{

		#region IInternalReadDAO

		protected override IntrastatCommodity GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			IntrastatCommodity intrastatCommodity = new IntrastatCommodity();
			intrastatCommodity.BeginBinding(state);
			intrastatCommodity.Id = DbConverter.ToGuid(row[IntrastatCommodity.Names.Id]);
			intrastatCommodity.Version = DbConverter.ToInt32(row[IntrastatCommodity.Names.Version]);
			intrastatCommodity.Code = DbConverter.ToString(row[IntrastatCommodity.Names.Code]);
			// The four name columns are read separately, with no fallback between languages.
			intrastatCommodity.NameEn = DbConverter.ToString(row[IntrastatCommodity.Names.NameEn]);
			intrastatCommodity.NameFr = DbConverter.ToString(row[IntrastatCommodity.Names.NameFr]);
			intrastatCommodity.NameNl = DbConverter.ToString(row[IntrastatCommodity.Names.NameNl]);
			intrastatCommodity.NameDe = DbConverter.ToString(row[IntrastatCommodity.Names.NameDe]);
			intrastatCommodity.Unit = DbConverter.ToString(row[IntrastatCommodity.Names.Unit]);
			// WeightOptional goes through ToBool.
			intrastatCommodity.WeightOptional = DbConverter.ToBool(row[IntrastatCommodity.Names.WeightOptional]);
			// UntilYear and BeginYear are nullable integers, while NewCode is read as a string.
			intrastatCommodity.UntilYear = DbConverter.ToInt32Nullable(row[IntrastatCommodity.Names.UntilYear]);
			intrastatCommodity.NewCode = DbConverter.ToString(row[IntrastatCommodity.Names.NewCode]);
			intrastatCommodity.BeginYear = DbConverter.ToInt32Nullable(row[IntrastatCommodity.Names.BeginYear]);
			intrastatCommodity.EndBinding();
			return intrastatCommodity;
		}

		#endregion

    }
}
