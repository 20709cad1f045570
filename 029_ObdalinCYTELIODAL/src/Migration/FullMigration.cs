/*
 * Copies an unpacked accounting-folder export into a destination folder database. Perform runs one
 * fixed sequence: it marks the folder in progress and unzips the export. It loads every matching
 * DBF table through OLE DB into a freshly created temporary SQL Server database and prepares that
 * data with a script. It then turns the param table into book-year and period rows, and runs
 * accounting scripts and helper migration classes against the temporary and destination databases.
 * Steps pass state through fields: the zip prefix picks the DBF tables, the Intrastat flag gates
 * one step, the archived year feeds the archive script, and _sql_script carries token
 * substitutions. The temporary database is dropped in the finally block once it has been created.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.DAL.DatabaseCreation;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.DAL.Models;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.DTO;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Migration
{
    using Folder = Obdalin.CYTELIO.OM.Global.Folder;
    using FolderDAO = Obdalin.CYTELIO.DAL.Global.FolderDAO;
	/// <summary>
	/// Perform reads two public fields that the constructor does not set: ProcessId in
	/// UpdateProgress and SupportedControls in MigrateCustomFields.
	/// </summary>
	public class FullMigration
	{
		#region Field

		private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FullMigration));
		/// <summary>
		/// Identifies the global process whose completion percentage UpdateProgress writes at 30,
		/// 40, 50 and 60.
		/// </summary>
		public Guid ProcessId;

		/// <summary>
		/// Gets or sets the connection to folder database where to copy
		/// </summary>
		public ConnectionOM DestFolderConnection;

		/// <summary>
		/// Gets or sets the connection to the temporary database
		/// </summary>
		public ConnectionOM TemporaryConnection;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="source_connection">The connection object to folder database</param>
		/// <param name="targetFolderId">The folder id</param>
		/// <param name="unzipPath">The content conzipped path</param>
		/// <param name="isArchive">Flag that indicate if the folder is archived</param>
		public FullMigration(ConnectionOM source_connection, Guid targetFolderId, string unzipPath, bool isArchive)
		{
			this.DestFolderConnection = source_connection;
			// The temporary connection starts as a clone of the destination connection and then
			// gets a generated unique name, so its database name differs from the destination's.
			// The scripts later refer to both names in cross-database SQL.
			this.TemporaryConnection = this.DestFolderConnection.Clone();
			this.TemporaryConnection.DatabaseName = DatabaseUtility.GenerateTempDatabaseUniqueName("migration_temp");

			this._targetFolderId = targetFolderId;
			// The global database name is substituted as the GlobalDB token in the accounting
			// script.
			this._globalDbName = ConnectionSettings.FromString(DALEngine.Connection).DatabaseName;
			this._unzip_path = unzipPath;
			this._isArchived = isArchive;
		}

		private Guid _targetFolderId;
		private string _globalDbName;
		/// <summary>
		/// Lower-cased text after the last '@' in the zip file name. GetTables keeps only DBF
		/// tables whose names contain it, and strips "prefix_" to form SQL table names.
		/// </summary>
		private string _zip_real_name;
		/// <summary>
		/// Holds the current script text. SetValue rewrites it in place, so each script must be
		/// loaded before its SetValue calls, and every load discards the previous substitutions.
		/// </summary>
		private string _sql_script;
		private string _unzip_path;
		/// <summary>
		/// Becomes true only once the temporary database exists, so the finally block in Perform
		/// does not drop a database this run never created.
		/// </summary>
		private bool _isTempDbCreated;
		private bool _isMigrateIntrastat;
		private bool _isArchived;
		/// <summary>
		/// Set only in archived mode by MigrateBookYear, and read by MigrateAccountingProcess as
		/// the ArchiveBY token. For that reason book years must be migrated before accounting.
		/// </summary>
		private int _archivedyear;

		public List<SupportedControl> SupportedControls;

		/// <summary>
		/// errors is assigned only on failure. The catch marks the folder KO and validates the
		/// temporary database. If validation returns errors, the exception is swallowed and the
		/// errors go back to the caller; if it returns none, the original exception is rethrown.
		/// </summary>
		public void Perform(ref List<MVO> errors)
		{
			try
			{
				//Update Migration Status - In Progress
				log.Info("Update Status to InProgress");
				// UpdateMigrationStatus throws when the target folder cannot be loaded, so a
				// missing folder stops the run before any file work.
				this.UpdateMigrationStatus(MigrationStatusEnum.MigrationInProgress);

				//Unpack ObdaLin Folder
				log.Info("Unzip content");
				this.UnpackObdalinDbfZip();

				//Convert Dbf To Sql Server
				log.Info("Convert DBF To SQL Server Process");
				// Must follow the unpack step, because it reads the "nested" directory and the
				// _zip_real_name prefix that the unpack step sets.
				this.ConvertDBFToSQLServerProcess();

				//Prepare Source Database
				log.Info("Prepare Source Database Process");
				this.PrepareSourceDatabaseProcess();

				//Update precentage = 30%
				this.UpdateProgress(30);

				//Migrate BookYears
				log.Info("Migrate BookYears");
				// Runs before accounting, because in archived mode it computes _archivedyear for
				// the archive script.
				this.MigrateBookYear();

				//Migrate Accounting Process
				log.Info("Migrate Accounting");
				// Runs against the temporary database before the accounting script reads from it.
				this.RemoveSimulation();
				this.MigrateAccountingProcess();
				//Update precentage = 40%
				this.UpdateProgress(40);

				//Migrate Cost Accounting
				log.Info("Migrate Cost Accounting");
				this.MigrateCostAccountingProcess();

				//Migrate Asset
				log.Info("Migrate Asset");
				this.MigrateAssetProcess();

				//Update precentage = 50%
				this.UpdateProgress(50);

				//Migrate Internet Balance Accounts
				log.Info("Migrate Internet Balance Accounts");
				this.MigrateInternetBalanceAccounts();

				//Migrate Intrastat
				if (_isMigrateIntrastat)
				{
					log.Info("Migrate Intrastat");
					this.MigrateIntrastat();
				}

				//Migrate Customfields
				log.Info("Migrate Custom fields");
				this.MigrateCustomFields();

				//Migrate CODA
				log.Info("Migrate CODA");
				MigrateCODA();

				//Migrate Templates
				log.Info("Migrate Templates");
				this.MigrateTemplate();

				if (this._isArchived)
				{
					//Reset Bookyear archived
					log.Info("Reset bookyear archived");
					this.ResetBookYearArchived();
				}


				//Update Migration Status - Finshed
				log.Info("Update status to Finished");
				// Success is recorded before the last progress update, and this method leaves
				// progress at 60.
				this.UpdateMigrationStatus(MigrationStatusEnum.MigrationOK);

				//Update precentage = 60%
				this.UpdateProgress(60);
			}
			catch (Exception ex)
			{
				log.Error(ExceptionUtility.GetExceptionStackTrace(ex));
				// The status is set to KO before validation, so the folder is marked failed even
				// when validation errors replace the exception.
				this.UpdateMigrationStatus(MigrationStatusEnum.MigrationKO);

				//validate migration process
				MigrationValidation validation = new MigrationValidation(this.TemporaryConnection.ConnectionString);
				errors = validation.Validate();
				if (errors.IsNullOrEmpty())
				{
					// A bare throw rethrows the original exception with its stack trace when
					// validation finds nothing to report.
					throw;
				}
			}
			finally
			{
				//Clear all connection pools
				log.Info("Clear all connection pools");
				// Pooled connections to the temporary database would keep it in use. Clearing
				// every pool first lets the DROP DATABASE succeed.
				SqlConnection.ClearAllPools();

				//Drop temp database    
				log.Info("Drop temp database");
				if (_isTempDbCreated)
				{
					// This runs on success and on failure alike, but only if the temporary
					// database was created.
					DatabaseUtility.DropDatabaseTSql(this.TemporaryConnection.DatabaseNeutralConnectionString, this.TemporaryConnection.DatabaseName);
				}
			}
		}

		#region Private Functions

		///<summary>
		///Update Migration Status
		///</summary>
		private void UpdateMigrationStatus(MigrationStatusEnum status)
		{
			log.InfoFormat("Setting folder migration status = {0}", status);
			// A new FolderDAO is used for both the load and the save, and the save commits
			// immediately, so each status change persists independently of later steps.
			Folder targetfolder = new FolderDAO().Load(this._targetFolderId);
			if (targetfolder == null)
			{
				throw new Exception("Destination folder for migration loading failed");
			}

			targetfolder.MigrationStatus = (int)status;
			new FolderDAO().SaveOrUpdateCommit(targetfolder);
		}

		///<summary>
		///Unpack ObdaLin ZIP file
		///</summary>
		private void UnpackObdalinDbfZip()
		{
			//Unzip ObdalinFolder into temporary folder
			DirectoryInfo directoryInfo = new DirectoryInfo(this._unzip_path);
			// Only the top level of the unzip path is searched. With no zip file the run fails
			// here.
			FileInfo[] fileInfos = directoryInfo.GetFiles("*.zip", SearchOption.TopDirectoryOnly);
			if (fileInfos.Length == 0)
			{
				throw new Exception("Content zip file was not found");
			}

			// When several zip files exist, only the first one returned by GetFiles is used.
			string zipFilePath = fileInfos[0].FullName;
			string dbfTempPath = Path.Combine(this._unzip_path, "nested");

			this._zip_real_name = Path.GetFileNameWithoutExtension(zipFilePath);
			this._zip_real_name = this._zip_real_name.Substring(this._zip_real_name.LastIndexOf("@") + 1).ToLower();

			// Extracts into the "nested" subfolder, which is the same path
			// ConvertDBFToSQLServerProcess opens as its OLE DB data source.
			ArchiveUtility.Unzip(zipFilePath, dbfTempPath, null);
		}

		///<summary>
		///Convert dbf file to sqlserver table structure
		///</summary>
		private void ConvertDBFToSQLServerProcess()
		{
			List<TablePair> tableListNormal = new List<TablePair>();
			List<TablePair> tableListIntrastat = new List<TablePair>();

			//migrate normal data
			string DBF_CONNSTRING = string.Empty;
			string tempDbfPath = Path.Combine(this._unzip_path, "nested");
			// The connection string points the local OLE DB provider at the extracted folder.
			// GetTables then lists the tables there.
			DBF_CONNSTRING = string.Format("User ID=;DSN=;Data Source=\"{0}\";Password=;Provider=\"Advantage.OLEDB.1\";ServerType=ADS_LOCAL_SERVER; TableType=ADS_CDX;", tempDbfPath);
			tableListNormal.AddRange(TransformTables(DBF_CONNSTRING));

			//migrate intrastat
			string intrastatpath = Path.Combine(tempDbfPath, "INTRASTAT");
			string DBF_CONNSTRING_INTRASTAT = string.Empty;
			if (System.IO.Directory.Exists(intrastatpath))
			{
				DBF_CONNSTRING_INTRASTAT = string.Format("User ID=;DSN=;Data Source=\"{0}\";Password=;Provider=\"Advantage.OLEDB.1\";ServerType=ADS_LOCAL_SERVER; TableType=ADS_CDX;", intrastatpath);
				tableListIntrastat.AddRange(TransformTables(DBF_CONNSTRING_INTRASTAT));
				// The Intrastat connection string is set whenever the folder exists, even if no
				// tables match. In that case the later transfer gets an empty list while the
				// Intrastat step stays off.
				this._isMigrateIntrastat = !tableListIntrastat.IsNullOrEmpty();
			}

			//check if param table existed or not to detect the consistence of dbf package properly
			if (!tableListNormal.Where(t => t.SqlTableName == "param").Any())
			{
				// A package without a table mapping to "param" is rejected. The check also
				// guarantees that the lookup below finds at least one.
				throw new Exception("Unable to find param table");
			}

			//check quarterly
			if (!this._isArchived)
			{
				// SingleOrDefault throws if more than one table maps to "param". Archived exports
				// skip the quarterly check entirely.
				this.AssertIsNotQuarterlyFolder(DBF_CONNSTRING, tableListNormal.Where(t => t.SqlTableName == "param").SingleOrDefault().DbfTableName);
			}

			//recreate temporary database
			DatabaseUtility.DropDatabaseTSql(this.TemporaryConnection.DatabaseNeutralConnectionString, this.TemporaryConnection.DatabaseName);
			// The drop just before this call removes any leftover database of the same name, so
			// creation starts empty.
			DatabaseUtility.CreateDatabase(this.TemporaryConnection.DatabaseNeutralConnectionString, this.TemporaryConnection.DatabaseName);
			// The flag is set right after creation, so a failure in any later step still triggers
			// the drop in Perform.
			this._isTempDbCreated = true;
			// Simple recovery keeps the transaction log small during the bulk load, and the
			// temporary database is dropped afterwards anyway.
			DatabaseUtility.SetRecoveryModel(this.TemporaryConnection.DatabaseNeutralConnectionString, this.TemporaryConnection.DatabaseName, SqlRecoveryModel.Simple);

			//start data transfer
			log.Info("DBF->SQL data transfer");

			//create tables
			log.Info("Creating tables");
			foreach (TablePair pair in tableListNormal)
			{
				// Column definitions come from the schema row's "Table_Schema" child rows. All
				// tables are created before any data moves.
				DatabaseUtility.CreateTable(this.TemporaryConnection.ConnectionString, pair.SqlTableName, pair.ParentRow.GetChildRows("Table_Schema"));
			}
			foreach (TablePair pair in tableListIntrastat)
			{
				DatabaseUtility.CreateTable(this.TemporaryConnection.ConnectionString, pair.SqlTableName, pair.ParentRow.GetChildRows("Table_Schema"));
			}

			//begin data transferring
			log.Info("Starting data transferring");
			log.Info("Transfer normal data");
			// Normal and Intrastat tables are copied with separate DBF connection strings, because
			// they live in different folders.
			DatabaseUtility.TransferData(DBF_CONNSTRING, this.TemporaryConnection.ConnectionString, tableListNormal);
			if (!string.IsNullOrEmpty(DBF_CONNSTRING_INTRASTAT))
			{
				log.Info("Transfer Intrastat");
				DatabaseUtility.TransferData(DBF_CONNSTRING_INTRASTAT, this.TemporaryConnection.ConnectionString, tableListIntrastat);
			}

			//end data transfer
			log.Info("Data transfer finished");
		}
		/// <summary>
		/// Returns a new list holding exactly the pairs GetTables produced.
		/// </summary>
		private List<TablePair> TransformTables(string connString)
		{
			List<TablePair> listTables = new List<TablePair>();
			listTables.AddRange(this.GetTables(connString));
			return listTables;
		}

		/// <summary>
		/// Table names are trimmed and lower-cased before matching. For example, with prefix "abc",
		/// "ABC_PARAM " becomes "abc_param" and maps to SQL name "param". A name that contains the
		/// prefix but not "abc_" is kept unchanged as the SQL name.
		/// </summary>
		private List<TablePair> GetTables(string connstring)
		{
			List<TablePair> listTables = new List<TablePair>();
			using (OleDbAnalyser analyser = new OleDbAnalyser(connstring, _zip_real_name))
			{
				// Each row in the "Tables" schema table also becomes the ParentRow of its pair,
				// which CreateTable later reads for its columns.
				var rows = analyser.SchemaSet.Tables["Tables"].Rows;
				foreach (DataRow table in rows)
				{
					string tableName = table["Name"] as string;
					tableName = tableName.Trim().ToLower();
					if (tableName.Contains(_zip_real_name))
					{
						string sqlTableName = tableName.Replace(string.Format("{0}_", _zip_real_name), string.Empty).Trim();
						listTables.Add(new TablePair()
						{
							DbfTableName = tableName,
							SqlTableName = sqlTableName,
							ParentRow = table
						});
					}
				}
			}
			return listTables;
		}

		#region quarterly processes
		/// <summary>
		/// Throws if the folder uses quarterly periods
		/// </summary>
		/// <param name="connString"></param>
		/// <param name="paramTableName"></param>
		protected void AssertIsNotQuarterlyFolder(string connString, string paramTableName)
		{
			// Reads BOOKYEARCOUNT from the param table, then that year's PERLIB1 period labels. It
			// throws when the labels contain "TR1" in any letter case. For example, BOOKYEARCOUNT
			// "3" makes it query id BOOKYEAR3.PERLIB1.
			log.Info(string.Format("Checking if folder is quarterly, DBF connection string = {0}", connString));

			int bookyearCount = 0;
			using (OleDbConnection conn = new OleDbConnection(connString))
			{
				conn.Open();

				// In archived mode the count is not read, and book year 1 is checked instead.
				if (_isArchived) bookyearCount = 1;
				else
				{
					using (OleDbCommand cmd = new OleDbCommand(string.Format("SELECT value from [{0}] where id='BOOKYEARCOUNT'", paramTableName), conn))
					{
						object o = cmd.ExecuteScalar();
						log.Info(string.Format("Fetched BOOKYEARCOUNT = {0}", o));
						if (o == null)
						{
							throw new Exception("Unable to fetch BOOKYEARCOUNT, null value received");
						}
						// A count that cannot be parsed, such as "3a", fails the whole run rather
						// than defaulting.
						if (!int.TryParse(o.ToString(), out bookyearCount))
						{
							throw new Exception(string.Format("Unable to parse BOOKYEARCOUNT value = {0} as integer", o));
						}
					}
				}

				string paramValue = string.Format("BOOKYEAR{0}.PERLIB1", bookyearCount);
				using (OleDbCommand cmd2 = new OleDbCommand(string.Format("SELECT value from [{0}] where id='{1}'", paramTableName, paramValue), conn))
				{
					// The "as string" cast turns a non-string value into null, which the next
					// check treats as missing.
					string val = cmd2.ExecuteScalar() as string;

					log.Info(string.Format("Fetched {0} = {1}", paramValue, val));
					if (string.IsNullOrEmpty(val))
					{
						throw new Exception(string.Format("Unable to fetch {0}, null value received", paramValue));
					}

					// ToUpper makes the "TR1" match case-insensitive. Any other label set returns
					// normally.
					var isQuarterly = val.ToUpper().Contains("TR1");
					if (!isQuarterly)
					{
						log.Info("Non-quarterly folder detected");
						return;
					}

					log.Info("Quarterly folder detected");
					throw new Exception(string.Format("Quarterly folder detected, {0} = '{1}'", paramValue, val));
				}
			}
		}
		#endregion

		///<summary>
		///Prepare Source Database
		///</summary>
		private void PrepareSourceDatabaseProcess()
		{
			// The prepare script is loaded from a resource, its tokens are filled, and it is run
			// against the temporary database.
			this._sql_script = ResourceUtility.GetResourceFromPartialName("Migration.PrepareMigrationSource.sql");
			this.SetValue("SourceDB", this.TemporaryConnection.DatabaseName);
			this.SetValue("DestinationDB", this.DestFolderConnection.DatabaseName);
			// The folder Guid is substituted through ToString.
			this.SetValue("TargetFolder", _targetFolderId);

			DatabaseUtility.ExecuteBatchQuery(this.TemporaryConnection.ConnectionString, this._sql_script, false);

			// Runs after the prepare script, so it sees the temporary data in its prepared form.
			this.CheckValidACTDates();
		}

		///<summary>
		///Set the value of the key.
		///The key should be surrounded by $( and ) strings.      
		///This method, for example, SetValue("Enter", "Redmond") replaces "$(Enter)" with "Redmond".       
		///</summary>
		public void SetValue(string key, object value)
		{
			// Every occurrence of "$(key)" is replaced, not just the first. A null value becomes
			// an empty string, and an empty key throws before the script is touched.
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException("Invalid key.");
			}

			string token = string.Format("$({0})", key);
			if (value == null)
			{
				value = string.Empty;
			}
			this._sql_script = this._sql_script.Replace(token, value.ToString());
		}

		private void CheckValidACTDates()
		{
			bool isValid = true;
			// The message lists the key columns of every ACT row with a NULL date, one row per
			// line. The run fails only after the whole list is collected.
			string message = @"There are records in ACT table with invalid date. Records with invalid ACT.date: (dbkcode/dbktype/docnumber/accountgl/accountrp): ";
			message += Environment.NewLine;

			string sql = @"SELECT [dbkcode], [dbktype], [docnumber], [accountgl], [accountrp] FROM [ACT] WHERE [date] IS NULL";
			using (SqlCommand cmmd = new SqlCommand(sql))
			{
				using (SqlDataReader reader = DatabaseUtility.ExecuteDataReader(this.TemporaryConnection.ConnectionString, cmmd))
				{
					if (reader.HasRows)
					{
						isValid = false;
						while (reader.Read())
						{
							message += $"{reader["dbkcode"]} / {reader["dbktype"]} / {reader["docnumber"]} / {reader["accountgl"]} / {reader["accountrp"]}";
							message += Environment.NewLine;
						}
					}
				}

			}

			if (!isValid)
			{
				throw new Exception(message);
			}
		}

		///<summary>
		///Migrate bookyears
		///</summary>
		private void MigrateBookYear()
		{
			//get parameter
			Dictionary<string, string> paramvalues = new ParamDAO().GetAllParams(this.TemporaryConnection.ConnectionString);
			int bookyearCount = 0;
			// In archived mode the count is the highest BOOKYEARn index found in the keys, and it
			// is stored for the archive script.
			if (_isArchived) bookyearCount = this._archivedyear = CountBookYear(paramvalues);

			else bookyearCount = this.DetermineBookYearCount(paramvalues);
			List<CPeriod> resultingYears = new List<CPeriod>();

			//extract bookyears including periods
			for (int i = 1; i <= bookyearCount; i++)
			{
				CPeriod year = new CPeriod();
				//get bookyear header
				string yearPattern = "BOOKYEAR" + i + ".";
				Dictionary<string, string> thisYearParams = this.FilterByPattren(paramvalues, yearPattern);
				// Archived runs skip gaps in the book-year numbering. Other runs fail on any year
				// from 1 to the count that has no parameters.
				if (thisYearParams.IsNullOrEmpty())
				{
					if (this._isArchived)
					{
						continue;
					}
					throw new ArgumentException("Unable to fetch attributes for bookyear=" + i.ToString());
				}
				// Missing SHORTLABEL, PERDATE or PERLIB1 keys throw KeyNotFoundException.
				year.Name = thisYearParams[yearPattern + "SHORTLABEL"];
				// PERDATE is a sequence of 8-character DDMMYYYY groups, and PERLIB1 holds
				// 8-character names at the same offsets. For example, "0101202001022020" yields
				// periods starting 1 Jan 2020 and 1 Feb 2020.
				string periodInfo = thisYearParams[yearPattern + "PERDATE"];
				string periodNames = thisYearParams[yearPattern + "PERLIB1"];
				Int16 previousRelatedYear = 0;
				int index = 0;//counter of periods

				//calculate start day of bookyear at the same time extract begin day of bookyear
				for (int k = 0; k < periodInfo.Length; k += 8)
				{
					string datepart = periodInfo.Substring(k, 8);
					//begin day
					if (year.RelatedYear == 0) //if first iteration
					{
						// While the book year's RelatedYear is still 0, the year digits of the
						// group become it. In effect the first group sets the book year's related
						// year.
						if (!Int16.TryParse(datepart.Substring(4), out previousRelatedYear))
						{
							throw new ArgumentException("Unable to determine related year from first period in bookyear.");
						}
						year.RelatedYear = previousRelatedYear;
					}

					//period
					CPeriod period = new CPeriod()
					{
						Name = periodNames.Substring(k, 8),
						RelatedYear = Convert.ToInt16(datepart.Substring(4)),
						RelatedMonth = Convert.ToInt16(datepart.Substring(2, 2))
					};
					Int16 year2 = period.RelatedYear;
					int month = period.RelatedMonth;
					int _day = 1;
					if (!int.TryParse(datepart.Substring(0, 2), out _day))
					{
						throw new ArgumentException("Unable to determine start day for period " + datepart);
					}

					// Invalid day or month digits, such as 31 for February, make the DateTime
					// constructor throw.
					period.Begin = new DateTime(year2, month, _day);
					year.BookPeriods.Add(period);
					index += 1;
				}

				//get End
				year.Begin = year.BookPeriods[0].Begin;
				// The last 8-character group is parsed both as the last period's start in the loop
				// above and as the book year's end date.
				String lastperiodend = periodInfo.Substring(periodInfo.Length - 8, 8);
				int endDay = DbConverter.ToInt32(lastperiodend.Substring(0, 2));
				int endMonth = DbConverter.ToInt32(lastperiodend.Substring(2, 2));
				int endYear = DbConverter.ToInt32(lastperiodend.Substring(4, 4));
				year.End = new DateTime(endYear, endMonth, endDay);

				resultingYears.Add(year);
			}//loop over bookyear

			//set end dates to periods
			for (int yi = 0; yi < resultingYears.Count; yi++)
			{
				CPeriod year = resultingYears[yi];

				for (int pi = 0; pi < year.BookPeriods.Count; pi++)
				{
					var temp = year.BookPeriods[pi];
					// One period per year takes this branch. The first period ends on the year's
					// begin date, which equals its own start. The last period ends on the year's
					// end date, which is its own start.
					if (pi == 0)
					{
						temp.End = year.Begin;
					}
					else if (pi == year.BookPeriods.Count - 1)
					{
						temp.End = year.End;
					}
					else
					{
						// A middle period ends one day before the same day of the next month. For
						// example, a start of 1 Feb 2020 gives 1 Mar 2020 minus one day, which is
						// 29 Feb 2020.
						temp.End = year.BookPeriods[pi].Begin.AddMonths(1).AddDays(-1);
					}
				}
			}

			//save as sql
			this.SaveBySQL(resultingYears);
		}

		private int DetermineBookYearCount(Dictionary<string, string> allParams)
		{
			// The key is matched after trimming trailing spaces. A zero or negative count falls
			// back to deriving the count from the BOOKYEARn keys.
			var bookyearCountParam = allParams.Where(r => r.Key.TrimEnd().Equals("BOOKYEARCOUNT")).SingleOrDefault();
			int count = DbConverter.GetInt32(bookyearCountParam.Value.Trim());
			if (count > 0)
				return count;

			return CountBookYear(allParams);
		}

		private static int CountBookYear(Dictionary<string, string> allParams)
		{
			//BOOKYEAR1.SHORTLABEL :  BOOKYEAR1.LONGLABEL : BOOKYEAR1.PERDATE : BOOKYEAR1.PERLIB1
			HashSet<int> result = new HashSet<int>();
			foreach (var param in allParams)
			{
				// \d takes one digit and "." takes any next character. "BOOKYEAR3." matches and
				// yields 3 after "BOOKYEAR" and "." are removed, and "BOOKYEAR12" matches whole
				// and yields 12. "BOOKYEARCOUNT" has no digit and is skipped.
				var r = System.Text.RegularExpressions.Regex.Matches(param.Key, @"BOOKYEAR(\d)(.)", System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (r.Count > 0)
				{
					result.Add(DbConverter.ToInt32(r[0].Value.Replace("BOOKYEAR", string.Empty).Replace(".", string.Empty)));
				}
			}
			if (result.Count == 0)
			{
				throw new ArgumentException("Unable to determine BOOKYEARCOUNT from params.");
			}
			// The highest index is returned, not the number of distinct years. Keys for years 1
			// and 3 give 3, so a gap remains for the caller to handle.
			return result.Max();
		}

		private Dictionary<string, string> FilterByPattren(Dictionary<string, string> source, string pattern)
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			foreach (var kvp in source)
			{
				// The pattern ends with ".", so "BOOKYEAR1." does not pick up keys of BOOKYEAR10.
				if (kvp.Key.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase))
				{
					dic.Add(kvp.Key, kvp.Value);
				}
			}
			return dic;
		}

		private void SaveBySQL(List<CPeriod> resultingYears)
		{
			// Years are inserted in RelatedYear order, and each year's Number is its 1-based
			// position in this sorted list.
			List<CPeriod> _resultingYears = resultingYears.OrderBy(r => r.RelatedYear).ToList();
			// All inserts share one connection and no transaction is opened here, so rows inserted
			// before a failing statement stay in the destination.
			using (SqlConnection connx = new SqlConnection(this.DestFolderConnection.ConnectionString))
			{
				connx.Open();
				SqlCommand cmdsave;
				foreach (var bookyear in _resultingYears)
				{
					//save years
					cmdsave = new SqlCommand("INSERT INTO [Period] (Id, Name, IsClosed, [Begin], [End], Archived, Folder_Id, RelatedYear, Number,IType) VALUES (@id, @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, 'Y');");
					cmdsave.Connection = connx;
					cmdsave.Parameters.AddWithValue("id", bookyear.Id);
					cmdsave.Parameters.AddWithValue("p0", bookyear.Name);
					// Archived migrations force every book year to be closed and archived,
					// whatever the CPeriod flags say.
					if (_isArchived)
					{
						cmdsave.Parameters.AddWithValue("p1", 1);
						cmdsave.Parameters.AddWithValue("p4", 1);
					}
					else
					{
						cmdsave.Parameters.AddWithValue("p1", bookyear.IsClosed ? 1 : 0);
						cmdsave.Parameters.AddWithValue("p4", bookyear.Archived ? 1 : 0);
					}
					cmdsave.Parameters.AddWithValue("p2", bookyear.Begin);
					cmdsave.Parameters.AddWithValue("p3", bookyear.End);
					cmdsave.Parameters.AddWithValue("p5", this._targetFolderId);
					cmdsave.Parameters.AddWithValue("p6", bookyear.RelatedYear);
					cmdsave.Parameters.AddWithValue("p7", _resultingYears.IndexOf(bookyear) + 1);
					log.Info(cmdsave.CommandText);
					cmdsave.ExecuteNonQuery();

					log.Info($"Saved BookYear (Id={bookyear.Id})");
					//save periods
					SqlCommand cmdsave2;
					foreach (var period in bookyear.BookPeriods)
					{
						cmdsave2 = new SqlCommand("INSERT INTO [Period] (Id, Name, IsClosed, [Begin], [End], Archived, Folder_Id, RelatedMonth, RelatedYear, BookYear_Id, Number, IType) VALUES (@id, @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, 'P');");
						cmdsave2.Connection = connx;
						cmdsave2.Parameters.AddWithValue("id", period.Id);
						cmdsave2.Parameters.AddWithValue("p0", period.Name);
						if (_isArchived)
						{
							cmdsave2.Parameters.AddWithValue("p1", 1);
							cmdsave2.Parameters.AddWithValue("p4", 1);
						}
						else
						{
							// A period's closed flag is taken from its book year, while its
							// archived flag comes from the period itself.
							cmdsave2.Parameters.AddWithValue("p1", bookyear.IsClosed ? 1 : 0);
							cmdsave2.Parameters.AddWithValue("p4", period.Archived ? 1 : 0);
						}

						cmdsave2.Parameters.AddWithValue("p2", period.Begin);
						cmdsave2.Parameters.AddWithValue("p3", period.End);
						cmdsave2.Parameters.AddWithValue("p5", this._targetFolderId);
						cmdsave2.Parameters.AddWithValue("p6", period.RelatedMonth);
						cmdsave2.Parameters.AddWithValue("p7", period.RelatedYear);
						cmdsave2.Parameters.AddWithValue("p8", bookyear.Id);
						// Period numbers are 0-based positions within their year, unlike the
						// 1-based book-year numbers.
						cmdsave2.Parameters.AddWithValue("p9", bookyear.BookPeriods.IndexOf(period));
						log.Info(cmdsave2.CommandText);
						cmdsave2.ExecuteNonQuery();
					}
				}
			}
		}

		///<summary>
		///Migrate Accounting
		///</summary>
		private void MigrateAccountingProcess()
		{
			if (_isArchived)
			{
				// The archive script needs ArchiveBY, which only MigrateBookYear sets.
				this._sql_script = ResourceUtility.GetResourceFromPartialName("Migration.MigrateArchived.sql");
				this.SetValue("ArchiveBY", _archivedyear);
			}
			else
			{
				this._sql_script = ResourceUtility.GetResourceFromPartialName("Migration.MigrateAccounting.sql");
			}

			this.SetValue("SourceDB", this.TemporaryConnection.DatabaseName);
			this.SetValue("DestinationDB", this.DestFolderConnection.DatabaseName);
			this.SetValue("TargetFolder", this._targetFolderId);
			this.SetValue("GlobalDB", this._globalDbName);

			//Perform execution
			DatabaseUtility.ExecuteBatchQuery(this.DestFolderConnection.ConnectionString, this._sql_script, true);
		}

		/// <summary>
		///  Migrate the glaiid,clspiid,clfiid,clfpiid from acf to GLACCOUNT 
		/// </summary>
		private void MigrateInternetBalanceAccounts()
		{
			// Nothing is written when the temporary acf data yields no rows.
			List<InternetBalance> accounts = this.GetInternetAccount();
			if (accounts.IsNullOrEmpty())
			{
				return;
			}

			//save to folder
			try
			{
				// The shared connection is pointed at the destination before BmGLAccount or the
				// DAO are used. The finally block turns it off again even on the early return.
				DALEngine.CurrentContext.SetSharedConnection(this.DestFolderConnection.DatabaseName);
				DALEngine.CurrentContext.ActiveSharedConnection(true);

				IList<OM.Accounting.GLAccount> allAccounts = BmGLAccount.GetAll();
				if (allAccounts.IsNullOrEmpty())
				{
					return;
				}
				GLAccountDAO dao = new GLAccountDAO();
				using (var trans = new DALTransaction())
				{
					foreach (var acc in accounts)
					{
						// Updates only accounts that already exist in the destination, matched by
						// Id. Unmatched rows are ignored.
						OM.Accounting.GLAccount existedacc = allAccounts.Where(r => r.Id == acc.Id).FirstOrDefault();
						if (existedacc != null)
						{
							// Guid.Empty is written wherever the source had no matching linked
							// account.
							existedacc.GLAccount_Id = acc.GLAccount_Id;
							existedacc.GLAccount2_Id = acc.GLAccount2_Id;
							existedacc.GLAccount3_Id = acc.GLAccount3_Id;
							existedacc.GLAccount4_Id = acc.GLAccount4_Id;

							dao.SaveOrUpdate(existedacc);
						}
					}

					// All updates commit together in one transaction.
					trans.Commit();
				}
			}
			finally
			{
				DALEngine.CurrentContext.ActiveSharedConnection(false);
			}
		}

		private List<InternetBalance> GetInternetAccount()
		{
			// The inner join drops acf rows whose NUMBER has no destination GLAccount code. Rows
			// are kept only when the category is unknown in the destination or has IType 'G'.
			string sql = "SELECT GL.Id, GL1.Id, GL2.Id, GL3.Id, GL4.Id FROM [acf]\n";
			sql += string.Format("JOIN [{0}]..GLAccount GL ON GL.Code = RTRIM([acf].[NUMBER])\n", this.DestFolderConnection.DatabaseName);
			sql += string.Format("LEFT JOIN [{0}]..GLAccount GL1 on Gl1.Code = RTRIM([acf].ACCBILDB)\n", this.DestFolderConnection.DatabaseName);
			sql += string.Format("LEFT JOIN [{0}]..GLAccount GL2 on Gl2.Code = RTRIM([acf].ACCBILCD)\n", this.DestFolderConnection.DatabaseName);
			sql += string.Format("LEFT JOIN [{0}]..GLAccount GL3 on Gl3.Code = RTRIM([acf].ACCBNBDB)\n", this.DestFolderConnection.DatabaseName);
			sql += string.Format("LEFT JOIN [{0}]..GLAccount GL4 on Gl4.Code = RTRIM([acf].ACCBNBCD)\n", this.DestFolderConnection.DatabaseName);
			sql += string.Format("LEFT JOIN [{0}]..FolderCategory FC on FC.Code = RTRIM([acf].CATEGORY)\n", this.DestFolderConnection.DatabaseName);
			sql += "WHERE (FC.Id IS NULL OR FC.IType='G')\n";
			sql += "ORDER BY [acf].NUMBER";
			List<InternetBalance> result = new List<InternetBalance>();
			using (SqlConnection conn = new SqlConnection(this.TemporaryConnection.ConnectionString))
			{
				conn.Open();

				using (SqlCommand getCmd = new SqlCommand(sql, conn))
				{
					SqlDataReader reader = getCmd.ExecuteReader();
					if (reader.HasRows)
					{
						while (reader.Read())
						{
							// Missing linked accounts read as Guid.Empty, not as null.
							result.Add(new InternetBalance()
							{
								Id = reader.GetGuid(0),
								GLAccount_Id = reader.IsDBNull(1) ? Guid.Empty : reader.GetGuid(1),
								GLAccount2_Id = reader.IsDBNull(2) ? Guid.Empty : reader.GetGuid(2),
								GLAccount3_Id = reader.IsDBNull(3) ? Guid.Empty : reader.GetGuid(3),
								GLAccount4_Id = reader.IsDBNull(4) ? Guid.Empty : reader.GetGuid(4),
							});
						}
					}
				}
			}

			return result;
		}

		///<summary>
		///Migrate Cost Accounting
		///</summary>
		private void MigrateCostAccountingProcess()
		{
			//Check if (ant) cost accounting table is existed or not
			if (this.IsRunCostAccounting())
			{
				// The helper gets only the temporary connection string, not the destination
				// connection.
				MigrateCostAccounting costAccounting = new MigrateCostAccounting(this.TemporaryConnection.ConnectionString);
				costAccounting.Perform();
			}
		}

		///<summary>
		///Migrate Asset
		///</summary>
		private void MigrateAssetProcess()
		{
			//Check if Asset (asf) is existed or not
			if (this.IsRunAsset())
			{
				// Like cost accounting, this runs only when the source table was loaded into the
				// temporary database.
				MigrateAsset asset = new MigrateAsset(this.TemporaryConnection.ConnectionString);
				asset.Perform();
			}
		}

		///<summary>
		///Migrate Intractat
		///</summary>
		private void MigrateIntrastat()
		{
			//Performing migrate intrastat process
			MigrateIntrastat intrastat = new MigrateIntrastat(this.DestFolderConnection, this.TemporaryConnection.ConnectionString);
			// The helper receives the destination connection object and the temporary connection
			// string.
			intrastat.Perform();
		}

		private void MigrateTemplate()
		{
			//Check if template is migrated or not
			if (IsMigrateTemplate())
			{
				// The helper also gets the target folder id, so the templates are tied to this
				// folder.
				MigrateTemplate template = new MigrateTemplate(this.DestFolderConnection, this.TemporaryConnection.ConnectionString, this._targetFolderId);
				template.Perform();
			}
		}

		/// <summary>
		/// Update Process Progress percentage
		/// </summary>
		private void UpdateProgress(int percentage)
		{
			// The percentage is stored per ProcessId, so a default Guid would update a different
			// process record.
			BmGlobalProcess.UpdatePercentedDone(this.ProcessId, percentage);
		}
		/// <summary>
		/// Check if is run cost accounting
		/// </summary>
		/// <returns></returns>
		private bool IsRunCostAccounting()
		{
			string security_sql = @"SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = 'ant'";
			int count = DbConverter.ToInt32(DatabaseUtility.ExecuteScalar(this.TemporaryConnection.ConnectionString, security_sql));
			// Cost accounting runs only when the export contained an "ant" table, which now sits
			// in the temporary database's dbo schema.
			return (count > 0);
		}

		/// <summary>
		/// Check if run Asset process
		/// </summary>
		/// <returns></returns>
		private bool IsRunAsset()
		{
			string security_sql = @"SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = 'asf'";
			int count = DbConverter.ToInt32(DatabaseUtility.ExecuteScalar(this.TemporaryConnection.ConnectionString, security_sql));
			// Asset migration depends on the "asf" table being present.
			return (count > 0);
		}

		///<summary>
		///Check if migrate template or not
		///</summary>
		private bool IsMigrateTemplate()
		{
			string template_sql = @"SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = 'dic'";
			int count = DbConverter.ToInt32(DatabaseUtility.ExecuteScalar(this.TemporaryConnection.ConnectionString, template_sql));
			// Template migration depends on the "dic" table being present.
			return (count > 0);
		}

		#region custom fields

		private void MigrateCustomFields()
		{
			//Performing migrate custom fields
			MigrateCustomField template = new MigrateCustomField(this.DestFolderConnection, this.TemporaryConnection.ConnectionString, this.SupportedControls);
			// SupportedControls is passed as it stands, and the constructor never initializes it.
			template.Perform();
		}
		#endregion

		private void ResetBookYearArchived()
		{
			try
			{
				DALEngine.CurrentContext.SetSharedConnection(this.DestFolderConnection.DatabaseName);
				DALEngine.CurrentContext.ActiveSharedConnection(true);
				// Takes the archived book year that MaxArchived returns and renumbers it to 1.
				// When there is none, nothing changes.
				var by = BmBookYear.MaxArchived();
				if (by == null)
				{
					return;
				}
				by.Number = 1;
				new BookYearDAO().SaveOrUpdateCommit(by);
			}
			finally
			{
				DALEngine.CurrentContext.ActiveSharedConnection(false);
			}
		}

		private void MigrateCODA()
		{
			MigrateCoda coda = new MigrateCoda(this.DestFolderConnection, this.TemporaryConnection);
			// CODA migration receives both connection objects, not just connection strings.
			coda.Perform();
		}

		///<summary>
		///Remove Simulation
		///</summary>
		private void RemoveSimulation()
		{
			MigrateSimulation simulation = new MigrateSimulation(this.TemporaryConnection.ConnectionString);
			// Simulation data is handled in the temporary database before the accounting script
			// copies from it.
			simulation.Perform();
		}

		#endregion
	}
}
