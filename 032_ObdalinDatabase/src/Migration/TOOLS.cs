/*
 * Exposes to COM a SQL Server connection check that stores the reason for any failure in
 * LastErrorMessage. The public overload builds a connection string from a server name and optional
 * credentials. The private overload opens it, rejects servers below major version 16 or limited to
 * Windows authentication, and reports the outcome as a bool.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration
{

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Tools
    {
        string mLastErrorMessage = "";


        public string LastErrorMessage
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get => mLastErrorMessage;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool checkConnection(string serverName, string userLogin = "", string userPwd = "")
        {
            SqlConnectionStringBuilder sqlToolBuilder = new SqlConnectionStringBuilder();
            sqlToolBuilder.DataSource = serverName;

            // Integrated security is used only when both login and password are empty; either one
            // given alone is still applied.
            if (string.IsNullOrEmpty(userLogin) && string.IsNullOrEmpty(userPwd))
                sqlToolBuilder.IntegratedSecurity = true;


            if (!string.IsNullOrEmpty(userLogin))
                sqlToolBuilder.UserID = userLogin;
            if (!string.IsNullOrEmpty(userPwd))
                sqlToolBuilder.Password = userPwd;

            return checkConnection(sqlToolBuilder);
        }

        bool checkConnection(SqlConnectionStringBuilder builder)
        {
            // The message is cleared at the start of each check, so it reflects only the latest
            // call.
            mLastErrorMessage = "";
            SqlConnection conn = new SqlConnection(builder.ConnectionString);
            try
            {
                conn.Open();

                object result = new SqlCommand("SELECT SERVERPROPERTY('productversion')", conn).ExecuteScalar();
                // For productversion "16.0.1000.6", the text before the first dot gives 16, which
                // passes; "15.0.2000.5" gives 15 and is rejected. A version without a dot skips
                // this check.
                if (result.ToString().Contains('.'))
                {
                    if (int.TryParse(result.ToString().Substring(0, result.ToString().IndexOf('.')), out int majorVersion))
                    {
                        if (majorVersion < 16)
                            throw new Exception($"This version of MSSQL ({result}) is not supported, please use Microsoft SQL Server 2022 (16.0.x.x) or higher");
                    }
                    else
                        throw new Exception($"Cannot extract major MSSQL version '{result}'");
                }

                // A value of 1 means the server accepts only Windows authentication, which is
                // rejected.
                if (int.TryParse(new SqlCommand("SELECT SERVERPROPERTY('IsIntegratedSecurityOnly')", conn).ExecuteScalar().ToString(), out int isIntegratedSecurityOnly))
                {
                    if (isIntegratedSecurityOnly == 1)
                        throw new Exception($"The authentication mode of this server authorize windows authentication only, please change the properties of this server to authorize SQL Server Authentication and restart this SQL instance to apply the change");
                }
                else
                    throw new Exception($"Cannot determine the SQL Server Authentication Mode");

                conn.Close();
                return true;

            }
            catch (Exception e)
            {

                // Every failure, from opening the connection to the checks above, becomes false
                // with its message kept, and the connection is closed if still open.
                mLastErrorMessage = e.Message;
                if (conn.State != System.Data.ConnectionState.Closed)
                    conn.Close();
                return false;
            }
        }



    }
}
