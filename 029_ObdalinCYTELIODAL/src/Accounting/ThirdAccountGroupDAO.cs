/*
 * Maps a row into a ThirdAccountGroup. A null row goes to the base class; otherwise the audit
 * columns, Code, Name and an InputType enum are set between BeginBinding and EndBinding.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class ThirdAccountGroupDAO : BaseDAO<ThirdAccountGroup>
    {
        protected override ThirdAccountGroup GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            ThirdAccountGroup item = new ThirdAccountGroup();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[ThirdAccountGroup.Names.Id]);
            item.Version = DbConverter.ToInt32(row[ThirdAccountGroup.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[ThirdAccountGroup.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[ThirdAccountGroup.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[ThirdAccountGroup.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[ThirdAccountGroup.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[ThirdAccountGroup.Names.Folder_Id]);
            item.Code = DbConverter.ToString(row[ThirdAccountGroup.Names.Code]);
            item.Name = DbConverter.ToString(row[ThirdAccountGroup.Names.Name]);
            // The raw column value is first turned into text with Convert.ToString, so
            // ToEnum<InputOperationType> receives the value's string form rather than the object
            // read from the row. It is the only field here not converted directly by a single
            // DbConverter call.
            item.InputType = DbConverter.ToEnum<InputOperationType>(Convert.ToString(row[ThirdAccountGroup.Names.InputType]));
            item.EndBinding();
            return item;
        }      
    }
}
