/*
 * Converts a database row into a Root object. A Root carries server and code/name identifiers,
 * database name and version strings, an upgrade lock flag and a binary configuration. A null row
 * is handed back to the base implementation. Otherwise the columns are bound between BeginBinding
 * and EndBinding.
 */
using System.Data;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class RootDAO : BaseGlobalDAO<Root>
    {
        /// <summary>
        /// ResultState is written with its full name because only Obdalin.CYTELIO.OM.Global is
        /// imported here.
        /// </summary>
        protected override Root GetObject(DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            Root r = new Root();
            r.BeginBinding(state);
            r.Id = DbConverter.ToGuid(row[Root.Names.Id]);
            r.Version = DbConverter.ToInt32(row[Root.Names.Version]);
            r.Modified = DbConverter.ToDateTimeNullable(row[Root.Names.Modified]);
            r.ModifiedBy = DbConverter.ToGuid(row[Root.Names.ModifiedBy]);
            r.Created = DbConverter.ToDateTimeNullable(row[Root.Names.Created]);
            r.CreatedBy = DbConverter.ToGuid(row[Root.Names.CreatedBy]);
            r.Deleted = DbConverter.ToBool(row[Root.Names.Deleted]);
            r.Server_Id = DbConverter.ToGuid(row[Root.Names.Server_Id]);
            r.Code = DbConverter.ToString(row[Root.Names.Code]);
            r.Name = DbConverter.ToString(row[Root.Names.Name]);
			r.DBName = DbConverter.ToString(row[Root.Names.DBName]);
			// The original and current database versions are kept as strings exactly as stored,
			// and they are not parsed.
			r.DBOrigVersion = DbConverter.ToString(row[Root.Names.DBOrigVersion]);
			r.DBCurrVersion = DbConverter.ToString(row[Root.Names.DBCurrVersion]);
			r.IsUpgradeLocked = DbConverter.ToBool(row[Root.Names.IsUpgradeLocked]);
			// Configuration is read as a raw byte array, and nothing in this method interprets it.
			r.Configuration = DbConverter.ToByteArray(row[Root.Names.Configuration]);

			r.EndBinding();
            return r;
        }
    }
}
