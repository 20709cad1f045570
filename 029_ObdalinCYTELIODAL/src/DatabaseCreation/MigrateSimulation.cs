/*
 * Removes simulated journal entries from a migration source database. Perform walks the numbered
 * journal tables dbk_01, dbk_02 and so on and reads the simulated journal ids from each with
 * GetSimulation. At the first table that has any, it deletes those journal rows and then the act
 * rows whose DBKCODE matches one of the ids. The ids must be read before DeleteSimulation runs,
 * because that delete removes the rows they come from.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.DTO;
using Obdalin.CYTELIO.OM.Accounting;
using System.Data.Common;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    class MigrateSimulation
    {
        /// <summary>
        /// Every query and delete in this class uses this connection string.
        /// </summary>
        private string _tmp_conn_string;
        private const string DBK = "dbk";

        internal MigrateSimulation(string conn)
        {
            _tmp_conn_string = conn;
        }

        #region DBK

        internal void Perform()
        {
            string tableName = string.Empty;

            // Tries at most 99 tables and stops at the first number whose table is missing, so if
            // dbk_03 is absent, dbk_04 and later are never checked.
            for (int i = 1; i < 100; i++)
            {
                tableName = CreateName(i);

                if (!DatabaseUtility.TableExists(_tmp_conn_string, tableName, "dbo"))
                    break;

                var lstSimu = GetSimulation(tableName);

                // Only the first table that holds simulated journals is cleaned, because the loop
                // breaks right after it; tables with none are passed over.
                if (!lstSimu.IsNullOrEmpty())
                {
                    DeleteSimulation(tableName);

                    DeleteTransactions(lstSimu);
                    break;
                }
            }
        }

        /// <summary>
        /// Pads numbers below 10 with a zero: 7 gives "dbk_07" and 12 gives "dbk_12".
        /// </summary>
        private string CreateName(int i)
        {
            if (i < 10)
                return string.Format("{0}_0{1}", DBK, i);

            return string.Format("{0}_{1}", DBK, i);
        }

        /// <summary>
        /// Returns the distinct DBKID values of simulated journals (DBKTYPE 5, DBKTYPE2 6), with
        /// leading and trailing spaces removed; null or blank ids are skipped.
        /// </summary>
        private List<string> GetSimulation(string table)
        {
            List<string> lstDBK = new List<string>();

            const string SQL_COMMAND = "SELECT [DBKID] FROM ";
            string sqlComm = SQL_COMMAND + table;
            sqlComm += " WHERE [DBKTYPE] = 5 AND [DBKTYPE2] = 6";

            using (System.Data.SqlClient.SqlConnection dbConnection = new System.Data.SqlClient.SqlConnection(_tmp_conn_string))
            {
                dbConnection.Open();
                using (SqlCommand sqlCommand = new SqlCommand(sqlComm, dbConnection))
                {
                    sqlCommand.CommandType = System.Data.CommandType.Text;
                    sqlCommand.CommandTimeout = Constants.COMMAND_TIMEOUT;

                    using (SqlDataReader dr = sqlCommand.ExecuteReader())
                    {
                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                // Removing only edge spaces, so " A B " is kept as "A B", matching
                                // the trimmed DBKCODE.
                                var code = dr.IsDBNull(0) ? string.Empty : dr.GetString(0).Trim(' ');

                                if (!string.IsNullOrEmpty(code) && !lstDBK.Contains(code))
                                {
                                    lstDBK.Add(code);
                                }
                            }
                        }
                    }
                }
            }

            return lstDBK;
        }

        /// <summary>
        /// Uses the same DBKTYPE 5 and DBKTYPE2 6 filter that GetSimulation reads, so it removes
        /// the rows whose ids were just collected.
        /// </summary>
        private void DeleteSimulation(string table)
        {
            string sqlComm = string.Format("DELETE {0} WHERE [DBKTYPE] = 5 AND [DBKTYPE2] = 6", table);

            DatabaseUtility.ExecuteSQLCommand(_tmp_conn_string, new SqlCommand(sqlComm));
        }

        /// <summary>
        /// Perform calls this only with a non-empty list, so the IN list always has at least one
        /// value.
        /// </summary>
        private void DeleteTransactions(List<string> simulation)
        {
            // Codes are trimmed on both sides in SQL to match the trimmed ids returned by
            // GetSimulation.
            const string SQL_COMMAND = "DELETE [act] WHERE [DBKTYPE] = 5 AND RTRIM(LTRIM([DBKCODE])) IN (";
            string strInCommand = string.Empty;

            foreach (var sim in simulation)
            {
                // Single quotes are doubled so each id stays one SQL string literal: ids A and O'B
                // give IN ('A','O''B') once the trailing comma is trimmed.
                strInCommand += string.Format("'{0}',", sim.Replace("'", "''"));
            }

            strInCommand = strInCommand.TrimEnd(',');
            strInCommand += ")";

            string sqlComm = SQL_COMMAND + strInCommand;

            DatabaseUtility.ExecuteSQLCommand(_tmp_conn_string, new SqlCommand(sqlComm));
        }

        #endregion

    }
}
