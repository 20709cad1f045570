/*
 * COM-visible checks run before migration. They test whether a SQL Server instance is reachable,
 * is version 16 or higher and allows SQL Server authentication. They also test whether ODBC Driver
 * 17 for SQL Server is registered. The message of the last failed connection check is kept for
 * LastErrorMessage.
 */
using System.Data.SqlClient;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration
{
	[ComVisible(true)]
	[Guid("0f02a09d-c0fc-4e07-a255-6e6e31c7ca3b")]
	public class Tools : ITools
	{
		/// <summary>
		/// Empty after a successful check, and holds the exception message of the last failed one.
		/// </summary>
		public string LastErrorMessage { [PreserveSig] get { return mLastErrorMessage; } }

		private string mLastErrorMessage = "";
		#region public

		/// <summary>
		/// Tools functions
		/// </summary>
		/// <param name="serverName"></param>
		/// <param name="userLogin"></param>
		/// <param name="userPwd"></param>
		/// <returns></returns>
		[PreserveSig]
		public bool checkConnection(string serverName, string userLogin = "", string userPwd = "")
		{
			// Windows authentication is used only when both login and password are empty;
			// otherwise each non-empty value is set.
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.DataSource = serverName;
			if (string.IsNullOrEmpty(userLogin) && string.IsNullOrEmpty(userPwd))
				builder.IntegratedSecurity = true;
			if (!string.IsNullOrEmpty(userLogin))
				builder.UserID = userLogin;
			if (!string.IsNullOrEmpty(userPwd))
				builder.Password = userPwd;

			return checkConnection(builder);
		}

		private bool checkConnection(SqlConnectionStringBuilder builder)
		{
			// Reset first, so a successful check leaves the message empty.
			mLastErrorMessage = "";
			SqlConnection cnn = new SqlConnection(builder.ConnectionString);

			try {
				cnn.Open();
				
				object ret = new SqlCommand("SELECT SERVERPROPERTY('productversion')", cnn).ExecuteScalar();
				// The major version is the text before the first dot and must be at least 16. E.g.
				// "15.0.2000.5" is rejected and "16.0.1000.5" is accepted. A version text without
				// a dot skips this test.
				if(ret.ToString().Contains('.'))
				{
					if (Int32.TryParse(ret.ToString().Substring(0, ret.ToString().IndexOf('.')), out int majorVersion))
					{
						if (majorVersion < 16)
						{
							throw new Exception($"This version of MSSQL ({ret.ToString()}) is not supported, please use Microsoft SQL Server 2022 (16.0.x.x) or higher");
						}
					}
					else
						throw new Exception($"Cannot extract major MSSQL version '{ret.ToString()}'");
				}

				// Integrated Security checks

				if (Int32.TryParse(new SqlCommand("SELECT SERVERPROPERTY('IsIntegratedSecurityOnly')", cnn).ExecuteScalar().ToString(), out int iIntegratedSecurity)) {
					// A value of 1 means the server allows Windows authentication only, which
					// fails the check; a non-integer result fails it too.
					if (iIntegratedSecurity == 1) {
						throw new Exception("The authentication mode of this server authorize windows authentication only, please change the properties of this server to authorize SQL Server Authentication and restart this SQL instance to apply the change");
					}
				}
				else {
					throw new Exception("Cannot determine the SQL Server Authentication Mode");
				}
				cnn.Close();
				return true;
			}
			catch (Exception e)
			{
				// Every failure, whether from opening the connection or from the checks above,
				// ends here: the message is kept and an open connection is closed.
				mLastErrorMessage = e.Message;
				if (cnn.State != System.Data.ConnectionState.Closed)
					cnn.Close();
				
				return false;
			}
		}
		
		[PreserveSig] // need to be included in COM definitions
		public bool isMSODBCDriverInstalled()
		{
			RegistryKey key = null;

			// On 64-bit Windows the WOW6432Node registry view is searched, first under local
			// machine, then under current user.
			if (Environment.Is64BitOperatingSystem)
			{
				key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\ODBC\ODBCINST.INI\ODBC Driver 17 for SQL Server");
				if (key == null)
					key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\WOW6432Node\ODBC\ODBCINST.INI\ODBC Driver 17 for SQL Server");
			}
			else
			{
				key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Driver 17 for SQL Server");
				if (key == null)
					key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Driver 17 for SQL Server");
			}
			// The driver counts as installed only if its key exists and has a Driver value.
			if (key != null && key.GetValue("Driver") != null)
				return true;

			return false;
		}
		#endregion
	}
}
