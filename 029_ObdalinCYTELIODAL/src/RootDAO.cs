/*
 * Turns a DataRow into a Root object, copying Code, Name, the two DBOrigVersion and DBCurrVersion
 * strings and the Id.
 */
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class RootDAO : BaseDAO<Root>
    {
        protected override Root GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is passed to the base implementation.
            if (row == null) return base.GetObject(null, state);

            Root retVal = new Root();

            retVal.BeginBinding(state);

            // DBOrigVersion and DBCurrVersion are read as strings, not numbers.
            retVal.Code = DbConverter.ToString(row[Root.Names.Code]);
            retVal.Name = DbConverter.ToString(row[Root.Names.Name]);
            retVal.DBOrigVersion = DbConverter.ToString(row[Root.Names.DBOrigVersion]);
            retVal.DBCurrVersion = DbConverter.ToString(row[Root.Names.DBCurrVersion]);
            retVal.Id = DbConverter.ToGuid(row[Root.Names.Id]);

            retVal.EndBinding();

            return retVal;
        }
    }
}
