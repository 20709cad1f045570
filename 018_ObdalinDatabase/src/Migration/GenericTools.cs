/*
 * Helpers that load SQL scripts from embedded resources, run them in a fixed order on a connection
 * and grant a database role rights on each object they create. They also copy table contents into
 * a SQL database from a DBF file, from the same database, from another database on the same
 * server, or from another SQL server. The copy paths resolve the destination name with
 * formatTableName and get a handle with getTableHandle, which reports whether the caller opened
 * the handle and must close it. They flush the destination before and after the copy. The source
 * database's short name and serial come from the catalog of a folder.data or Org.data connection
 * string. Failures come back as return codes, with 9999 when Append catches an exception, or as
 * ErrorMigration entries.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Obdalin.Database;
using Obdalin.Database.Ads;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Interfaces;
using Obdalin.Database.Properties;
using Obdalin.Database.Sql;
using System.IO;
using System.Globalization;
using static Obdalin.Database.Class.SQL.SQLTools;
using System.Collections;

namespace Obdalin.Database.Migration
{
	[ComVisible(false)]
	public static class GenericTools
	{
		/// <summary>
		/// Role that receives the rights built in CreateSqlScript, and only when the connection's
		/// current database is ZALRINEX_DB_NAME.
		/// </summary>
		public const string DB_ROLE_NAME = "ZALRINEX-GeneralDatabase-DatabaseRole";
		public const string SERVER_ROLE_NAME = "Obdalin-Server-Role";
		public const string SERVER_ROLE_NAME_LIC = "Obdalin-Server-Role-Lic";
		/// <summary>
		/// Catalog of the shared database; comparing against it switches grants on and selects
		/// Org.data or the destination's connection settings in the copy helpers.
		/// </summary>
		public const string ZALRINEX_DB_NAME = "ObdalinClassicDB";

		#region private

		/// <summary>
		/// Shared instance used to merge a connection string with a data folder path into the
		/// parameter that Connect26 expects.
		/// </summary>
		static internal ZALRINEXSqlUtils utils = new ZALRINEXSqlUtils();

		#endregion private

		#region internal

		/// <summary>
		/// Keeps resource keys that start with db plus "_" or with "BOTHDB_", then sorts them by
		/// the number after that prefix, adding 1000 to database-specific keys so that BOTHDB
		/// scripts numbered below 1000 run first. Example with db "DATA": "DATA_3_CreateTable_X"
		/// sorts as 1003 and "BOTHDB_12_Y" as 12, so "BOTHDB_12_Y" comes first. A key with no
		/// numeric part after the prefix makes Convert.ToInt32 throw.
		/// </summary>
		internal static string[] GetScriptsArray(string db)
		{
			var dbScripts = new List<string>();
			// Length of the prefix plus its underscore, where the order number starts.
			int dbLen = db.Length + 1;
			// Reads the resource set for the current culture, creating it if needed and falling
			// back to parent cultures.
			foreach (DictionaryEntry item in Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))
			{
				string key = item.Key.ToString();
				if (key.StartsWith(db + "_") || key.StartsWith("BOTHDB_"))
				{
					dbScripts.Add(key);
				}
			}

			return dbScripts.OrderBy(x => x.StartsWith(db) ? Convert.ToInt32(x.Substring(dbLen, x.IndexOf('_', dbLen) - dbLen)) + 1000 : Convert.ToInt32(x.Substring("BOTHDB_".Length, x.IndexOf('_', "BOTHDB_".Length) - "BOTHDB_".Length))).ToArray();
		}

		// Crée les tables dans SQL
		internal static bool CreateSqlScript(string[] scripts, SqlConnection sqlConn, ref List<ErrorMigration> err)
		{
			// Convenience overload that drops the count of created tables.
			int x;
			return CreateSqlScript(scripts, sqlConn, ref err, out x);
		}

		// Crée les tables dans SQL
		internal static bool CreateSqlScript(string[] scripts, SqlConnection sqlConn, ref List<ErrorMigration> err, out int tableCreated)
		{
			// Rights used for tables and views; %VAL% is replaced by the object name.
			string[] tableRight = new string[]
			{
				("ALTER " + "ON [dbo].[%VAL%]"),
				("CONTROL ON [dbo].[%VAL%]"),
				("DELETE ON [dbo].[%VAL%]"),
				("INSERT ON [dbo].[%VAL%]"),
				("REFERENCES ON [dbo].[%VAL%]"),
				("SELECT ON [dbo].[%VAL%]"),
				("TAKE OWNERSHIP ON [dbo].[%VAL%]"),
				("UPDATE ON [dbo].[%VAL%]")
			};

			// Rights used for stored procedures; EXECUTE and VIEW DEFINITION replace the
			// data-access rights of tables.
			string[] storeProcedureRight = new string[]
			{
				("ALTER " + "ON [dbo].[%VAL%]"),
				("CONTROL ON [dbo].[%VAL%]"),
				("EXECUTE ON [dbo].[%VAL%]"),
				("TAKE OWNERSHIP ON [dbo].[%VAL%]"),
				("VIEW DEFINITION ON [dbo].[%VAL%]")
			};

			List<string> roleRightToAdd = new List<string>();
			bool bErr = false;
			tableCreated = 0;
			foreach (var s in scripts)
			{
				string sqlString = Resources.ResourceManager.GetString(s);

				if (string.IsNullOrEmpty(sqlString))
				{
					err.Add(new ErrorMigration( "Cannot found script " + s, MigrationErrorLevel.Critical, new Exception("Cannot found script " + s)));
					bErr = true;
				}
				else if (!Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery(sqlString, sqlConn))
				{
					err.Add(new ErrorMigration("Cannot create script " + s + " in " + sqlConn.Database, MigrationErrorLevel.Critical, new Exception("Cannot create script " + s)));
					bErr = true;
				}
				else
				{
					// Only table scripts are counted; procedures and views succeed without
					// changing tableCreated.
					if (s.Contains("_CreateTable_"))
						tableCreated++;

					// define role and user right
					roleRightToAdd.Clear();
					string[] roleDef = null;
					string item = string.Empty;
					if (s.Contains("_CreateProcedure_"))
					{
						roleDef = storeProcedureRight;
						item = s.Substring(s.LastIndexOf("_CreateProcedure_") + ("_CreateProcedure_").Length);
					}
					else if (s.Contains("_CreateView_"))
					{
						roleDef = tableRight;
						item = s.Substring(s.LastIndexOf("_CreateView_") + ("_CreateView_").Length);
					}
					else if (s.Contains("_CreateTable_"))
					{
						roleDef = tableRight;
						item = s.Substring(s.LastIndexOf("_CreateTable_") + ("_CreateTable_").Length);
					}
                    else
                    {
						item = s.Substring(s.LastIndexOf("_") + ("_").Length);
                    }

					if (roleDef != null)
					{
						foreach (string roleTmp in roleDef)
							roleRightToAdd.Add(roleTmp.Replace("%VAL%", item));

						// Grants are attempted only in the shared database; in any other database
						// the built rights are discarded without error.
						if (sqlConn.Database == ZALRINEX_DB_NAME && !UsersAndRolesTools.GrantTo(sqlConn, DB_ROLE_NAME, roleRightToAdd.ToArray()))
						{
							err.Add(new ErrorMigration("cannot add right on " + item, MigrationErrorLevel.Critical, new Exception("cannot add right on " + item)));
							bErr = true;
						}
					}
				}
			}
			// True only when every script was found, executed and, where applicable, granted.
			return !bErr;
		}

		// Return the object sql_name 
		internal static string computeSQLDataBaseName(string dbfPath, string databaseName)
		{
			//Extraction du nom de la base a partir du repertoire courant
			if (string.IsNullOrEmpty(databaseName))
			{
				// A trailing backslash is added so that GetDirectoryName keeps the last folder
				// instead of dropping it. Example: "C:\Data\Soc1" becomes "C:\Data\Soc1\", the
				// directory is "C:\Data\Soc1", and the result is "SOC1". A non-empty databaseName
				// is returned unchanged.
				if (dbfPath[dbfPath.Length - 1] != '\\')
					dbfPath += "\\";

				var tempDossierNomBD = Path.GetDirectoryName(dbfPath).Split('/', '\\');
				return tempDossierNomBD[tempDossierNomBD.Length - 1].ToUpper();
			}
			else
			{
				return databaseName;
			}
		}

		// Lit le fichier DBF afin de le convertir en table SQL
		// Retourne true si reussi
		public static bool CopyDbfInSQL(SqlDatabase sqlDB, string fileToCopy, string sqlTableName)
		{
			// Any exception, including one raised while closing the source after the copy, turns
			// the result into false.
			bool bCopied = false;
			try
			{
				// Constructeur
				string sSerial = string.IsNullOrEmpty(sqlDB.serial) ? "0" : sqlDB.serial;

				// An empty serial is replaced by "0" before the exporter is built on the
				// database's short name and path.
				Export db = new Export( "", sSerial, sqlDB.socShortName, sqlDB.pathName, "", true, null, "");
				// init export
				db.InitBulkConnection(sqlDB.sqlClass.mySqlConnection);

				// Copier la table
				bCopied = db.MigrateTable(fileToCopy, sqlTableName);

				// Fermer la connexion
				db.DBSource.CloseAllTables();
				db.DBSource.Disconnect(db.adsConnectHdl);
			}
			catch (Exception)
			{
				bCopied = false;
			}

			return bCopied;
		}

		/// <summary>
		/// Both names are resolved against the destination database because source and destination
		/// share it. Handles not supplied (zero or less) are looked up or opened. Contents are
		/// copied with the given filter option, and only the handles opened here are closed. If
		/// either handle is still not positive, INVALID_HANDLE is returned.
		/// </summary>
		internal static int AppendInsideSameDataBase(SqlDatabase sqlDBDest, SqlDatabase.CopyTableParameters copyTableParameters,
			int hdlOrigin, int hTableTo, int iFilterOption)
		{
			int ret = 0;
			bool needToCloseOrigin = false;
			bool needToCloseDest = false;
			string sqlname = formatTableName(copyTableParameters.fileOrigin, sqlDBDest);
			string sqlnameDest = formatTableName(copyTableParameters.fileDest, sqlDBDest);

			if (hdlOrigin <= 0)
			{
				ret = getTableHandle(sqlDBDest, sqlname, copyTableParameters.fileOrigin, ref hdlOrigin, ref needToCloseOrigin);
				if (ret != 0)
					return ret;
			}
			if (hTableTo <= 0)
			{
				ret = getTableHandle(sqlDBDest, sqlnameDest, copyTableParameters.fileDest, ref hTableTo, ref needToCloseDest);
				if (ret != 0)
					return ret;
			}

			if (hdlOrigin > 0 && hTableTo > 0)
			{
				sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);
				ret = sqlDBDest.sqlClass.SQLCopyTableContents(hdlOrigin, hTableTo, iFilterOption);
				sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);
				if (needToCloseOrigin)
					sqlDBDest.CloseIndex(hdlOrigin);
				if (needToCloseDest)
					sqlDBDest.CloseIndex(hTableTo);

				return ret;
			}
			else
				return (int)AdsReturnCode.INVALID_HANDLE;
		}

		/// <summary>
		/// Builds a throwaway SqlDatabase for the source folder and reads its name and serial from
		/// that folder's settings file. It reuses an already open source handle when one exists.
		/// Otherwise it connects, using sourceConnexionString or else the folder.data beside the
		/// origin file, and opens the table. A non-empty sFilter copies from a SELECT cursor with
		/// option 1 instead of from the whole table. Only the connection, statement and table
		/// opened here are closed.
		/// </summary>
		internal static int AppendInsideSameServer(SqlDatabase sqlDBDest, SqlDatabase.CopyTableParameters copyTableParameters,
			int hdlOrigin, int hTableTo, int iFilterOption, string sourceConnexionString = "")
		{
			int ret = 0;
			SQLTable tableFrom = null;
			bool needToCloseDest = false;
			string sqlnameDest = formatTableName(copyTableParameters.fileDest, sqlDBDest);
			bool openHandle = false;
			SqlDatabase sqlDBSource = null;
			SQLCursor cursorOrigin = null;
			int iHandleConnect = -1;
			int iOrigSqlstmt = -1;
			int iHOrigCursor = -1;
			SQLTable tableTo = null;

			if (hTableTo <= 0)
			{
				ret = getTableHandle(sqlDBDest, sqlnameDest, copyTableParameters.fileDest, ref hTableTo, ref needToCloseDest);
				if (ret != 0)
					return ret;
			}

			// Destination table object looked up from the destination's handle registry, as
			// SQLCopyTableContents works on objects rather than handles.
			tableTo = sqlDBDest.sqlClass._handles.GetTable(hTableTo);
			sqlDBSource = new SqlDatabase();
			sqlDBSource.tempPath = sqlDBDest.tempPath;
			sqlDBSource.socShortName = copyTableParameters.socNameSource;

			// The source path ends with a backslash and must be set before
			// getSQLDBInfoFromFolderDataFile, which reads the settings file from it.
			sqlDBSource.pathName = Path.GetDirectoryName(copyTableParameters.fileOrigin);
			if (!sqlDBSource.pathName.EndsWith("\\")) sqlDBSource.pathName += "\\";
			getSQLDBInfoFromFolderDataFile(sqlDBSource);
			string sqlname = formatTableName(copyTableParameters.fileOrigin, sqlDBSource);
			// A non-success lookup means the source table is not open yet, so this method opens it
			// and becomes responsible for closing it.
			if (sqlDBSource.sqlClass.SQLGetTableHandle(sqlname, ref hdlOrigin) != (int)AdsReturnCode.SUCCESS)
			{
				openHandle = true;
				if (string.IsNullOrEmpty(sourceConnexionString))
				{
					// Without an explicit connection string the source folder must hold
					// folder.data; otherwise FILE_NOT_FOUND is returned before any connection is
					// made.
					if (!File.Exists(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "folder.data")))
						return (int)AdsReturnCode.FILE_NOT_FOUND;

					FolderXml folderXml = new FolderXml(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "folder.data"));

					SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(folderXml.GetConnectionString());
					ret = sqlDBSource.Connect26(utils.Connect26CombineParam(builder.ConnectionString, sqlDBSource.pathName), 0, ref iHandleConnect);
				}
				else
					ret = sqlDBSource.Connect26(utils.Connect26CombineParam(sourceConnexionString, sqlDBSource.pathName), 0, ref iHandleConnect);

				if (ret != 0)
					return ret;

				ret = sqlDBSource.sqlClass.SQLOpenTable(iHandleConnect, copyTableParameters.fileOrigin, "", AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT, ref hdlOrigin);
				if (ret != 0)
					return ret;

				tableFrom = sqlDBSource.sqlClass._handles.GetTable(hdlOrigin);
			}
			else
			{
				tableFrom = sqlDBSource.sqlClass._handles.GetTable(hdlOrigin);
			}

			// The filter text is appended as the WHERE clause of a SELECT on the source table's
			// SQL name.
			if (!string.IsNullOrEmpty(copyTableParameters.sFilter))
			{
				sqlDBSource.CreateSQLStatement(iHandleConnect, ref iOrigSqlstmt);
				sqlDBSource.PrepareSQL(iOrigSqlstmt, "SELECT * FROM [" + tableFrom.sqlName + "] WHERE " + copyTableParameters.sFilter);
				sqlDBSource.ExecuteSQL(iOrigSqlstmt, ref iHOrigCursor);
				cursorOrigin = sqlDBSource.sqlClass._handles.GetCursor(iHOrigCursor);
			}
			sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);
			// The last argument tells the copy whether its source is a filtered cursor (1) or the
			// whole table (0).
			ret = sqlDBSource.sqlClass.SQLCopyTableContents(
				string.IsNullOrEmpty(copyTableParameters.sFilter) ? tableFrom : cursorOrigin
				, tableTo
				, !string.IsNullOrEmpty(copyTableParameters.sFilter) ? 1 : 0);
			sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);

			if (openHandle)
			{
				sqlDBSource.CloseSQLStatement(iOrigSqlstmt);
				sqlDBSource.CloseTable(hdlOrigin);
				sqlDBSource.Disconnect(iHandleConnect);
			}
			else if (iOrigSqlstmt != -1)
				sqlDBDest.CloseIndex(iOrigSqlstmt);

			if (needToCloseDest)
			{
				sqlDBDest.CloseTable(hTableTo);
			}

			return ret;
		}


		/// <summary>
		/// Connects to the source server and copies through Append with the connected source
		/// database. For data folders the credentials come from the source folder's folder.data.
		/// For the shared database they come from the destination folder's folder.data with the
		/// catalog forced to ZALRINEX_DB_NAME. The source connection is closed after the copy, and
		/// the destination handle only if it was opened here.
		/// </summary>
		internal static int AppendFromOtherSQLServer(SqlDatabase sqlDBDest, SqlDatabase.CopyTableParameters copyTableParameters, int hTableDest, int iFilterOption)
		{
			bool needToClose = false;
			int ret = 0;
			SqlDatabase sqlDBOrig = new SqlDatabase();
			string sSourceDBFPath = Path.GetDirectoryName(copyTableParameters.fileOrigin);
			string sqlnameDest = formatTableName(copyTableParameters.fileDest, sqlDBDest);
			int hConnect = -1;

			SqlConnectionStringBuilder conStringBuilder = null;
			// users or data
			if (copyTableParameters.socNameSource != ZALRINEX_DB_NAME)
			{
				FolderXml folder = new FolderXml(Path.Combine(sSourceDBFPath, "folder.data"));
				conStringBuilder = new SqlConnectionStringBuilder(folder.GetConnectionString());
			}
			else
			{
				FolderXml folder = new FolderXml(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileDest), "folder.data"));
				conStringBuilder = new SqlConnectionStringBuilder(folder.GetConnectionString());
				// The chained assignment sets both the builder's catalog and the source object's
				// database name.
				conStringBuilder.InitialCatalog = sqlDBOrig.sqlDatabase = ZALRINEX_DB_NAME;
			}

			// The variable is reused to hold the combined connection parameter rather than a
			// folder path.
			sSourceDBFPath = utils.Connect26CombineParam(conStringBuilder.ConnectionString, Path.GetDirectoryName(copyTableParameters.fileOrigin));

			if (copyTableParameters.socNameSource == ZALRINEX_DB_NAME)
			{
				// For the shared database the combined parameter becomes serverOrigin, which
				// Append then uses as its source path.
				copyTableParameters.serverOrigin = sSourceDBFPath;
			}

			ret = sqlDBOrig.Connect26(sSourceDBFPath, 1, ref hConnect);
			if (ret != (int)AdsReturnCode.SUCCESS)
				return ret;

			sqlDBOrig.pathName = Path.GetDirectoryName(copyTableParameters.fileOrigin);
			if (!sqlDBOrig.pathName.EndsWith("\\")) sqlDBOrig.pathName += "\\";

			if (hTableDest <= 0)
			{
				ret = getTableHandle(sqlDBDest, sqlnameDest, copyTableParameters.fileDest, ref hTableDest, ref needToClose);
				if (ret != 0)
					return ret;
			}

			// Fills the source short name and serial from the catalog, as
			// getSQLDBInfoFromConnectionString describes.
			getSQLDBInfoFromConnectionString(conStringBuilder, sqlDBOrig);
			
			// avoid linking locks
			sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableDest);
			ret = Append(sqlDBDest, copyTableParameters, sqlDBOrig, (FilterOption)iFilterOption);
        
			sqlDBOrig.Disconnect(hConnect);
			
			// avoid blocking links
			sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableDest);

			if (needToClose)
				sqlDBDest.CloseIndex(hTableDest);

			return ret;
		}

        /// <summary>
        /// Returns NO_FILE_FOUND when the origin file is missing or the destination table does not
        /// exist in SQL, before any handle is opened. The copy runs through Append with a new
        /// AdsDatabase as source.
        /// </summary>
        internal static int AppendDbfInSQL(SqlDatabase sqlDB, SqlDatabase.CopyTableParameters copyTableParameters, int hTableTo = 0, FilterOption iFilterOption = FilterOption.ADS_IGNOREFILTERS)
		{
			string dbfFileName = formatTableName(copyTableParameters.fileDest, sqlDB);
			int ret = 0;
			bool needToClose = false;

			if (!File.Exists(copyTableParameters.fileOrigin))
				return (int)AdsReturnCode.NO_FILE_FOUND;

			if (!sqlDB.sqlClass.SQLTableExists(copyTableParameters.fileDest))
				return (int)AdsReturnCode.NO_FILE_FOUND;

			// The lookup runs first; getTableHandle repeats it and opens the table only if it is
			// still not found.
			if (hTableTo <= 0 && sqlDB.sqlClass.SQLGetTableHandle(dbfFileName, ref hTableTo) != (int)AdsReturnCode.SUCCESS)
			{
				ret = getTableHandle(sqlDB, dbfFileName, copyTableParameters.fileDest, ref hTableTo, ref needToClose);
				if (ret != 0)
					return ret;
			}

			// avoid linking locks
			sqlDB.sqlClass.SQLFlushFileBuffers(hTableTo);
			ret = Append(sqlDB, copyTableParameters, new AdsDatabase(), iFilterOption);
			// avoid blocking links
			sqlDB.sqlClass.SQLFlushFileBuffers(hTableTo);

			if (needToClose)
				sqlDB.CloseIndex(hTableTo);

			return ret;
		}

		/// <summary>
		/// Opens the source through the exporter and appends its rows into the destination table
		/// named in copyTableParameters.
		/// </summary>
		internal static int Append(SqlDatabase sqlDB, SqlDatabase.CopyTableParameters copyTableParameters, IDatabase dbSource, FilterOption iFilterOption= FilterOption.ADS_IGNOREFILTERS)
		{
			// Is 9999 whenever an exception occurs;
			// exceptions are swallowed and reported only through this code.
			int ret = 9999;
			int hSourceTable = 0;
			int adsConnectHdl = 0;
			bool needToClose = false; // source
			string dbfPath = "";

			try
			{
				dbSource.tempPath = sqlDB.tempPath;
				Export itransfert = new Export(sqlDB, dbSource);
				itransfert.InitBulkConnection(sqlDB.sqlClass.mySqlConnection);
				// serverOrigin, when set, is the combined connection parameter built in
				// AppendFromOtherSQLServer and takes precedence over the origin file's folder.
				if (!string.IsNullOrEmpty(copyTableParameters.serverOrigin))
				{
					dbfPath = copyTableParameters.serverOrigin;
				}
				else
				{
					dbfPath = Path.GetDirectoryName(copyTableParameters.fileOrigin);
				}

				ret = itransfert.connectToDBF(
					dbfPath,
					copyTableParameters.fileOrigin,
					copyTableParameters.sFilter,
					ref hSourceTable,
					ref needToClose, 
					ref adsConnectHdl,
					copyTableParameters.OpenSourceInExclusiveMode);
				// AppendTable runs only after the source connected successfully; otherwise the
				// connection code is returned as is.
				if (ret == (int)AdsReturnCode.SUCCESS)
				{
					ret = itransfert.AppendTable(copyTableParameters, hSourceTable, adsConnectHdl, iFilterOption);
				}

				// The source table is closed only when connectToDBF opened it.
				if (needToClose)
					itransfert.DBSource.CloseTable(hSourceTable);
			}
			catch (Exception)
			{
				ret = 9999;
			}
			return ret;
		}
		#endregion internal

		#region private

		/// <summary>
		/// Turns a file path into the SQL object name; temporary tables are mapped to their
		/// temporary object name.
		/// </summary>
		internal static string formatTableName(string fileName, SqlDatabase sqlDatabase)
		{
			string sqlname= SQLTools.GetCleanTableName(fileName, sqlDatabase);

			if (SQLTools.IsTempTable(fileName, sqlDatabase.sqlClass.sqlData))
			{
				sqlname = SQLTools.GetSqlObjTempName(sqlname, sqlDatabase.sqlClass.sqlData);
			}

			return sqlname;
		}

		/// <summary>
		/// On an existing handle returns SUCCESS with needToClose false. Otherwise it opens the
		/// table on the current connection and sets needToClose true, even when the open fails, and
		/// returns the open's code.
		/// </summary>
		internal static int getTableHandle(SqlDatabase db, string tableName, string tablePath, ref int hTable, ref bool needToClose)
		{
			needToClose = false;
			if (db.sqlClass.SQLGetTableHandle(tableName, ref hTable) != (int)AdsReturnCode.SUCCESS)
			{
				needToClose = true;
				return db.sqlClass.SQLOpenTable(db.sqlClass.GetHandleForActualConnection() , tablePath, "",
					AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING,
					AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT,
					ref hTable);
			}
			return (int)AdsReturnCode.SUCCESS;
		}
		#endregion
		/// <summary>
		/// Test if the server is ok
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="orgPath">pass the path that cntains folder.data</param>
		/// <param name="exception"></param>
		/// <param name="forceOrgUpdate">paramter that forced an org.data creation or update</param>
		/// <returns></returns>
		public static bool CheckObdalinClassicDB(string connectionString, string orgPath, out Exception exception, bool forceOrgUpdate = false)
        {
            // Only the first recorded error's exception is returned; it stays null on success or
            // when no error was recorded.
            exception = null;
			ObdalinClassicDB db = new ObdalinClassicDB(connectionString, orgPath, forceOrgUpdate, UsersAndRolesTools.TypeOfUser.None);
			bool bOk = db.Start();
			if (!bOk)
            {
				var err = db.GetErrors();
				if (err.Count() > 0)
					exception = err.First().exception;
			}
			return bOk;
		}

		/// <summary>
		/// Return the 7 last char of the serial
		/// </summary>
		/// <param name="serial"></param>
		/// <returns></returns>
		internal static string GetUsersEncryptCode(string serial)
		{
			// Serials shorter than 7 characters are returned whole; for example "AB12345678" gives
			// "2345678".
			if (serial.Length < 7)
				return serial;

			return serial.Substring(serial.Length - 7);
		}

		/// <summary>
		/// The shared database reads Org.data, other databases read folder.data; pathName must
		/// already be set.
		/// </summary>
		private static void getSQLDBInfoFromFolderDataFile(SqlDatabase sqlDatabase)
		{
			string sConnectionString;
			if (!string.IsNullOrEmpty(sqlDatabase.socShortName) && sqlDatabase.socShortName == ZALRINEX_DB_NAME)
			{
				OrgXml org = new OrgXml(Path.Combine(sqlDatabase.pathName, "Org.data"));
				sConnectionString = org.GetConnectionString();
			}
			else
			{
				FolderXml folder = new FolderXml(Path.Combine(sqlDatabase.pathName, "folder.data"));
				sConnectionString = folder.GetConnectionString();
			}

			getSQLDBInfoFromConnectionString(new SqlConnectionStringBuilder(sConnectionString), sqlDatabase);
		}

		private static void getSQLDBInfoFromConnectionString(SqlConnectionStringBuilder sqlConnectionStringBuilder, SqlDatabase sqlDatabase)
		{
			int iSerial;
			// The text after the last underscore must be an integer, e.g. "SOC_123" gives
			// socShortName "SOC" and serial "123"; catalogs starting with "ZALRINEX_LIC_" keep their
			// full name. Otherwise the database is left unchanged.
			if (sqlConnectionStringBuilder.InitialCatalog.IndexOf('_') > -1
					&& int.TryParse(sqlConnectionStringBuilder.InitialCatalog.Substring(sqlConnectionStringBuilder.InitialCatalog.LastIndexOf('_') + 1), out iSerial)) // take number after last _
			{
				// Example: "ZALRINEX_LIC_5" keeps its full name as short name while serial becomes
				// "5".
				if (sqlConnectionStringBuilder.InitialCatalog.StartsWith("ZALRINEX_LIC_", StringComparison.InvariantCultureIgnoreCase)) // LIC DB
					sqlDatabase.socShortName = sqlConnectionStringBuilder.InitialCatalog;
				else
					sqlDatabase.socShortName = sqlConnectionStringBuilder.InitialCatalog.Replace("_" + iSerial.ToString(), "");
				// The serial is the parsed integer, so leading zeros are lost.
				sqlDatabase.serial = iSerial.ToString();
			}
		}
	}
}
