/*
 * Builds a Brand from a data row for BaseDAO, delegating a null row to the base class and
 * otherwise copying each column into a new Brand inside a binding scope opened with the caller's
 * ResultState.
 */
namespace Obdalin.CYTELIO.DAL.Logistics
{
	using System;
	using Obdalin.CYTELIO.OM;

	using Obdalin.CYTELIO.OM.Logistics;

	
	
	public class BrandDAO : BaseDAO<Brand>
	{
		protected override Brand GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Brand t = new Brand();
			// Properties are set only after BeginBinding and before EndBinding, so a new column
			// mapping must go between these two calls.
			t.BeginBinding(state);

			t.Id = DbConverter.ToGuid(row[Brand.Names.Id]);
			t.Version = DbConverter.ToInt32(row[Brand.Names.Version]);
			t.Modified = DbConverter.ToDateTimeNullable(row[Brand.Names.Modified]);
			t.ModifiedBy = DbConverter.ToGuid(row[Brand.Names.ModifiedBy]);
			t.Created = DbConverter.ToDateTimeNullable(row[Brand.Names.Created]);
			t.CreatedBy = DbConverter.ToGuid(row[Brand.Names.CreatedBy]);
			t.Folder_Id = DbConverter.ToGuid(row[Brand.Names.Folder_Id]);
			t.Code = DbConverter.ToString(row[Brand.Names.Code]);
			t.Name = DbConverter.ToString(row[Brand.Names.Name]);
			t.IsHidden = DbConverter.ToBool(row[Brand.Names.IsHidden]);
			t.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Brand.Names.MemoType]));
			t.Memo = DbConverter.ToString(row[Brand.Names.Memo]);
			t.EndBinding();
			return t;
		}
	}
}
