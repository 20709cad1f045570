/*
 * Provides the static SQL Server helpers the data layer uses to name, create, drop, back up,
 * restore, rename and inspect databases and to run scripts and single commands against them. Most
 * methods open their own SqlConnection from a connection string, run T-SQL built as text or loaded
 * from embedded resources, and close the connection before returning, so callers share no open
 * state. Multi-statement scripts are split on GO lines by ParseStatement and run one command at a
 * time, in a transaction or not. Setting up a global database takes several calls in order:
 * CreateGlobal builds the empty database and its schema script, then ConfigNewGlobal writes the
 * login and loads the default data scripts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Transactions;
using Obdalin.CYTELIO.DAL.DatabaseCreation;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM;

using Microsoft.SqlServer.Management.Smo;


namespace Obdalin.CYTELIO.DAL
{
	public static class DatabaseUtility
	{
		/// <summary>
		/// Partial resource name of the script FixRestoreTempDatabase runs after a restore into a
		/// temporary database.
		/// </summary>
		const string fixdata_script_file = "Cfg.PrepareRestoreFolder.sql";

		public static string GetLocalConnectionString()
		{
			// Uses the database name built from the current context's licence code and local
			// folder code.
			return GetLocalConnectionString(CreateDbName());
		}

		public static string GetLocalConnectionString(string dbName)
		{
			// The server row is looked up by database name, so a database with no registered
			// server cannot get a connection string and raises an exception.
			var server = ServerDAO.LoadByDbName(dbName);
			if (server == null)
				throw new Exception(string.Format("SQL Server to database {0} not found", dbName));
			else
			{
				var connection = new ConnectionOM()
				{
					DatabaseName = dbName,
					ServerName = server.Name,
					AuthenticationType = server.IntegratedSec ? SqlAuthenticationType.WindowsAuth : SqlAuthenticationType.SqlAuthentication,
					UserName = server.UserId,
					Password = server.Pwd
				};
				return connection.ConnectionString;
			}
		}

		public static string GetLocalConnectionString(Obdalin.CYTELIO.OM.Global.Server server, string dbName)
		{
			// Builds the same connection as the one-argument overload but takes the server record
			// from the caller, so it skips the lookup and never throws for a missing server.
			var connection = new ConnectionOM()
			{
				DatabaseName = dbName,
				ServerName = server.Name,
				AuthenticationType = server.IntegratedSec ? SqlAuthenticationType.WindowsAuth : SqlAuthenticationType.SqlAuthentication,
				UserName = server.UserId,
				Password = server.Pwd
			};
			return connection.ConnectionString;
		}

		public static string GetNeutralConnectionString()
		{
			// Parses the engine-wide connection setting and returns its
			// DatabaseNeutralConnectionString, which CreateGlobal also uses for drop and create.
			return ConnectionSettings.FromString(DALEngine.Connection).DatabaseNeutralConnectionString;
		}

		public static string CreateDbName()
		{
			return CreateDbName(DALEngine.CurrentContext.LicenceCode, DALEngine.CurrentContext.LocalFolder.Code);
		}

		public static string CreateDbName(string folder_code)
		{
			return CreateDbName(DALEngine.CurrentContext.LicenceCode, folder_code);
		}

		public static string CreateDbName(string licenceCode, string folderCode)
		{
			// Joins the two codes with an underscore, so licence "L1" and folder "F2" give
			// "L1_F2".
			return $"{licenceCode}_{folderCode}";
		}

		internal static string GetDatabaseName(string name, string connectionString)
		{
			try
			{
				// SMO needs its own ServerConnection wrapper around a Microsoft.Data.SqlClient
				// connection, not the System.Data.SqlClient type used elsewhere in this class.
				Microsoft.SqlServer.Management.Common.ServerConnection conn = new Microsoft.SqlServer.Management.Common.ServerConnection(new Microsoft.Data.SqlClient.SqlConnection(connectionString));
				Server sqlSvr = new Server(conn);

				// Keeps passing the name through MakeFileNameSequence until no database on the
				// server has it, so "L1_F2" becomes "L1_F2_1" when "L1_F2" is taken.
				while (sqlSvr.Databases.Contains(name))
					name = MakeFileNameSequence(name);

				conn.Disconnect();
				return name;
			}
			catch { throw; }
		}

		public static void DropDatabase(string connectionstring, string dbname)
		{
			// the T-SQL way (kill the sessions, drop if it exists), as CreateGlobal does: SMO goes through
			// Microsoft.Data.SqlClient, whose native part does not load under Mono
			DropDatabaseTSql(connectionstring, dbname);
		}

		public static void DropDatabaseTSql(string connstring, string dbname)
		{
			// GetDataSource swallows parse errors, so logging here cannot itself throw for a
			// malformed connection string.
			log.Info($"Drop database {dbname} on {GetDataSource(connstring)}");
			// USE master first moves this session off the target database, so it is not among the
			// sessions killed and does not block the drop.
			string dropscript = "USE master\n";
			dropscript += "DECLARE @kill varchar(8000) = '';\n";
			// Concatenates one kill statement per session on the database, giving for example
			// "kill 53;kill 54;", then runs the string with exec.
			dropscript += "SELECT @kill = @kill + 'kill ' + CONVERT(varchar(5), spid) + ';'\n";
			dropscript += $"FROM master..sysprocesses WHERE dbid = db_id('{dbname}')\n";
			dropscript += "exec(@kill);\n";
			// The existence check makes dropping a missing database a no-op instead of an error.
			dropscript += $"IF EXISTS(select * from sys.databases where name='{dbname}')\n";
			dropscript += $"DROP DATABASE [{dbname}]";
			// Runs as one batch on a fresh connection through ExecuteSQLCommand, with no
			// transaction, since DROP DATABASE cannot run inside a user transaction.
			ExecuteSQLCommand(connstring, new SqlCommand(dropscript));
		}

		public static void CreateDatabase(string connectionString, string databaseName)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				log.Info($"Creating database {databaseName} on {GetDataSource(connectionString)}");

				// An existing database of the same name is replaced: SINGLE_USER WITH ROLLBACK
				// IMMEDIATE disconnects other sessions so the drop cannot be blocked by them.
				string createSQL = $"IF EXISTS (SELECT name FROM sys.databases WHERE name = N'{databaseName}')\n";
				createSQL += "BEGIN \n";
				createSQL += $"ALTER DATABASE [{databaseName}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;";
				createSQL += $"DROP DATABASE [{databaseName}];\n";
				createSQL += "END \n";
				// The collation is fixed here, so the new database does not take the server
				// default.
				createSQL += $"CREATE DATABASE [{databaseName}] COLLATE SQL_Latin1_General_CP1_CI_AS;";
				createSQL += $"ALTER DATABASE [{databaseName}] SET MULTI_USER;";

				using (conn)
				{
					using (SqlCommand cmd = new SqlCommand(createSQL, conn))
					{
						conn.Open();
						cmd.ExecuteNonQuery();

						// Switches to the new database so the schemas are created inside it rather
						// than in the database the connection string names.
						conn.ChangeDatabase(databaseName);
						// Each CREATE SCHEMA runs as its own command because SQL Server requires
						// it to be the first statement of its batch.
						cmd.CommandText = "CREATE SCHEMA [x] AUTHORIZATION [dbo]";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "CREATE SCHEMA [r] AUTHORIZATION [dbo]";
						cmd.ExecuteNonQuery();
					}

					conn.Close();
					conn.Dispose();
				}
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Unlike the two-argument overload, this one places the data and log files at the given
		/// paths and creates no schemas.
		/// </summary>
		public static void CreateDatabase(string connectionstring, string dbname, string datafile, string logfile)
		{
			SqlConnection conn = new SqlConnection(connectionstring);
			try
			{
				// Logical file names come from the paths without extension, so "D:\Data\L1_F2.mdf"
				// gives the logical name "L1_F2".
				string fname = Path.GetFileNameWithoutExtension(datafile);
				string lname = Path.GetFileNameWithoutExtension(logfile);

				string createSQL = $"IF EXISTS (SELECT name FROM sys.databases WHERE name = N'{dbname}')\n";
				createSQL += "BEGIN \n";
				createSQL += $"ALTER DATABASE [{dbname}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;";
				createSQL += $"ALTER DATABASE [{dbname}] SET MULTI_USER;";
				createSQL += $"DROP DATABASE [{dbname}];\n";
				createSQL += "END \n";
				createSQL += $"CREATE DATABASE [{dbname}]  ON PRIMARY( NAME = N'{fname}', FILENAME = N'{datafile}', MAXSIZE = UNLIMITED, FILEGROWTH = 1024KB )";
				createSQL += $"LOG ON( NAME = N'{lname}', FILENAME = N'{logfile}', MAXSIZE = UNLIMITED , FILEGROWTH = 10%) ";
				createSQL += "COLLATE SQL_Latin1_General_CP1_CI_AS";
				using (conn)
				{
					using (SqlCommand cmd = new SqlCommand(createSQL, conn))
					{
						conn.Open();
						cmd.CommandType = CommandType.Text;
						cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
						cmd.ExecuteNonQuery();
						conn.Close();
						conn.Dispose();
					}
				}
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		public static bool DatabaseExists(string connectionString, string databaseName)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				// Blank arguments answer false before any connection is opened.
				if (string.IsNullOrWhiteSpace(connectionString) || string.IsNullOrWhiteSpace(databaseName))
					return false;

				bool result = false;
				string createSQL = "SELECT Count(*) FROM sys.databases WHERE name = @databaseName";

				using (conn)
				{
					using (SqlCommand sqlcomm = new SqlCommand(createSQL, conn))
					{
						sqlcomm.Parameters.AddWithValue("@databaseName", databaseName);
						conn.Open();
						sqlcomm.CommandType = CommandType.Text;
						sqlcomm.CommandTimeout = Constants.COMMAND_TIMEOUT;
						// The count of matching rows from sys.databases is turned into the boolean
						// by DbConverter.ToBool.
						result = DbConverter.ToBool(sqlcomm.ExecuteScalar());
						conn.Close();
						conn.Dispose();
					}
				}

				return result;
			}
			catch (Exception ex)
			{
				conn.Close();
				conn.Dispose();
				// Wraps any failure with the data source and database name, keeping the original
				// as the inner exception.
				throw new Exception("Check Database exist with connectionString = " + GetDataSource(connectionString) + " and databaseName = " + databaseName + " Error: " + ex.Message, ex);
			}
		}

		public static void BackupDatabase(string connectionString, string databaseName, string backupDestinationFilePath)
		{
			log.InfoFormat("Request to backup database '{0}' on connection = {1}", databaseName, GetDataSource(connectionString));
			// WITH FORMAT writes a new media set, so an existing backup file at the destination is
			// overwritten rather than appended to.
			string createSQL = $"BACKUP DATABASE [{databaseName}] TO disk='{backupDestinationFilePath}' WITH FORMAT";

			// Runs without a transaction because BACKUP cannot run inside a user transaction.
			ExecuteBatchQuery(connectionString, createSQL, false);
		}

		public static void RestoreDatabase(string connectionString, string databaseName, string backupSourceFilePath)
		{
			if (log != null)
				log.InfoFormat("Request to restore database '{0}', Connection string {1}, data file at {2}", databaseName, GetDataSource(connectionString), backupSourceFilePath);
			// The restore script has two batches joined by a GO line: the first puts the database
			// in single-user mode, the second is the RESTORE statement assembled below.
			string restoreSQL = $"ALTER DATABASE [{databaseName}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;";
			restoreSQL += $"{Environment.NewLine}GO{Environment.NewLine}";
			restoreSQL += $"RESTORE DATABASE [{databaseName}] FROM disk='{backupSourceFilePath}' WITH FILE = 1, ";

			// Reads the logical file list stored in the backup so each file can be moved onto the
			// existing database's files.
			using (SqlCommand cmd = new SqlCommand("RESTORE FILELISTONLY FROM DISK = @backupSourceFilePath"))
			{
				cmd.Parameters.AddWithValue("@backupSourceFilePath", backupSourceFilePath);
				cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
				using (SqlDataReader fileList = ExecuteDataReader(connectionString, cmd))
				{
					if (fileList.HasRows)
					{
						while (fileList.Read())
						{
							// Type "D" rows are data files and "L" rows log files; each gets a
							// MOVE to the physical path the current database already uses for that
							// file type.
							if ((string)fileList["Type"] == "D")
							{
								// The physical path is read from the target database itself, so
								// the database must already exist; a restore into a new name has
								// no row to read and throws below.
								using (SqlCommand readCmd = new SqlCommand($"select physical_name from [{databaseName}].sys.database_files where type=0"))
								{
									var physicalData = DbConverter.ToString(ExecuteScalar(connectionString, readCmd));
									if (physicalData == null)
										throw new Exception("Something is wrong on SQL, cannot read data file list");

									// Each MOVE clause ends with a comma so that the closing
									// "NOUNLOAD, REPLACE" completes the WITH list.
									restoreSQL += $" MOVE N'{fileList["LogicalName"]}' TO N'{physicalData}', ";
								}
							}
							else if ((string)fileList["Type"] == "L")
							{
								using (SqlCommand readCmd = new SqlCommand($"select physical_name from [{databaseName}].sys.database_files where type=1"))
								{
									var physicalLog = DbConverter.ToString(ExecuteScalar(connectionString, readCmd));
									if (physicalLog == null)
										throw new Exception("Something is wrong on SQL, cannot read data file list");

									restoreSQL += $"MOVE N'{fileList["LogicalName"]}' TO N'{physicalLog}', ";
								}
							}
						}
					}
				}
			}
			// REPLACE lets the restore overwrite the existing database even though the backup came
			// from another one.
			restoreSQL += "NOUNLOAD, REPLACE";
			// Runs without a transaction, since RESTORE cannot run in one; the GO line built above
			// matches the default delimiter because both use Environment.NewLine.
			DatabaseUtility.ExecuteBatchQuery(connectionString, restoreSQL, false);
		}

		internal static void FixRestoreTempDatabase(string connectionString, string tempDBName, string dbName)
		{
			// Missing inputs, or an empty or missing script resource below, make this a silent
			// no-op rather than an error.
			if (string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(tempDBName))
				return;

			string inContentScript = ResourceUtility.GetResourceFromPartialName(fixdata_script_file);
			if (string.IsNullOrEmpty(inContentScript))
				return;

			// Fills the TempDB and RootDB values of the script with the temporary and the root
			// database names before running it.
			inContentScript = ResourceUtility.SetValueToScript(inContentScript, "TempDB", tempDBName);
			inContentScript = ResourceUtility.SetValueToScript(inContentScript, "RootDB", dbName);

			// Runs inside the temporary database, without a transaction, split on GO lines.
			DatabaseUtility.ExecuteBatchQuery(connectionString, inContentScript, false, tempDBName);
		}

		public static void SetRecoveryModel(string connectionString, string databaseName, SqlRecoveryModel model)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				using (conn)
				{
					string recovModel = string.Empty;
					// Only Simple and Full are mapped; any other value leaves the recovery text
					// empty in the ALTER statement.
					switch (model)
					{
						case SqlRecoveryModel.Simple:
							recovModel = "SIMPLE";
							break;
						case SqlRecoveryModel.Full:
							recovModel = "FULL";
							break;
					}

					log.Info($"Setting recovery model on database {databaseName} to {recovModel}");
					string query = $"ALTER DATABASE [{databaseName}] SET RECOVERY {recovModel}";
					using (SqlCommand cmd = new SqlCommand(query, conn))
					{
						conn.Open();
						cmd.ExecuteNonQuery();
						conn.Close();
						conn.Dispose();
					}
				}
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Create new global database
		/// </summary>
		internal static void CreateGlobal(ConnectionOM connectionOM)
		{
			// The old database is dropped and recreated through the neutral connection, so the
			// connection used is not bound to the database being replaced.
			DatabaseUtility.DropDatabaseTSql(connectionOM.DatabaseNeutralConnectionString, connectionOM.DatabaseName);
			// CreateDatabase also adds the x and r schemas, which the global script can then rely
			// on.
			DatabaseUtility.CreateDatabase(connectionOM.DatabaseNeutralConnectionString, connectionOM.DatabaseName);

			Configuration config = new Configuration();
			config.DestinationServer = connectionOM;

			ScriptProcess process = new ScriptProcess(GetResourceFromPartialName("DB.GlobalDB.sql"), config);
			process.ProcessConfiguration();
			// Passing string.Empty selects the transactional overload that splits on lines reading
			// exactly "GO", and runs in the database named by the connection string.
			DatabaseUtility.ExecuteBatchQuery(connectionOM.ConnectionString, process.ScriptContent, string.Empty);
		}

		public static void CreateTable(string connectionString, string tableName, DataRow[] columns)
		{
			log.InfoFormat("Creating table {0}", tableName);
			using (SqlCommand command = new SqlCommand())
			{
				// Each DataRow must supply ColumnName, Type, isKey and, for strings and decimals,
				// Width and Decimals; every column with isKey true gets its own PRIMARY KEY
				// clause.
				string SQLBuilder = $"CREATE TABLE [{tableName}] (\r\n";
				for (int i = 0; i < columns.Length; i++)
				{
					DataRow clm = columns[i];
					if (i > 0) SQLBuilder += ", \r\n";
					// Column names are wrapped in brackets, so names with spaces or reserved words
					// still parse.
					SQLBuilder += $"[{clm["ColumnName"]}] {GetSqlDataType(clm)}";
					if ((bool)clm["isKey"])
						SQLBuilder += " PRIMARY KEY";
				}
				SQLBuilder += "\r\n)";

				command.CommandText = SQLBuilder;
				DatabaseUtility.ExecuteSQLCommand(connectionString, command);
			}
		}

		private static string GetSqlDataType(DataRow clm)
		{
			try
			{
				Type dataType = clm["Type"] as Type;
				string strResult;

				// Maps a .NET type to a SQL type; any type not listed yields an empty string,
				// leaving the column without a type in the CREATE TABLE text.
				if (dataType == typeof(int))
					strResult = "int";
				else if (dataType == typeof(string))
				{
					// Strings wider than 8000 become text; every narrower width maps to the same
					// varchar(2000), whatever the Width value.
					if ((int)clm["Width"] > 8000)
						strResult = "text";
					else
						strResult = "varchar(2000)";
				}
				else if (dataType == typeof(bool))
					strResult = "bit";
				else if (dataType == typeof(decimal))
				{
					// Decimals above 20 give money; otherwise Width gains one, so Width 10 and
					// Decimals 2 give numeric(11,2).
					if ((int)clm["Decimals"] > 20)
						strResult = "money";
					else
						strResult = $"numeric({((int)clm["Width"] + 1)},{clm["Decimals"]})";
				}
				else if (dataType == typeof(DateTime))
					strResult = "datetime2";
				else
					strResult = string.Empty;

				return strResult;
			}
			catch { throw; }
		}

		internal static void ConfigNewGlobal(ConnectionOM connectionOM, string globalLogin, string globalPass)
		{
			Configuration configFile = new Configuration();
			configFile.DestinationServer = connectionOM;
			// Runs the configuration step and then each default data script as a chain of
			// continuations, so the scripts run strictly one after another: currency, language,
			// country, country language, bank, bank number, zip.
			var t = System.Threading.Tasks.Task.Factory.StartNew((parameters) =>
				{
					// The state array carries the connection, login, password and configuration;
					// only the first step uses the login and password.
					var parms = parameters as object[];
					DatabaseUtility.ConfigurationGlobal((ConnectionOM)parms[0], (string)parms[1], (string)parms[2], (Configuration)parms[3]);
				}, new object[] { connectionOM, globalLogin, globalPass, configFile }).ContinueWith((antecedent, parameters) =>
				{
					// ContinueWith runs even after a fault, so each step rethrows the previous
					// step's inner exception; this makes every later step fault too and skip its
					// own script.
					if (antecedent.Status == System.Threading.Tasks.TaskStatus.Faulted)
						throw antecedent.Exception.InnerException;
					var parms = parameters as object[];
					DatabaseUtility.InitDefaultData("Cfg.DefaultData.Currency.sql", (Configuration)parms[3], ((ConnectionOM)parms[0]).ConnectionString);

				}, new object[] { connectionOM, globalLogin, globalPass, configFile }).ContinueWith((antecedent, parameters) =>
				{
					if (antecedent.Status == System.Threading.Tasks.TaskStatus.Faulted)
						throw antecedent.Exception.InnerException;
					var parms = parameters as object[];
					DatabaseUtility.InitDefaultData("Cfg.DefaultData.Language.sql", (Configuration)parms[3], ((ConnectionOM)parms[0]).ConnectionString);

				}, new object[] { connectionOM, globalLogin, globalPass, configFile }).ContinueWith((antecedent, parameters) =>
				{
					if (antecedent.Status == System.Threading.Tasks.TaskStatus.Faulted)
						throw antecedent.Exception.InnerException;
					var parms = parameters as object[];
					DatabaseUtility.InitDefaultData("Cfg.DefaultData.Country.sql", (Configuration)parms[3], ((ConnectionOM)parms[0]).ConnectionString);

				}, new object[] { connectionOM, globalLogin, globalPass, configFile }).ContinueWith((antecedent, parameters) =>
				{
					if (antecedent.Status == System.Threading.Tasks.TaskStatus.Faulted)
						throw antecedent.Exception.InnerException;
					var parms = parameters as object[];
					DatabaseUtility.InitDefaultData("Cfg.DefaultData.Country_Language.sql", (Configuration)parms[3], ((ConnectionOM)parms[0]).ConnectionString);

				}, new object[] { connectionOM, globalLogin, globalPass, configFile }).ContinueWith((antecedent, parameters) =>
				{
					if (antecedent.Status == System.Threading.Tasks.TaskStatus.Faulted)
						throw antecedent.Exception.InnerException;
					var parms = parameters as object[];
					DatabaseUtility.InitDefaultData("Cfg.DefaultData.Bank.sql", (Configuration)parms[3], ((ConnectionOM)parms[0]).ConnectionString);

				}, new object[] { connectionOM, globalLogin, globalPass, configFile }).ContinueWith((antecedent, parameters) =>
				{
					if (antecedent.Status == System.Threading.Tasks.TaskStatus.Faulted)
						throw antecedent.Exception.InnerException;
					var parms = parameters as object[];
					DatabaseUtility.InitDefaultData("Cfg.DefaultData.BankNumber.sql", (Configuration)parms[3], ((ConnectionOM)parms[0]).ConnectionString);

				}, new object[] { connectionOM, globalLogin, globalPass, configFile }).ContinueWith((antecedent, parameters) =>
				{
					if (antecedent.Status == System.Threading.Tasks.TaskStatus.Faulted)
						throw antecedent.Exception.InnerException;
					var parms = parameters as object[];
					DatabaseUtility.InitDefaultData("Cfg.DefaultData.Zip.sql", (Configuration)parms[3], ((ConnectionOM)parms[0]).ConnectionString);
				}, new object[] { connectionOM, globalLogin, globalPass, configFile });

				// t is the last continuation, so Wait blocks until the whole chain ends and
				// surfaces any fault as an AggregateException.
				t.Wait();

		}

		private static void InitDefaultData(string source, Configuration config, string connection)
		{
			// ProcessConfiguration is not called here, unlike the global scripts, and the whole
			// text is sent as one command, so these scripts are not split on GO lines.
			ScriptProcess process = new ScriptProcess(GetResourceFromPartialName(source), config);
			DatabaseUtility.ExecuteFullBatchQuery(connection, process.ScriptContent);
		}

		private static void ConfigurationGlobal(ConnectionOM connectionOM, string globalLogin, string globalPass, Configuration config)
		{
			// The configuration values are applied first, then each named value is set on the
			// script before it runs.
			ScriptProcess process = new ScriptProcess(GetResourceFromPartialName("Cfg.ConfigureNewGlobal.sql"), config);
			process.ProcessConfiguration();
			process.SetValue("Login", globalLogin);
			// Stores a hash of the upper-cased password followed by the login, so login "admin"
			// with password "Secret" hashes "SECRETadmin"; MatchesSha1Hash upper-cases its second
			// argument the same way.
			process.SetValue("Password", HashSha1(string.Empty, globalPass.ToUpper(), globalLogin));
			process.SetValue("FullName", globalLogin);
			process.SetValue("Email", globalLogin);
			process.SetValue("Version", ReflectionHelper.GetDALRuntimeVersion().ToMMString());

			process.SetValue("ServerName", config.DestinationServer.ServerName);
			// The server flag is written as 1 for Windows authentication and 0 for SQL
			// authentication.
			process.SetValue("IntegratedSec", config.DestinationServer.AuthenticationType == SqlAuthenticationType.WindowsAuth ? 1 : 0);
			process.SetValue("SQLUser", config.DestinationServer.UserName);
			process.SetValue("SQLPasword", config.DestinationServer.Password);

			DatabaseUtility.ExecuteBatchQuery(connectionOM.ConnectionString, process.ScriptContent, string.Empty);
		}

		internal static string HashSha1(string input0, string input1, string input2)
		{
			// Concatenates the three inputs in order and returns the SHA1 digest as the hex string
			// FormsAuthentication produces.
			return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(input0 + input1 + input2, "SHA1");
		}

		internal static bool MatchesSha1Hash(string input0, string input1, string input2, string input3)
		{
			// Only the second input is upper-cased before hashing; the stored hash is compared
			// with ordinal string equality.
			return string.Equals(HashSha1(input0, input1.ToUpper(), input2), input3);
		}

		internal static string MakeFileNameSequence(string name)
		{
			// A name whose last underscore is at position 0 or missing, or whose last segment does
			// not parse to a nonzero integer, gets "_1" appended, so "L1_F2" gives "L1_F2_1".
			int pos = name.LastIndexOf("_");
			if (pos > 0)
			{
				int.TryParse(name.Substring(pos + 1), out pos);
				if (pos == 0)
					return name + "_1";
				else
					return string.Format("{0}_{1}", name, pos++);
			}
			else
				return name + "_1";
		}

		#region Parsing
		/// <summary>
		/// try to get the loaded resouce with complete name
		/// </summary>
		internal static string GetResourceFromPartialName(string resourcePartialName)
		{
			// The prefix comes from the assembly module name, so a partial name "DB.GlobalDB.sql"
			// becomes "<module name>.Resources.DB.GlobalDB.sql".
			return GetResourceFromFullName(string.Format("{0}{1}", GetDefaultAssemblyResourcePrefix(), resourcePartialName));
		}

		internal static string GetDefaultAssemblyResourcePrefix()
		{
			// Only ".dll" and ".DLL" are stripped; any other casing of the extension stays in the
			// prefix.
			return string.Format("{0}.Resources.", ReflectionHelper.CurrentAssembly.ManifestModule.Name.Replace(".dll", string.Empty).Replace(".DLL", string.Empty));
		}

		internal static string GetResourceFromFullName(string resourceName)
		{
			string result = null;

			// A wrong name yields a null stream, which is turned into an exception instead of an
			// empty script.
			Stream inputStream = ReflectionHelper.CurrentAssembly.GetManifestResourceStream(resourceName);
			if (inputStream == null)
				throw new Exception("Cannot find the resource");

			using (StreamReader sr = new StreamReader(inputStream))
			{
				result = sr.ReadToEnd();
				sr.Close();
			}

			return result;
		}

		internal static List<string> ParseStatement(string source)
		{
			try
			{
				// A blank script gives null rather than an empty list.
				if (string.IsNullOrWhiteSpace(source))
					return null;

				List<string> statements = new List<string>();
				string str;
				StringReader strReader = new StringReader(source);

				string sql = string.Empty;
				while ((str = strReader.ReadLine()) != null)
				{
					// The separator must be a line that is exactly "GO"; "go", "GO 5" or a GO with
					// spaces around it stays inside the statement text.
					if (str.Equals("GO"))
					{
						statements.Add(sql);
						sql = string.Empty;
					}
					else
						sql += str + Environment.NewLine;
				}

				// Text after the last GO becomes a final statement, so "A\nGO\nB" yields "A" and
				// "B".
				if (!string.IsNullOrEmpty(sql))
					statements.Add(sql);

				return statements;
			}
			catch { throw; }
		}

		internal static string[] ParseStatement(string source, string delimiter)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(source))
					return null;

				// Appends a newline so a final GO with no line break after it still matches the
				// default delimiter of newline, GO, newline; for example "A\r\nGO\r\nB\r\nGO"
				// splits into "A" and "B".
				if (source.EndsWith("GO", StringComparison.InvariantCultureIgnoreCase))
					source += Environment.NewLine;

				// RemoveEmptyEntries drops the empty piece left after a trailing delimiter; the
				// split is ordinal, so the delimiter's case must match exactly.
				return source.Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
			}
			catch { throw; }
		}

		#endregion

		#region Execute Methods

		/// <summary>
		/// All statements run in one transaction on one connection, so a failing statement rolls
		/// back every earlier one before the exception is rethrown.
		/// </summary>
		public static void ExecuteBatchQuery(string connectionString, string batchSQL, string dbName)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			using (conn)
			{
				try
				{
					conn.Open();
					// With a database name given, the statements run in that database instead of
					// the one named by the connection string.
					if (!string.IsNullOrEmpty(dbName))
						conn.ChangeDatabase(dbName);

					List<string> statements = ParseStatement(batchSQL);

					using (SqlTransaction trans = conn.BeginTransaction())
					{
						try
						{
							foreach (string statement in statements)
							{
								if (!string.IsNullOrEmpty(statement))
								{
									using (SqlCommand cmd = new SqlCommand(statement, conn))
									{
										cmd.Transaction = trans;
										cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
										cmd.ExecuteNonQuery();
									}
								}
							}

							trans.Commit();

						}
						catch (Exception ex)
						{
							log.Error("Error has occurred running SQL Batch", ex);
							trans.Rollback();
							throw;
						}
					}

					conn.Close();
					conn.Dispose();
				}
				catch
				{
					conn.Close();
					conn.Dispose();
					throw;
				}
			}
		}

		/// <summary>
		/// With useTransaction false each statement commits on its own, so a failure leaves earlier
		/// statements applied; that mode is what BACKUP and RESTORE need.
		/// </summary>
		public static void ExecuteBatchQuery(string connectionString, string batchSQL, bool useTransaction, string dbName = "", string delimiter = "")
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				if (useTransaction)
				{
					using (conn)
					{
						conn.Open();

						if (!string.IsNullOrEmpty(dbName))
							conn.ChangeDatabase(dbName);

						// When no delimiter is given, statements are split on GO lines with
						// Environment.NewLine around them.
						if (string.IsNullOrEmpty(delimiter))
							delimiter = $"{Environment.NewLine}GO{Environment.NewLine}";

						using (SqlTransaction trans = conn.BeginTransaction())
						{
							try
							{
								string[] statements = ParseStatement(batchSQL, delimiter);

								if (statements != null)
								{
									// Empty pieces are skipped, so back-to-back GO lines cause no
									// empty command.
									foreach (string statement in statements)
									{
										if (!string.IsNullOrEmpty(statement))
										{
											using (SqlCommand cmd = new SqlCommand(statement, conn))
											{
												cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
												cmd.Transaction = trans;
												cmd.ExecuteNonQuery();
											}
										}
									}
								}

								trans.Commit();
							}
							catch
							{
								trans.Rollback();
								conn.Close();
								conn.Dispose();
								throw;
							}
						}
						conn.Close();
						conn.Dispose();
					}
				}
				else
				{
					using (conn)
					{
						conn.Open();

						if (!string.IsNullOrEmpty(dbName))
							conn.ChangeDatabase(dbName);

						if (string.IsNullOrEmpty(delimiter))
							delimiter = $"{Environment.NewLine}GO{Environment.NewLine}";

						string[] statements = ParseStatement(batchSQL, delimiter);

						foreach (string statement in statements)
						{
							if (!string.IsNullOrEmpty(statement))
							{
								using (SqlCommand cmd = new SqlCommand(statement, conn) { CommandTimeout = Constants.COMMAND_TIMEOUT })
								{
									cmd.ExecuteNonQuery();
								}
							}
						}

						conn.Close();
						conn.Dispose();
					}
				}
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Sends the whole text as a single command without splitting or a transaction, so the text
		/// must not contain GO lines.
		/// </summary>
		internal static void ExecuteFullBatchQuery(string connectionString, string batchSQL, string dbName = "")
		{
			using (SqlConnection conn = new SqlConnection(connectionString))
			{
				conn.Open();
				if (!string.IsNullOrEmpty(dbName))
					conn.ChangeDatabase(dbName);

				log.InfoFormat("Exec parsed command on database={0}", conn.Database);

				using (SqlCommand cmd = new SqlCommand(batchSQL, conn))
				{
					cmd.CommandType = CommandType.Text;
					cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
					cmd.ExecuteNonQuery();
				}
			}
		}

		public static SqlParameter CreateParameter(string parameterName, string sourceColumn, object value)
		{
			// A missing parameter name yields null instead of a parameter.
			if (string.IsNullOrEmpty(parameterName))
				return null;

			SqlParameter sqlParameter = null;
			// A null value is sent as DBNull, so it reaches SQL Server as NULL.
			if (value == null)
				sqlParameter = new SqlParameter(parameterName, DBNull.Value);
			else if (value.GetType() == typeof(Guid))
			{
				// Guids get their SQL type set explicitly before the value is assigned.
				sqlParameter = new SqlParameter(parameterName, SqlDbType.UniqueIdentifier);
				sqlParameter.Value = value;
			}
			else
				sqlParameter = new SqlParameter(parameterName, value);

			// SourceColumn is only set when given, for use with data adapters.
			if (!string.IsNullOrEmpty(sourceColumn))
				sqlParameter.SourceColumn = sourceColumn;

			return sqlParameter;
		}

		public static bool IsHasRow(string connectionString, string sql, params SqlParameter[] args)
		{
			if (string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(sql))
				return false;

			var connection = new SqlConnection(connectionString);

			try
			{
				var cmd = new SqlCommand
				{
					CommandText = sql,
					CommandType = CommandType.Text
				};

				if (args != null)
					cmd.Parameters.AddRange(args);

				cmd.Connection = connection;
				connection.Open();

				// Only the presence of a row is read; closing the connection on the next line ends
				// the reader too, since it was opened with CloseConnection.
				var reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				if (reader != null)
				{
					bool hasRow = reader.HasRows;
					connection.Close();
					connection.Dispose();
					return hasRow;
				}
				else
				{
					connection.Close();
					connection.Dispose();
					return false;
				}
			}
			catch (Exception ex)
			{
				log.Error("Error has occured running SQL Batch", ex);
				connection.Close();
				connection.Dispose();
				throw;
			}
		}

		public static DataRow GetRow(string connectionString, string sql, params SqlParameter[] args)
		{
			if (string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(sql))
				return null;

			var cmd = new SqlCommand()
			{
				CommandText = sql,
				CommandType = CommandType.Text
			};

			if (args != null)
				cmd.Parameters.AddRange(args);

			// The reader comes from ExecuteDataReader with CloseConnection, so disposing it at the
			// end of this block also closes the connection.
			using (SqlDataReader drr = ExecuteDataReader(connectionString, cmd))
			{
				if (drr.HasRows)
				{
					// Builds an empty DataTable whose columns match the result set's names and
					// types, so the returned row outlives the reader.
					DataTable schemaTable = drr.GetSchemaTable();
					DataTable p_table = new DataTable();
					foreach (DataRow row in schemaTable.Rows)
					{
						string columnName = System.Convert.ToString(row["ColumnName"]);
						Type columnType = (Type)(row["DataType"]);
						p_table.Columns.Add(columnName, columnType);
					}

					while (drr.Read())
					{
						DataRow newRow = p_table.Rows.Add();
						foreach (DataColumn column in p_table.Columns)
							newRow[column.ColumnName] = drr[column.ColumnName];

						// Only the first row is copied; any further rows in the result are
						// ignored.
						break;
					}

					return p_table.Rows[0];
				}
				// No rows give null rather than an empty row.
				return null;
			}
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it; because of CloseConnection,
		/// doing so also closes the connection opened here.
		/// </summary>
		public static SqlDataReader ExecuteDataReader(string connectionString, SqlCommand cmd)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				cmd.Connection = conn;
				conn.Open();
				// On success the connection stays open for the reader; it is only closed here when
				// opening or executing fails.
				return cmd.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch (Exception ex)
			{
				log.Error("Error has occured running SQL Batch", ex);
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		internal static SqlDataReader ExecuteDataReader(string connectionString, string batchSQL, string dbName)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				conn.Open();
				if (!string.IsNullOrEmpty(dbName))
					conn.ChangeDatabase(dbName);

				try
				{
					// The SQL text is logged only when debug logging is on, though it is written
					// at info level.
					if (log.IsDebugEnabled)
					{
						log.InfoFormat("Exec parsed command on database={0}", conn.Database);
						log.Info(batchSQL);
					}

					using (SqlCommand cmd = new SqlCommand(batchSQL, conn))
					{
						// The connection is owned by the returned reader through CloseConnection
						// and stays open after this method returns.
						return cmd.ExecuteReader(CommandBehavior.CloseConnection);
					}
				}
				catch (Exception ex)
				{
					conn.Close();
					conn.Dispose();
					log.Error("Error has occured running SQL Batch", ex);
					throw;
				}
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Returns the first column of the first row, after switching to dbName when one is given.
		/// </summary>
		internal static object ExecuteScalar(string connectionString, string batchSQL, string dbName)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			using (conn)
			{
				conn.Open();
				if (!string.IsNullOrEmpty(dbName))
					conn.ChangeDatabase(dbName);

				try
				{
					if (log.IsDebugEnabled)
					{
						log.InfoFormat("Exec parsed command on database={0}", conn.Database);
						log.Info(batchSQL);
					}
					object result = null;

					using (SqlCommand cmd = new SqlCommand(batchSQL, conn))
						result = cmd.ExecuteScalar();

					conn.Close();
					conn.Dispose();
					return result;
				}
				catch (Exception ex)
				{
					conn.Close();
					conn.Dispose();
					log.Error("Error has occured running SQL Batch", ex);
					throw;
				}
			}
		}

		public static object ExecuteScalar(string connectionString, SqlCommand sqlCommand)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				// The command text is logged at info level before running; the command is bound to
				// a connection opened here.
				log.Info(sqlCommand.CommandText);
				using (conn)
				{
					sqlCommand.Connection = conn;
					conn.Open();
					object result = sqlCommand.ExecuteScalar();
					conn.Close();
					conn.Dispose();
					return result;
				}
			}
			catch (Exception ex)
			{
				conn.Close();
				conn.Dispose();
				log.Error($"Error executing SQL command {sqlCommand.CommandText}", ex);
				throw;
			}
		}

		/// <summary>
		/// The parameters are added to a new command, so SqlParameter objects already attached to
		/// another command cannot be passed again.
		/// </summary>
		public static object ExecuteScalar(string connectionString, string query, params SqlParameter[] args)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				log.Info(query);
				object result = null;
				using (conn)
				{
					conn.Open();
					using (SqlCommand cmd = new SqlCommand(query, conn) { CommandType = CommandType.Text })
					{
						if (args != null)
							cmd.Parameters.AddRange(args);

						result = cmd.ExecuteScalar();
					}

					conn.Close();
					conn.Dispose();
				}
				return result;
			}
			catch (Exception ex)
			{
				conn.Close();
				conn.Dispose();
				log.Error($"Error executing SQL command {query}", ex);
				throw;
			}
		}

		internal static object ExecuteScalar(string connectionString, string query)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				log.Info(query);
				object result = null;
				using (conn)
				{
					conn.Open();
					using (SqlCommand cmd = new SqlCommand(query, conn) { CommandType = CommandType.Text })
					{
						result = cmd.ExecuteScalar();
					}

					conn.Close();
					conn.Dispose();
				}
				return result;
			}
			catch (Exception ex)
			{
				conn.Close();
				conn.Dispose();
				log.Error($"Error executing SQL command {query}", ex);
				throw;
			}
		}

		public static void ExecuteSQLCommand(string connectionString, SqlCommand sqlCommand)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				// Runs the caller's command on a fresh connection; the command is left pointing at
				// that disposed connection afterwards.
				log.Info($"Executing SQL command {sqlCommand.CommandText}");
				using (conn)
				{
					sqlCommand.Connection = conn;
					conn.Open();
					sqlCommand.ExecuteNonQuery();
					conn.Close();
					conn.Dispose();
				}
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		/// <summary>
		/// All commands share one transaction and one connection, and each command's Connection and
		/// Transaction are overwritten here.
		/// </summary>
		public static void ExecuteSQLCommand(string connectionString, SqlCommand[] sqlCommand)
		{
			log.Info("Start executing a bunch of commands");

			SqlConnection conn = new SqlConnection(connectionString);
			using (conn)
			{
				conn.Open();
				using (SqlTransaction trans = conn.BeginTransaction())
				{
					try
					{
						foreach (SqlCommand sql in sqlCommand)
						{
							sql.Connection = conn;
							sql.Transaction = trans;
							sql.ExecuteNonQuery();
						}
						trans.Commit();
					}
					catch (Exception ex)
					{
						log.Error(ex.Message);
						try
						{
							// If the rollback itself fails, its exception replaces the original
							// one, which has already been logged.
							trans.Rollback();
						}
						catch (Exception exRollback)
						{
							log.Error(exRollback.Message);
							throw;
						}
						throw;
					}
				}
				conn.Close();
				conn.Dispose();
			}
		}

		public static void ExecuteFileEntry(string connectionString, StringBuilder sb, string dbName, string delimiter)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			using (conn)
			{
				conn.Open();

				if (!string.IsNullOrEmpty(dbName))
					conn.ChangeDatabase(dbName);
				if (string.IsNullOrEmpty(delimiter))
					delimiter = $"{Environment.NewLine}GO{Environment.NewLine}";

				using (SqlTransaction trans = conn.BeginTransaction())
				{
					try
					{
						// Splits the built text into statements; each statement may carry up to
						// two date values after the SQL text, separated by the '♣' character.
						string[] statements = ParseStatement(sb.ToString(), delimiter);

						if (!Extensions.IsNullOrEmpty(statements))

						{
							foreach (string statement in statements)
							{
								if (!string.IsNullOrEmpty(statement))
								{
									// Empty parts are dropped, so a trailing '♣' does not count as
									// an argument.
									string[] splitStatement = statement.Split(new[] { '♣' }, StringSplitOptions.RemoveEmptyEntries);
									using (SqlCommand cmd = new SqlCommand(splitStatement[0], conn))
									{
										cmd.CommandType = CommandType.Text;
										// One part adds p0 and p1 as NULL; two parts fill p0 from
										// the first value; three fill both; more than three parts
										// add no parameters.
										switch (splitStatement.Length)
										{
											case 1: // No arguments
												cmd.Parameters.AddWithValue("p0", DBNull.Value);
												cmd.Parameters.AddWithValue("p1", DBNull.Value);
												break;
											case 2: // First argument only
												// Each value passes through
												// Transformer.CreateDateTime before it is bound.
												cmd.Parameters.AddWithValue("p0", Transformer.CreateDateTime(splitStatement[1]));
												cmd.Parameters.AddWithValue("p1", DBNull.Value);
												break;
											case 3: // Both arguments
												cmd.Parameters.AddWithValue("p0", Transformer.CreateDateTime(splitStatement[1]));
												cmd.Parameters.AddWithValue("p1", Transformer.CreateDateTime(splitStatement[2]));
												break;
										}
										cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
										cmd.Transaction = trans;
										cmd.ExecuteNonQuery();
									}
								}
							}
						}
						// All statements commit together; any failure rolls back the whole set.
						trans.Commit();
					}
					catch
					{
						trans.Rollback();
						throw;
					}
				}
			}
		}

		#endregion

		#region DB Manage

		internal static void RenameDatabase(string current_name, string new_name, string connectionString)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			try
			{
				// An empty connection string is rejected; the check sits inside the try so the
				// catch still closes the connection object.
				if (string.IsNullOrEmpty(connectionString))
					throw new Exception("RenameDatabase: Connection string can not be empty");

				// The IF EXISTS guard makes a missing source database a silent no-op.
				string createSQL = $"IF EXISTS (SELECT name FROM sys.databases WHERE name = N'{current_name}')\n";
				createSQL += "BEGIN \n";
				createSQL += $"ALTER DATABASE [{current_name}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;";
				// Only the database name changes; the logical and physical file names stay as they
				// were.
				createSQL += $"ALTER DATABASE [{current_name}] MODIFY NAME = [{new_name}];\n";
				createSQL += $"ALTER DATABASE [{new_name}] SET MULTI_USER;";
				createSQL += "END \n";

				using (conn)
				{
					using (SqlCommand cmd = new SqlCommand(createSQL, conn))
					{
						conn.Open();
						cmd.CommandType = CommandType.Text;
						cmd.ExecuteNonQuery();
						conn.Close();
						conn.Dispose();
					}
				}
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				throw;
			}
		}

		internal static void RenameDatabaseLogical(string current_name, string new_name, string connectionString)
		{
			try
			{
				if (string.IsNullOrEmpty(connectionString))
					throw new Exception("RenameDatabase: Connection string can not be empty");

				// The logical names are read before the rename because the lookup goes by the
				// current name through DB_ID.
				string dataLogical = GetLogicalFile(connectionString, current_name);
				string logLogical = GetLogicalLog(connectionString, current_name);
				// Replaces every occurrence of the old name inside the logical names, so with old
				// name "A_B" and new name "C", "A_B_log" becomes "C_log".
				string newDataLogical = dataLogical.Replace(current_name, new_name);
				string newLogLogical = logLogical.Replace(current_name, new_name);

				string logicalSQL = $"IF EXISTS (SELECT name FROM sys.databases WHERE name = N'{current_name}')\n" +
					"BEGIN \n" +
					$"ALTER DATABASE [{current_name}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;\n" +
					$"EXEC master..sp_renamedb '{current_name}','{new_name}'\n" +
					$"ALTER DATABASE [{new_name}] MODIFY FILE (NAME=N'{dataLogical}', NEWNAME=N'{newDataLogical}')\n" +
					$"ALTER DATABASE [{new_name}] MODIFY FILE (NAME=N'{logLogical}', NEWNAME=N'{newLogLogical}')\n" +
					$"ALTER DATABASE [{new_name}] SET MULTI_USER\n" +
					"END \n";
				var command = new SqlCommand(logicalSQL);
				command.CommandType = CommandType.Text;
				ExecuteSQLCommand(connectionString, command);
			}
			catch { throw; }
		}

		public static string GenerateTempDatabaseUniqueName(string suffix)
		{
			// The argument named suffix is placed first, followed by an underscore and the value
			// of DALUtility.RandomNumber(12).
			return $"{suffix}_{DALUtility.RandomNumber(12)}";
		}

		#endregion

		internal static void TransferData(string OleDbConnStr, string sqlConnStr, List<TablePair> tables)
		{
			using (SqlConnection sqlConn = new SqlConnection(sqlConnStr))
			{
				using (OleDbConnection oleConn = new OleDbConnection(OleDbConnStr))
				{
					oleConn.Open();
					sqlConn.Open();

					foreach (TablePair table in tables)
					{
						// Reads every column of each source table through OLE DB and streams it
						// straight into the matching SQL Server table.
						using (OleDbCommand oleCmd = new OleDbCommand(string.Format("SELECT * FROM [{0}]", table.DbfTableName), oleConn))
						{
							oleCmd.CommandType = CommandType.Text;
							using (OleDbDataReader oleReader = oleCmd.ExecuteReader())
							{
								using (SqlBulkCopy sqlCopy = new SqlBulkCopy(sqlConn))
								{
									// Rows are sent in batches of 500, with a timeout of 18000
									// seconds, which is five hours, per table.
									sqlCopy.BatchSize = 500;
									sqlCopy.BulkCopyTimeout = 18000;
									sqlCopy.DestinationTableName = string.Format("[{0}]", table.SqlTableName);
									// Without column mappings SqlBulkCopy matches columns by
									// position, so each source table's columns must be in the
									// destination table's order.
									sqlCopy.WriteToServer(oleReader);
								}
							}
						}
					}
				}
			}
		}

		public static string MakeCreateFolderScript()
		{
			// Joins the two root scripts with a newline so the second always starts on its own
			// line.
			return ResourceUtility.GetResourceFromPartialName("DB.RootDB.sql") + Environment.NewLine + ResourceUtility.GetResourceFromPartialName("DB.RootDBAppend.sql");
		}

		public static string[] GetSQLDataFolderPath(string connstring)
		{
			string[] result = new string[2];
			using (Microsoft.Data.SqlClient.SqlConnection conn = new Microsoft.Data.SqlClient.SqlConnection(connstring))
			{
				Server sqlSvr = new Server(new Microsoft.SqlServer.Management.Common.ServerConnection(conn));
				// Index 0 holds the default data folder and index 1 the default log folder; each
				// falls back to the master database's folder when no default is configured.
				result[0] = string.IsNullOrEmpty(sqlSvr.Settings.DefaultFile) ? sqlSvr.MasterDBPath : sqlSvr.Settings.DefaultFile;
				result[1] = string.IsNullOrEmpty(sqlSvr.Settings.DefaultLog) ? sqlSvr.MasterDBLogPath : sqlSvr.Settings.DefaultLog;
			}
			return result;
		}

		#region private methods
		private static string GetDataSource(string connectionString)
		{
			try
			{
				// Returns only the server part of the connection string, for logs; an unparsable
				// string gives an empty string.
				return new SqlConnectionStringBuilder(connectionString).DataSource;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		private static string GetDataFile(string connstring, string dbname)
		{
			try
			{
				string result = string.Empty;
				Microsoft.SqlServer.Management.Common.ServerConnection conn = new Microsoft.SqlServer.Management.Common.ServerConnection(new Microsoft.Data.SqlClient.SqlConnection(connstring));
				Server sqlSrv = new Server(conn);
				// Returns the physical path of the first file in the PRIMARY filegroup.
				result = sqlSrv.Databases[dbname].FileGroups["PRIMARY"].Files[0].FileName;
				conn.Disconnect();
				return result;
			}
			catch { throw; }
		}

		private static string GetLogicalFile(string connstring, string dbname)
		{
			string result = string.Empty;
			// Returns the logical name of the first data file, or an empty string when the
			// database is not found.
			string SQL = "SELECT name FROM sys.master_files WHERE database_id = DB_ID(@dbname) AND type_desc = 'ROWS'";

			using (SqlConnection cnn = new SqlConnection(connstring))
			{
				try
				{
					cnn.Open();
					using (SqlCommand cmd = new SqlCommand(SQL, cnn))
					{
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.AddWithValue("@dbname", (object)dbname ?? DBNull.Value);
						SqlDataReader rdr = cmd.ExecuteReader();
						if (rdr.HasRows)
						{
							rdr.Read();
							result = rdr.GetString(0);
						}
					}
					cnn.Close();
					cnn.Dispose();
				}
				catch
				{
					cnn.Close();
					cnn.Dispose();
					throw;
				}
				return result;
			}
		}

		private static string GetLogicalLog(string connstring, string dbname)
		{
			string result = string.Empty;
			// Returns the logical name of the first log file, or an empty string when the database
			// is not found.
			string SQL = "SELECT name FROM sys.master_files WHERE database_id = DB_ID(@dbname) AND type_desc = 'LOG'";

			using (SqlConnection cnn = new SqlConnection(connstring))
			{
				try
				{
					cnn.Open();
					using (SqlCommand cmd = new SqlCommand(SQL, cnn))
					{
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.AddWithValue("@dbname", (object)dbname ?? DBNull.Value);
						SqlDataReader rdr = cmd.ExecuteReader();
						if (rdr.HasRows)
						{
							rdr.Read();
							result = rdr.GetString(0);
						}
					}
					cnn.Close();
					cnn.Dispose();
				}
				catch
				{
					cnn.Close();
					cnn.Dispose();
					throw;
				}
				return result;
			}
		}
		#endregion

		public static bool TableExists(string connectionString, string tableName, string schemaName)
		{
			using (var conn = new SqlConnection(connectionString))
			{
				try
				{
					bool result = false;
					conn.Open();
					// Matches on both table and schema name, so a table of the same name in
					// another schema does not count.
					using (var cmd = new SqlCommand(@"select count(*) from sys.tables t inner join sys.schemas s on t.schema_id = s.schema_id where t.name=@tableName and s.name = @schemaName", conn))
					{
						cmd.Parameters.AddWithValue(@"@tableName", tableName);
						cmd.Parameters.AddWithValue(@"@schemaName", schemaName);
						result = DbConverter.ToBool(cmd.ExecuteScalar());
					}
					conn.Close();
					conn.Dispose();
					return result;
				}
				catch
				{
					conn.Close();
					conn.Dispose();
					throw;
				}
			}

		}

		public static bool ExistsTable(string name, string schema, string database)
		{
			// A missing name or database answers false; a missing schema falls back to dbo.
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(database))
				return false;

			if (string.IsNullOrEmpty(schema))
				schema = "dbo";

			// Clones the engine's connection settings so pointing it at another database does not
			// change the shared object.
			var connection = DALEngine.ConnectionOM.Clone();
			connection.DatabaseName = database;

			Microsoft.SqlServer.Management.Common.ServerConnection svrCnn = new Microsoft.SqlServer.Management.Common.ServerConnection(new Microsoft.Data.SqlClient.SqlConnection(connection.ConnectionString));
			Server sqlSvr = new Server(svrCnn);
			// The checks short-circuit, so the schema and table are only looked up when the
			// database exists.
			return sqlSvr.Databases.Contains(database) &&
					sqlSvr.Databases[database].Schemas.Contains(schema) &&
					sqlSvr.Databases[database].Tables.Contains(name, schema);
		}

		/// <summary>
		/// Shared logger for every method here; as the only static field initializer it is set
		/// before any static method runs.
		/// </summary>
		static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DatabaseUtility));

		public static IList<ColumnMetaData> GetColumnsMetaData(string connectionString, string tableName, string schemaName)
		{
			try
			{
				IList<ColumnMetaData> result = new List<ColumnMetaData>();

				// LEFT JOINs keep columns with no key constraint, giving them null constraint
				// values; a column in several key constraints, such as a primary key that is also
				// a foreign key, comes back once per constraint.
				string sql = @"SELECT col.COLUMN_NAME, 
	                                            col.DATA_TYPE, 
	                                            col.IS_NULLABLE,
	                                            col.CHARACTER_MAXIMUM_LENGTH, 
	                                            col.NUMERIC_PRECISION, 
	                                            col.NUMERIC_SCALE,
	                                            tblContraint.CONSTRAINT_NAME,
	                                            tblContraint.CONSTRAINT_TYPE,
                                                columnproperty(object_id(col.TABLE_NAME),col.COLUMN_NAME,'IsIdentity') IS_IDENTITY
                                            FROM INFORMATION_SCHEMA.COLUMNS col
                                            INNER JOIN INFORMATION_SCHEMA.TABLES tbl
	                                            on col.TABLE_NAME = tbl.TABLE_NAME
	                                            and col.TABLE_SCHEMA = tbl.TABLE_SCHEMA
                                            LEFT JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE keyCol 
	                                            on keyCol.TABLE_NAME = tbl.TABLE_NAME 
	                                            and keyCol.TABLE_SCHEMA = tbl.TABLE_SCHEMA
	                                            and keyCol.COLUMN_NAME = col.COLUMN_NAME
                                            LEFT JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS tblContraint 
	                                            on tblContraint.TABLE_NAME = tbl.TABLE_NAME 
	                                            and tblContraint.TABLE_SCHEMA = tbl.TABLE_SCHEMA
	                                            and tblContraint.CONSTRAINT_NAME = keyCol.CONSTRAINT_NAME
                                            WHERE col.TABLE_NAME = @tableName AND tbl.TABLE_SCHEMA = @schemaName";

				using (SqlCommand sqlCommand = new SqlCommand())
				{
					sqlCommand.CommandText = sql;
					sqlCommand.Parameters.AddWithValue(@"@tableName", tableName);
					sqlCommand.Parameters.AddWithValue(@"@schemaName", schemaName);

					using (SqlDataReader rdr = ExecuteDataReader(connectionString, sqlCommand))
					{
						while (rdr.Read())
						{
							result.Add(new ColumnMetaData()
							{
								ColumnName = DbConverter.ToString(rdr["COLUMN_NAME"]),
								DataType = DbConverter.ToString(rdr["DATA_TYPE"].ToString()),
								AllowNull = DbConverter.ToString(rdr["IS_NULLABLE"]) != "NO",
								MaxLength = DbConverter.ToInt32(rdr["CHARACTER_MAXIMUM_LENGTH"].ToString()),
								NumericPrecision = DbConverter.ToInt32(rdr["NUMERIC_PRECISION"].ToString()),
								NumericScale = DbConverter.ToInt32(rdr["NUMERIC_SCALE"].ToString()),
								ConstraintName = DbConverter.ToString(rdr["CONSTRAINT_NAME"]),
								ConstraintType = GetConstraintType(DbConverter.ToString(rdr["CONSTRAINT_TYPE"])),
								IsIdentity = DbConverter.ToBool(rdr["IS_IDENTITY"])
							});
						}
					}
				}
				return result;
			}
			catch { throw; }
		}

		private static ConstraintType GetConstraintType(string constraintTypeString)
		{
			ConstraintType constraintType = ConstraintType.None;
			// Only primary and foreign keys are mapped; unique constraints and unknown texts give
			// ConstraintType.None.
			switch (constraintTypeString)
			{
				case "PRIMARY KEY":
					constraintType = ConstraintType.PrimaryKey;
					break;
				case "FOREIGN KEY":
					constraintType = ConstraintType.ForeignKey;
					break;
			}

			return constraintType;
		}

		public static List<string> GetCustomTables()
		{
			// Finds the names of tables in schema x that have a column named _i, using the current
			// context's connection.
			var select = string.Format(@"SELECT t.name FROM sys.columns c join sys.tables t on t.object_id = c.object_id WHERE c.name = '_i' AND t.schema_id = (SELECT schema_id FROM sys.schemas WHERE name='{0}')", "x");

			using (var drr = ExecuteDataReader(DALEngine.CurrentContext.ConnectionString, new SqlCommand(select)))
			{
				// Returns null only when no reader comes back; a query with no matches gives an
				// empty list.
				if (drr == null)
					return null;

				List<string> result = new List<string>();
				if (drr.HasRows)
				{
					while (drr.Read())
						result.Add(drr.GetString(0));
				}
				return result;
			}
		}

		public static void CorrectCustomTable(string name)
		{
			// Null _i values must become 0 before the next batch, or changing the column to NOT
			// NULL would fail.
			var update = string.Format("UPDATE [{0}].[{1}] SET [_i] = 0 WHERE [_i] IS NULL", "x", name);
			update += Environment.NewLine;
			update += "GO";
			update += Environment.NewLine;
			update += string.Format("ALTER TABLE [{0}].[{1}] ALTER COLUMN [_i] INT NOT NULL", "x", name);
			update += Environment.NewLine;
			update += "GO";
			update += Environment.NewLine;
			// The default constraint DF_<table>_i is added only when it does not already exist, so
			// running this twice does not fail.
			update += string.Format("IF NOT EXISTS(SELECT * FROM sys.default_constraints WHERE parent_object_id = OBJECT_ID('{0}.{1}') AND schema_id = (select schema_id from sys.schemas where name = '{0}') and NAME = 'DF_{1}_i')", "x", name);
			update += Environment.NewLine;
			update += string.Format("ALTER TABLE [{0}].[{1}] ADD CONSTRAINT [DF_{1}_i] Default (0) FOR [_i]", "x", name);
			update += Environment.NewLine;
			update += "GO";

			// A null dbName selects the transactional overload, so all three GO-separated batches
			// commit or roll back together.
			DatabaseUtility.ExecuteBatchQuery(DALEngine.CurrentContext.ConnectionString, update, null);
		}
	}
}
