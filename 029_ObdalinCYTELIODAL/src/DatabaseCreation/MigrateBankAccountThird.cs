/*
 * Stores the connection string it is given; Perform, the only method, is empty, so a call neither
 * reads that string nor touches any database.
 */
using log4net;
using System.Data.SqlClient;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.DTO;
using Obdalin.CYTELIO.OM.Accounting;
using System.Data.Common;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    class MigrateBankAccountThird
    {
        private string _tmp_conn_string;

        internal MigrateBankAccountThird(string conn)
        {
            _tmp_conn_string = conn;
        }

        #region SYS_AUXILIARY(ACC)

        internal void Perform()
        {
        }

        #endregion

    }
}
