/*
 * Checks a migration source database for data that would break the migration and returns each
 * problem as an MVO record. Validate runs three groups of checks in a fixed order: the numbered
 * dbk journal tables, then account central ids in acf, then duplicate ids per type in the table
 * named "table". The acf and table checks run only when ExistTable finds those tables in the dbo
 * schema. Each query opens its own connection from the stored connection string. The results of
 * all checks are concatenated, so an empty list means no check found a problem.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM.DTO;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    public class MigrationValidation
    {
        private string _conn_string;
        public MigrationValidation(string connectionString)
        {
            _conn_string = connectionString;
        }

        public List<MVO> Validate()
        {
            var result = new List<MVO>();

            // Results come out grouped in this order: dbk table names, then acf entries, then
            // table entries.
            result.AddRange(ValidateDBK());
            result.AddRange(ValidateACF());
            result.AddRange(ValidateTable());

            return result;
        }

        private List<MVO> ValidateACF()
        {
            List<MVO> result = new List<MVO>();

            // A source without an acf table produces no acf results rather than an error.
            if (ExistTable("acf"))
            {
                result.AddRange(ValidateACFNumberCentralId());
            }

            return result;
        }

        private List<MVO> ValidateACFNumberCentralId()
        {
            var result = new List<MVO>();
            List<string> lstCode = new List<string>();

            // The query leaves out rows whose CENTRALID is null or empty, so only accounts that
            // carry a central id are compared.
            const string SQL_COMMAND = "SELECT [NUMBER], [CENTRALID] FROM [acf] WHERE ISNULL([CENTRALID],'') <>''" +
                                        " ORDER BY [NUMBER]";

            using (System.Data.SqlClient.SqlConnection dbConnection = new System.Data.SqlClient.SqlConnection(this._conn_string))
            {
                dbConnection.Open();

                using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(SQL_COMMAND, dbConnection))
                {
                    sqlCommand.CommandType = System.Data.CommandType.Text;
                    sqlCommand.CommandTimeout = Constants.COMMAND_TIMEOUT;

                    using (System.Data.SqlClient.SqlDataReader dr = sqlCommand.ExecuteReader())
                    {
                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                // Every space is removed, not only the outer ones, so "12 34" and
                                // "1234" are treated as the same number.
                                var glCode = dr.IsDBNull(0) ? string.Empty : dr.GetString(0).Replace(" ", string.Empty);

                                // An account with a blank number is reported as BlankValue and
                                // skipped, so its central id is neither stored nor checked for
                                // duplication.
                                if (string.IsNullOrEmpty(glCode))
                                {
                                    MVO mvo = new MVO()
                                    {
                                        Table = "ACF",
                                        Column = "NUMBER",
                                        Value = string.Empty,
                                        ErrorType = MET.BlankValue,
                                        Description = "GLAccount code is blank",
                                    };

                                    result.Add(mvo);

                                    continue;
                                }

                                // Spaces are removed here as well, so "C 1" and "C1" count as the
                                // same central id.
                                var centralId = dr.IsDBNull(1) ? string.Empty : dr.GetString(1).Replace(" ", string.Empty);

                                // lstCode holds each central id the first time it is seen; any
                                // later match is a duplicate.
                                if (lstCode.Any(r => r == centralId))
                                {
                                    // Each duplicated value is reported once however often it
                                    // repeats: ids X, X, X give one Duplication entry for X.
                                    if (!result.Any(x => x.Value == centralId))
                                    {
                                        MVO mvo = new MVO()
                                        {
                                            Table = "ACF",
                                            Column = "CENTRALID",
                                            Value = centralId,
                                            ErrorType = MET.Duplication,
                                            Description = "Value does not allow duplication",
                                        };

                                        result.Add(mvo);
                                    }
                                }
                                else
                                {
                                    lstCode.Add(centralId);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        private List<MVO> ValidateTable()
        {
            List<MVO> result = new List<MVO>();

            // The three category checks run only when a table named "table" exists in dbo.
            if (ExistTable("table"))
            {
                result.AddRange(ValidateTableCivility());
                result.AddRange(ValidateTableSuplier());
                result.AddRange(ValidateTableCustomer());
            }

            return result;
        }

        /// <summary>
        /// Returns one Duplication entry for each TID that appears more than once among rows of the
        /// given TTYPE. TTYPE and TID are trimmed on both sides in SQL before grouping, so " 12"
        /// and "12" count as the same TID. The type is passed as a parameter.
        /// </summary>
        private List<MVO> ValidateTable(string type)
        {
            List<MVO> result = new List<MVO>();

            const string SQL_COMMAND = "SELECT RTRIM(LTRIM([TID]))" +
                                        " FROM [table] WHERE RTRIM(LTRIM([TTYPE]))=@p0 GROUP BY RTRIM(LTRIM([TID])) HAVING COUNT(*) > 1";

            using (System.Data.SqlClient.SqlConnection dbConnection = new System.Data.SqlClient.SqlConnection(this._conn_string))
            {
                dbConnection.Open();

                using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(SQL_COMMAND, dbConnection))
                {
                    sqlCommand.CommandType = System.Data.CommandType.Text;
                    sqlCommand.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    sqlCommand.Parameters.AddWithValue("p0", type);

                    using (System.Data.SqlClient.SqlDataReader dr = sqlCommand.ExecuteReader())
                    {
                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                // The reported value also has inner spaces removed.
                                var code = dr.IsDBNull(0) ? string.Empty : dr.GetString(0).Replace(" ", string.Empty);

                                MVO mvo = new MVO()
                                {
                                    Table = "table",
                                    Column = "TID",
                                    Value = code,
                                    ErrorType = MET.Duplication,
                                    Description = "Value does not allow duplication",
                                };

                                result.Add(mvo);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each of these three methods runs the duplicate TID check for one TTYPE value.
        /// </summary>
        private List<MVO> ValidateTableCivility()
        {
            return ValidateTable("CIVILITY");
        }

        private List<MVO> ValidateTableSuplier()
        {
            return ValidateTable("CATSUP");
        }

        private List<MVO> ValidateTableCustomer()
        {
            return ValidateTable("CATCUS");
        }

        /// <summary>
        /// Looks the name up in INFORMATION_SCHEMA.TABLES for the dbo schema only. The query
        /// returns one row holding 1 when the table exists and no row otherwise, and
        /// DbConverter.GetBool turns that scalar into the result.
        /// </summary>
        private bool ExistTable(string tableName)
        {
            const string SQL_COMMAND = "SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = @p0";
            var exists = false;

            using (System.Data.SqlClient.SqlConnection dbConnection = new System.Data.SqlClient.SqlConnection(this._conn_string))
            {
                dbConnection.Open();
                using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(SQL_COMMAND, dbConnection))
                {
                    sqlCommand.CommandType = System.Data.CommandType.Text;
                    sqlCommand.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    sqlCommand.Parameters.AddWithValue("p0", tableName);
                    exists = DbConverter.GetBool(sqlCommand.ExecuteScalar());
                }
            }

            return exists;
        }

        /// <summary>
        /// Checks the numbered journal tables that MigrateSimulation reaches by name, such as
        /// dbk_07. Each name must be "dbk", an underscore and a number, and no two may carry the
        /// same number.
        /// </summary>
        private List<MVO> ValidateDBK()
        {
            var result = new List<MVO>();
            List<int> lstCode = new List<int>();

            // In LIKE the underscore matches any single character, so a name such as dbkx1 is also
            // returned; the split below then reports it as invalid.
            const string SQL_COMMAND = "SELECT [name] FROM sys.objects WHERE [type]='U' AND [name] like 'dbk_%'";

            using (System.Data.SqlClient.SqlConnection dbConnection = new System.Data.SqlClient.SqlConnection(this._conn_string))
            {
                dbConnection.Open();

                using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(SQL_COMMAND, dbConnection))
                {
                    sqlCommand.CommandType = System.Data.CommandType.Text;
                    sqlCommand.CommandTimeout = Constants.COMMAND_TIMEOUT;

                    using (System.Data.SqlClient.SqlDataReader dr = sqlCommand.ExecuteReader())
                    {
                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                var tableName = dr.IsDBNull(0) ? string.Empty : dr.GetString(0).Replace(" ", string.Empty);

                                // Splitting on underscores drops empty parts, so "dbk_07" gives
                                // "dbk" and "07", "dbk__5" gives "dbk" and "5", and "dbk_01_old"
                                // gives three parts and is reported as invalid.
                                var arr = tableName.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);

                                if (arr.Length == 2)
                                {
                                    int count = 0;
                                    // The number is compared as an integer, so dbk_7 and dbk_07
                                    // both give 7, and whichever is read second is reported as a
                                    // Duplication.
                                    if (int.TryParse(arr[1], out count))
                                    {

                                        if (lstCode.Contains(count))
                                        {
                                            MVO mvo = new MVO()
                                            {
                                                Table = tableName,
                                                ErrorType = MET.Duplication,
                                                Description = "Table name is duplicate",
                                            };

                                            result.Add(mvo);
                                        }
                                        else
                                            lstCode.Add(count);
                                    }
                                    else
                                    {
                                        // A second part that is not a number, as in "dbk_ab", is
                                        // reported as an invalid format.
                                        MVO mvo = new MVO()
                                        {
                                            Table = tableName,
                                            ErrorType = MET.Invalid,
                                            Description = "Table name is invalid format",
                                        };

                                        result.Add(mvo);
                                    }
                                }
                                else
                                {
                                    MVO mvo = new MVO()
                                    {
                                        Table = tableName,
                                        ErrorType = MET.Invalid,
                                        Description = "Table name is invalid format",
                                    };

                                    result.Add(mvo);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
