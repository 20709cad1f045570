/*
 * Reads the primary or alternative language of a named database. Each method points the DAL
 * engine's shared connection at that database, activates it for a single BmLanguage call, and
 * deactivates it in a finally block, so it is switched off even when the lookup throws.
 */
using System.Data.OleDb;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    #region CreateFolder


    public class CreateFolder
    {
        /// <summary>
        /// The connection must be set before it is activated, and the language is read while it is
        /// active.
        /// </summary>
        public static Language GetPrimaryLanguage(string dbname)
        {
            DALEngine.CurrentContext.SetSharedConnection(dbname);
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            try
            {
                return BmLanguage.GetPrimaryLanguage();
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }
        public static Language GetAlternativeLanguage(string dbname)
        {
            DALEngine.CurrentContext.SetSharedConnection(dbname);
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            try
            {
                return BmLanguage.GetAlternativeLanguage();
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

    }
    #endregion
}
