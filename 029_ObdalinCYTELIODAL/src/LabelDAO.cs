/*
 * Maps one DataRow to a new Label for BaseDAO, leaving null rows to the base class and copying the
 * id, version, audit, code and flag columns through DbConverter between BeginBinding and
 * EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class LabelDAO : BaseDAO<Label>
	{
		protected override  Label GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			Label item = new Label();
			item.BeginBinding(state);
			item.Id = DbConverter.ToGuid(row[Label.Names.Id]);
			item.Version = DbConverter.ToInt32(row[Label.Names.Version]);
			item.Modified = DbConverter.ToDateTimeNullable(row[Label.Names.Modified]);
			item.ModifiedBy = DbConverter.ToGuid(row[Label.Names.ModifiedBy]);
			item.Created = DbConverter.ToDateTimeNullable(row[Label.Names.Created]);
			item.CreatedBy = DbConverter.ToGuid(row[Label.Names.CreatedBy]);
			item.Code = DbConverter.ToString(row[Label.Names.Code]);
			item.Active = DbConverter.ToBool(row[Label.Names.Active]);
			item.IsLocked = DbConverter.ToBool(row[Label.Names.IsLocked]);
			// EndBinding must come after the last column copy, so new mappings belong above it.
			item.EndBinding();
			return item;
		}


	}
}
