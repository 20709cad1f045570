/*
 * Maps a row into a GLAccount_BookYear link object holding only its Id, BookYear_Id and
 * GLAccount_Id; unlike most DAOs here, it reads no Version or audit columns.
 */
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccount_BookYearDAO : BaseDAO<GLAccount_BookYear>
    {
        protected override GLAccount_BookYear GetObject(DataRow row, ResultState state)
        {
            // A null row is handed to the base class unchanged.
            if (row == null) return base.GetObject(null, state);
            GLAccount_BookYear item = new GLAccount_BookYear();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[GLAccount_BookYear.Names.Id]);
            item.BookYear_Id = DbConverter.ToGuid(row[GLAccount_BookYear.Names.BookYear_Id]);
            item.GLAccount_Id = DbConverter.ToGuid(row[GLAccount_BookYear.Names.GLAccount_Id]);
            item.EndBinding();
            return item;
        }      
    }
}
