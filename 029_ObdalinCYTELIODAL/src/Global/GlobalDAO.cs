/*
 * Loads Global records from data rows and saves them through the inherited base DAO. The save
 * wrapper turns on the DALEngine default-session flag for exactly the length of the base save
 * call. The row mapper reads four columns by the names held in Global.Names.
 */
using System.Data;
using System.ComponentModel;
using System.Security.Cryptography;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	/// <summary>
	/// Description résumée de GlobalDAO.
	/// </summary>
	public class GlobalDAO:BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.Global>
	{
        /// <summary>
        /// Saves the global record using the default session.
        /// </summary>
        /// <param name="global"></param>
        internal void SaveOrUpdateCommit(Obdalin.CYTELIO.OM.Global.Global global)
        {
            // The flag is set before the try block, so every path out of the base save passes
            // through the reset below.
            DALEngine.UseDefaultSession = true;
            try
            {
                base.SaveOrUpdateCommit(global);
            }
            finally
            {
                // The finally block resets the flag even when the save throws.
                DALEngine.UseDefaultSession = false;
            }
        }

        protected override Obdalin.CYTELIO.OM.Global.Global GetObject(DataRow row, ResultState state)
        {
            // A null row is handed to the base implementation instead of building an empty Global
            // here.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.Global newObj = new Obdalin.CYTELIO.OM.Global.Global();
            // All four column assignments sit between BeginBinding with the caller's state and
            // EndBinding, which closes the bracket before the object is returned.
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Global.Names.Id]);
            newObj.DBOrigVersion = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Global.Names.DBOrigVersion]);
            newObj.DBCurrVersion = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Global.Names.DBCurrVersion]);
            newObj.IsUpgradeLocked = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Global.Global.Names.IsUpgradeLocked]);

            newObj.EndBinding();
            return newObj;
        }


	}
}
