using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Obdalin.Database.Sql
{
    /// <summary>
    /// COM-visible exporter that copies SQL Server table rows into DBF files with CDX indexes
    /// through a second, ADS-typed BrideVio connection. Init must run first to set sqlDb,
    /// forfaitPath and the ADS handle that every other member relies on.
    /// </summary>
    [Guid("AA13D630-A303-482F-AFED-AD442F37C0BE"), ComVisible(true)]
    public class SqlFixedPrice : ISqlFixedPrice
    {
        #region Variables
        /// <summary>
        /// Source connection; its database object is cast to SqlDatabase by the connection
        /// properties below.
        /// </summary>
        private BrideVio sqlDb;
        /// <summary>
        /// Target connection of type "ADS", created in Init; all DBF and CDX writing goes through
        /// it.
        /// </summary>
        private BrideVio adsDb;
        /// <summary>
        /// Connection handle filled by Connect26 in Init, then used by CreateTable and by
        /// Disconnect in the finalizer.
        /// </summary>
        private int adsDbHdl;

        /// <summary>
        /// Export folder: the source database's pathName plus "FixedPrice". Every DBF and CDX file
        /// is written here.
        /// </summary>
        public string forfaitPath { get; protected set; }
        /// <summary>
        /// Return code of the last Connect26, CreateTable or CreateIndex call; 0 means success. The
        /// per-field setters do not update it.
        /// </summary>
        public int lastAdsCode { get; protected set; }
        #endregion

        #region .Ctor
        public SqlFixedPrice()
        {

        }
        #endregion

        #region .Dtor
        /// <summary>
        /// Disconnects the ADS handle when the object is collected. The null-conditional keeps it
        /// harmless when Init never created adsDb.
        /// </summary>
        ~SqlFixedPrice()
        {
            adsDb?.Disconnect(adsDbHdl);
            sqlDb = null;
            adsDb = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The system connection serves the metadata views (columns, index properties). The data
        /// connection and its transaction serve the row queries in FillAdsTable.
        /// </summary>
        internal System.Data.SqlClient.SqlConnection folderSystemConnection => ((SqlDatabase)sqlDb.database).sqlClass.systemSqlConnection;
        internal System.Data.SqlClient.SqlConnection folderConnection => ((SqlDatabase)sqlDb.database).sqlClass.mySqlConnection;
        internal System.Data.SqlClient.SqlTransaction folderTransaction => ((SqlDatabase)sqlDb.database).sqlClass.mySqlTransaction;
        #endregion

        #region FixedPriceFunctions 
        #region Init SQL
        /// <summary>
        /// Returns false without touching any state unless the source connection type is "SQL".
        /// Otherwise it connects ADS, then wipes and recreates the export folder. A second call
        /// therefore deletes files from earlier exports.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool Init(BrideVio sqlDb)
        {
            if (sqlDb.TypeOfConnection != "SQL")
                return false;

            this.sqlDb = sqlDb;
            this.forfaitPath = Path.Combine(sqlDb.database.pathName, "FixedPrice");
            this.adsDb = new BrideVio();
            this.adsDb.TypeOfConnection = "ADS";
            // Date format and epoch must match FillAdsTable, which writes dates as "dd/MM/yyyy"
            // strings.
            this.adsDb.SetDateFormat("DD/MM/YYYY");
            this.adsDb.SetEpoch(2000);
            this.adsDb.ShowDeleted(0);
            this.adsDb.CacheOpenCursors(0);

            // Connects to the root of the machine's windir, falling back to the temp path's root.
            // For example, "C:\Windows" gives "C:\".
            this.lastAdsCode = adsDb.Connect26(new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine) ?? Path.GetTempPath()).Root.Name, 1, ref adsDbHdl);

            if (this.lastAdsCode != 0)
                return false;

            // Deletion comes before creation so the folder starts empty. If the delete fails, Init
            // returns false and no folder is created.
            if (!DeleteForfaitFolder())
                return false;

            return CreateForfaitFolder();
        }
        #endregion

        #region Export Tables 
        /// <summary>
        /// Pipeline for one table: create the DBF from column metadata, fill it, then build its
        /// CDX. The ADS table handle is closed on every path after CreateDBF succeeds.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool ExportTableData(string tableName, string condition)
        {
            if (!CreateDBF(tableName, out int adsTableHdl, out System.Data.DataTable dtColumns))
            {
                Console.WriteLine("Error creating DBF for table " + tableName);
                return false;
            }

            // Builds the filter that is passed on. "X=1" becomes "X=1 AND  ISNULL(WB_DELETED,0) =
            // 0 ", and an empty condition becomes only the deleted-row test. As a result,
            // FillAdsTable always receives a non-empty WHERE clause from here.
            if (!string.IsNullOrEmpty(condition))
                condition += " AND ";

            condition += " ISNULL(WB_DELETED,0) = 0 ";

            if (!FillAdsTable(tableName, condition, adsTableHdl, dtColumns))
            {
                Console.WriteLine("Error filling data for table " + tableName);
                adsDb.CloseTable(adsTableHdl);
                return false;
            }

            // Indexes are built after all rows are appended and flushed.
            if (!CreateCdx(tableName, adsTableHdl))
            {
                Console.WriteLine("Error creating CDX for table " + tableName);
                adsDb.CloseTable(adsTableHdl);
                return false;
            }

            adsDb.CloseTable(adsTableHdl);
            return true;
        }

        /// <summary>
        /// Copies rows in pages of rowslimit, ordered by WB_RECNO, appending one ADS record per
        /// row. Each column from dtColumns is written with a setter chosen by its DATA_TYPE. Any
        /// exception is logged and returns false; a page reader open at that moment is left
        /// unclosed.
        /// </summary>
        internal bool FillAdsTable(string tableName, string condition, int adsTableHdl, System.Data.DataTable dtColumns)
        {
            int rowscount = 0;
            int rowslimit = 50000;
            int rowsoffset = 0;
            // Doubling "]" keeps the name valid inside the [..] brackets. For example, "a]b"
            // becomes [a]]b].
            string quotedTableName = tableName.Replace("]", "]]");
            try
            {
                System.Data.SqlClient.SqlCommand cmdcount = new System.Data.SqlClient.SqlCommand(
                   $"SELECT COUNT(*) FROM [{quotedTableName}] " + (string.IsNullOrEmpty(condition) ? string.Empty : $" WHERE {condition}"),
                   folderConnection, folderTransaction);

                // The count fixes how many pages run. For 120000 rows the offsets are 0, 50000 and
                // 100000, so there are three queries. For 0 rows no page is read, but the flush
                // below still runs.
                rowscount = (int)cmdcount.ExecuteScalar();

                StringBuilder sb = new StringBuilder();

                // The select list is the same column set CreateDBF used, so every field read below
                // exists in the reader.
                foreach (System.Data.DataRow dr in dtColumns.Rows)
                {
                    if (sb.Length > 0)
                        sb.Append(", ");

                    sb.Append(dr["fieldname"]);
                }

                // OFFSET/FETCH needs the ORDER BY. WB_RECNO gives pages a stable order, so rows
                // are neither skipped nor repeated between pages.
                while (rowsoffset < rowscount)
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
                        $@"SELECT {sb.ToString()} FROM [{quotedTableName}] 
                             {(string.IsNullOrEmpty(condition) ? string.Empty : "WHERE " + condition)} ORDER BY [WB_RECNO] OFFSET {rowsoffset} ROWS FETCH NEXT {rowslimit} ROWS ONLY",
                        folderConnection, folderTransaction);

                    System.Data.SqlClient.SqlDataReader dr2 = cmd.ExecuteReader();

                    while (dr2.Read())
                    {
                        // A blank record is appended first, and the setters below fill its fields.
                        // A type that is not listed leaves its field unset.
                        adsDb.AppendRecord(adsTableHdl);
                        foreach (System.Data.DataRow sdr in dtColumns.Rows)
                        {
                            string fieldName = sdr["fieldname"].ToString();
                            switch (sdr["DATA_TYPE"].ToString().ToUpper())
                            {
                                case "VARCHAR":
                                case "NVARCHAR":
                                    // DBNull.ToString() yields an empty string, so a NULL text
                                    // column is written as "".
                                    string s = ((System.Data.Common.DbDataReader)dr2)[fieldName].ToString();
                                    adsDb.SetString(adsTableHdl, fieldName, s, s.Length);
                                    break;
                                case "LOGICAL":
                                case "BIT":
                                    // A NULL bit is written as logical false (0).
                                    bool b = false;
                                    if (!(((System.Data.Common.DbDataReader)dr2)[fieldName] is DBNull))
                                        b = Convert.ToBoolean(((System.Data.Common.DbDataReader)dr2)[fieldName]);
                                    adsDb.SetLogical(adsTableHdl, fieldName, b ? 1 : 0);
                                    break;
                                case "DATE":
                                    // A NULL date skips to the next column, leaving the date field
                                    // blank.
                                    if (((System.Data.Common.DbDataReader)dr2)[fieldName] is DBNull)
                                        continue;
                                    string dateStr = dr2.GetDateTime(dr2.GetOrdinal(fieldName)).ToString("dd/MM/yyyy");
                                    adsDb.SetDate(adsTableHdl, fieldName, dateStr, dateStr.Length);
                                    break;
                                case "NUMERIC":
                                case "INT":
                                    // NUMERIC and INT values are read with GetDecimal and stored
                                    // as doubles.
                                    decimal d = dr2.GetDecimal(dr2.GetOrdinal(fieldName));
                                    adsDb.SetDouble(adsTableHdl, fieldName, Convert.ToDouble(d));
                                    break;
                                case "VARBINARY":
                                    // Only byte arrays are written. A NULL value leaves the memo
                                    // field unset.
                                    if (((System.Data.Common.DbDataReader)dr2)[fieldName] is byte[]) //Uniquement pour la colonne BLOB de la table PARAM
                                    {
                                        byte[] bin = (byte[])((System.Data.Common.DbDataReader)dr2)[fieldName];
                                        // The bytes are decoded with the ADS database's DBF
                                        // encoding into a string. Its length is then passed as
                                        // both size and count.
                                        string str = (((Ads.AdsDatabase)adsDb.database).dbfEncoding.GetString(bin));
                                        adsDb.SetBinary(adsTableHdl, fieldName, 6, str.Length, 0, str, str.Length);
                                    }

                                    break;
                            }
                        }
                    }
                    // Each page's reader is closed before the next command runs on the same
                    // connection.
                    dr2.Close();
                    rowsoffset += rowslimit;
                }
                // Flushing once after all pages writes the buffered records to the DBF file.
                adsDb.FlushFileBuffers(adsTableHdl);

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error filling Ads table " + tableName + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes the export folder and everything in it. A missing folder counts as success. The
        /// File.Exists test also sends a plain file at that path to Directory.Delete, which then
        /// fails and returns false.
        /// </summary>
        internal bool DeleteForfaitFolder()
        {
            bool retVal = false;
            if ((File.Exists(forfaitPath) || Directory.Exists(forfaitPath)))
            {
                try
                {
                    Directory.Delete(forfaitPath, true);
                    retVal = true;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error deleting FixedPrice folder: " + e.Message);
                    retVal = false;
                }
            }
            else
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Creates the export folder when nothing exists at that path. An existing file or folder
        /// is treated as success.
        /// </summary>
        internal bool CreateForfaitFolder()
        {
            bool retVal = false;
            if (!(File.Exists(this.forfaitPath) || Directory.Exists(this.forfaitPath)))
            {
                try
                {
                    Directory.CreateDirectory(forfaitPath);
                    retVal = true;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error creating FixedPrice folder: " + e.Message);
                    retVal = false;
                }
            }
            else
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Builds CDX tags in a file named like the DBF but with a ".CDX" extension. Earlier tags
        /// are gone because any existing file is deleted first.
        /// </summary>
        internal bool CreateCdx(string tableName, int adsTableHdl)
        {
            string fileName = sqlDb.database.socShortName + "_" + tableName.ToUpper() + ".CDX";
            string filePath = Path.Combine(forfaitPath, fileName);

            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(Path.Combine(forfaitPath, filePath));
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error deleting existing CDX file: " + e.Message);
                    return false;
                }
            }

            int indexId = 0;
            // PARAM gets a single tag "ID" with a fixed expression and attributes 2. It returns as
            // soon as CreateIndex finishes, without reading the index view.
            if (tableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                //PARAM est une table spéciale qui n'est pas dans les tables système.
                this.lastAdsCode = this.adsDb.CreateIndex(adsTableHdl, filePath, "ID", "iif(.not. deleted(),upper(Id),space(25))", string.Empty, string.Empty, 2, ref indexId);
                return this.lastAdsCode == 0;
            }
            else
            {
                // Only rows with a non-empty ADS_EXPRESSION become tags, created in [ORDER]
                // sequence.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
                $@"SELECT [Column]
                                  ,[ADS_COMPOUND]
                                  ,[ADS_CUSTOM]
                                  ,[ADS_UNIQUE]
                                  ,[ADS_DESCENDING]
                                  ,[ADS_EXPRESSION]
                                  ,[ADS_CONDITION]
                              FROM [Obdalin_Index_Properties_View]
                              WHERE [Table] = @tableName AND ISNULL(ADS_EXPRESSION,'') <> '' 
                              ORDER BY [ORDER]",
                   folderSystemConnection);
                cmd.Parameters.AddWithValue("@tableName", tableName);

                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    indexId = 0;
                    // Strips every "IDX" from the upper-cased column value to form the tag name.
                    // "IDXCODE" becomes "CODE", and "CLIENTIDX" becomes "CLIENT".
                    string name = ((System.Data.Common.DbDataReader)dr)["column"].ToString().ToUpper().Replace("IDX", "");
                    string expr = ((System.Data.Common.DbDataReader)dr)["ADS_EXPRESSION"].ToString();
                    string condition = ((System.Data.Common.DbDataReader)dr)["ADS_CONDITION"].ToString();
                    // The attributes are summed as bit flags: descending 8, unique 1, custom 4,
                    // compound 2. A descending unique compound tag gives 8+1+2 = 11.
                    int attributes = Convert.ToInt32(((System.Data.Common.DbDataReader)dr)["ADS_DESCENDING"]) == 1 ? 8 : 0; // 0 ascending, 8 descending
                    attributes += Convert.ToInt32(((System.Data.Common.DbDataReader)dr)["ADS_UNIQUE"]) == 1 ? 1 : 0; // 0 NotUnique
                    attributes += Convert.ToInt32(((System.Data.Common.DbDataReader)dr)["ADS_CUSTOM"]) == 1 ? 4 : 0; // 0 Standart index
                    attributes += Convert.ToInt32(((System.Data.Common.DbDataReader)dr)["ADS_COMPOUND"]) == 1 ? 2 : 0; // 0 simple ads

                    // The first failing tag stops the loop. Tags created before it stay in the
                    // CDX, and the caller closes the table.
                    lastAdsCode = adsDb.CreateIndex(adsTableHdl, filePath, name, expr, condition, "", attributes, ref indexId);
                    if (lastAdsCode != 0)
                    {
                        Console.WriteLine("Error create index: " + name + " in " + filePath);
                        dr.Close();
                        return false;
                    }
                }
                dr.Close();
            }

            return true;
        }

        /// <summary>
        /// Reads the table's column metadata and maps each SQL type to a DBF field spec, then
        /// creates the table. dtColumns is passed back so FillAdsTable reads the same columns in
        /// the same order. Any unmapped type fails the whole table before CreateTable runs.
        /// </summary>
        internal bool CreateDBF(string tableName, out int adsTableHdl, out System.Data.DataTable dtColumns)
        {
            dtColumns = new System.Data.DataTable();
            adsTableHdl = 0;
            // The file is named socShortName, "_", the upper-cased table name and ".DBF". For
            // "ABC" and "client" this gives "ABC_CLIENT.DBF".
            string fileName = sqlDb.database.socShortName + "_" + tableName.ToUpper() + ".DBF";
            string filePath = Path.Combine(forfaitPath, fileName);

            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(Path.Combine(forfaitPath, fileName));
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error deleting existing DBF file: " + e.Message);
                    return false;
                }
            }

            // Computed columns and columns starting with WB_ are excluded. The WB_ columns stay
            // usable in the SQL filter and ordering but are not exported.
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(
                $@"SELECT [fieldname] ,[column_id] ,[fieldlength] ,[DATA_TYPE] ,[fielddec] ,[fieldprec]
                            FROM [Obdalin_Table_Columns_View]
                            WHERE [tablename] = @tableName 
                                AND [is_computed] = 0 
                                AND NOT [fieldname] like 'WB_%'
                            ORDER BY [column_id]",
                folderSystemConnection);
            command.Parameters.AddWithValue("@tableName", tableName);

            System.Data.SqlClient.SqlDataReader dr = command.ExecuteReader();

            // Load copies all rows, so the reader can be closed right away.
            dtColumns.Load(dr);
            dr.Close();

            StringBuilder sb = new StringBuilder();
            System.Data.DataColumn type = dtColumns.Columns["DATA_TYPE"];
            foreach (System.Data.DataRow sdr in dtColumns.Rows)
            {
                string dataType;
                int fielLen = 0, fieldDec = 0;
                // Length and decimals come from different metadata columns per type. Text uses
                // fieldlength, date and numeric use fieldprec, and only numeric sets a decimal
                // count.
                switch (sdr[type].ToString().ToUpper())
                {
                    #region switch
                    case "VARCHAR":
                    case "NVARCHAR":
                        dataType = "C";
                        fielLen = Convert.ToInt32(sdr["fieldlength"]);
                        break;
                    case "LOGICAL":
                    case "BIT":
                        dataType = "L";
                        fielLen = 1;
                        break;
                    case "DATE":
                        dataType = "D";
                        fielLen = Convert.ToInt32(sdr["fieldprec"]);
                        break;
                    case "NUMERIC":
                    case "INT":
                        dataType = "N";
                        fielLen = Convert.ToInt32(sdr["fieldprec"]);
                        fieldDec = Convert.ToInt32(sdr["fielddec"]);
                        break;
                    case "VARBINARY":
                        //SQL Server VARBINARY <-> Ads BINARY
                        dataType = "M";
                        // Binary columns become memo fields of fixed length 10.
                        fielLen = 10;
                        break;
                    default:
                        Console.WriteLine($"Error invalid column format : {sdr["fieldname"]} {sdr[type]}");
                        return false;
                        #endregion
                }
                // Each field adds "name,type,length,decimals;". For example,
                // "CODE,C,30,0;QTY,N,10,2;".
                sb.Append($"{sdr["fieldname"]},{dataType},{fielLen},{fieldDec};");
            }
            // On failure adsTableHdl may not be usable. ExportTableData therefore returns without
            // closing it when this yields false.
            lastAdsCode = adsDb.CreateTable(adsDbHdl, filePath, tableName, 2, 1, 0, 2, 0, sb.ToString(), ref adsTableHdl);
            return this.lastAdsCode == 0;
        }

        #endregion
        #endregion
    }
}
