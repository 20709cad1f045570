/*
 * Maps one database row to a GLAccount_Name object by overriding GetObject from the generic base
 * data-access class. A null row is passed to the base implementation. Otherwise the object is
 * filled between BeginBinding and EndBinding, with each column read by its name from
 * GLAccount_Name.Names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccount_NameDAO : BaseDAO<GLAccount_Name>
    {
        protected override GLAccount_Name GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);
            GLAccount_Name o = new GLAccount_Name();

			o.BeginBinding(state);
			o.Id = DbConverter.ToGuid(row[GLAccount_Name.Names.Id]);
			o.Version = DbConverter.ToInt32(row[GLAccount_Name.Names.Version]);
			o.Modified = DbConverter.ToDateTimeNullable(row[GLAccount_Name.Names.Modified]);
			o.ModifiedBy = DbConverter.ToGuid(row[GLAccount_Name.Names.ModifiedBy]);
			o.Created = DbConverter.ToDateTimeNullable(row[GLAccount_Name.Names.Created]);
			o.CreatedBy = DbConverter.ToGuid(row[GLAccount_Name.Names.CreatedBy]);
			o.Folder_Id = DbConverter.ToGuid(row[GLAccount_Name.Names.Folder_Id]);
			o.GLAccount_Id = DbConverter.ToGuid(row[GLAccount_Name.Names.GLAccount_Id]);
			o.BookYear_Id = DbConverter.ToGuid(row[GLAccount_Name.Names.BookYear_Id]);
			// Language_Code and Name are the only columns read with the string conversion; the
			// others are identifiers, a version number and timestamps.
			o.Language_Code = DbConverter.ToString(row[GLAccount_Name.Names.Language_Code]);
			o.Name = DbConverter.ToString(row[GLAccount_Name.Names.Name]);
            o.EndBinding();
            return o;
        }
	}
}
