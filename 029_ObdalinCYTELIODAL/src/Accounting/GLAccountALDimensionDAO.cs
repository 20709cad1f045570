/*
 * Turns one database row into a GLAccountALDimension entity, while BaseDAO<GLAccountALDimension>
 * supplies the rest of the data-access work. The only override here, GetObject, copies each column
 * into its property by the names in GLAccountALDimension.Names. A null row goes back to the base
 * implementation and is not mapped here.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class GLAccountALDimensionDAO : BaseDAO<GLAccountALDimension>
	{
		 /// <summary>
		 /// A DataRow indexer throws when the column name is not in the result set, so every column
		 /// named here must be selected by the query that feeds this mapper. Quantity and Date use
		 /// the nullable converters, so an empty database value stays null rather than becoming a
		 /// number or date.
		 /// </summary>
		 protected override GLAccountALDimension GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);
        	GLAccountALDimension obj = new GLAccountALDimension();
        	// Every property is assigned between BeginBinding(state) and EndBinding. Put any new
        	// mapped column inside that pair.
        	obj.BeginBinding(state);
        	obj.Id = DbConverter.ToGuid(row[GLAccountALDimension.Names.Id]);
			obj.Version = DbConverter.ToInt32(row[GLAccountALDimension.Names.Version]);
			obj.Modified = DbConverter.ToDateTimeNullable(row[GLAccountALDimension.Names.Modified]);
			obj.ModifiedBy = DbConverter.ToGuid(row[GLAccountALDimension.Names.ModifiedBy]);
			obj.Created = DbConverter.ToDateTimeNullable(row[GLAccountALDimension.Names.Created]);
			obj.CreatedBy = DbConverter.ToGuid(row[GLAccountALDimension.Names.CreatedBy]);
			obj.Folder_Id = DbConverter.ToGuid(row[GLAccountALDimension.Names.Folder_Id]);
			obj.GLAccount_Id = DbConverter.ToGuid(row[GLAccountALDimension.Names.GLAccount_Id]);
			obj.ALDimension_Id = DbConverter.ToGuid(row[GLAccountALDimension.Names.ALDimension_Id]);
			obj.ALAccount_Id = DbConverter.ToGuid(row[GLAccountALDimension.Names.ALAccount_Id]);
			obj.Quantity = DbConverter.ToDecimalNullable(row[GLAccountALDimension.Names.Quantity]);
			obj.Date = DbConverter.ToDateTimeNullable(row[GLAccountALDimension.Names.Date]);
			obj.IsMandatory = DbConverter.ToBool(row[GLAccountALDimension.Names.IsMandatory]);
			obj.IsHidden = DbConverter.ToBool(row[GLAccountALDimension.Names.IsHidden]);
			obj.String = DbConverter.ToString(row[GLAccountALDimension.Names.String]);
            obj.EndBinding();
            return obj;
		}
		
		#region FillListMethods
		
		#endregion
	}
}
