using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Obdalin.Database.Sql;
using System.Windows.Forms;

using static System.StringComparison;
using static Obdalin.Database.Core.VirtualInvoice.VIConstants;

namespace Obdalin.Database.Core.VirtualInvoice
{
    /// <summary>
    /// Exposed to COM under a fixed class GUID, so the GUID must not change while COM clients
    /// depend on it.
    /// </summary>
    [ComVisible(true)]
    [Guid("078DF9D9-B7C3-4908-BD0F-3AC2CF888C76")]
    public class CVILinkAccounting : ICVILinkAccounting
    {
        /// <summary>
        /// Null until Initialize succeeds; UpdateReference returns false while it is null, and
        /// CreateTable hits its catch and returns false.
        /// </summary>
        internal SqlDatabase msqlDatabase;

        /// <summary>
        /// Marker value of ExtraKeys for one special customer; UpdateReference compares against it
        /// case-insensitively and strips it from every other customer row so that only one
        /// reference carries it.
        /// </summary>
        private const string CustomerDeskUniqueID = "VICUSTDESK_da5f95da-ae66-41ec-b6cc";

        #region ICVILinkAccounting Members
        /// <summary>
        /// Accepts the wrapper only when the runtime type of its inner database is exactly
        /// SqlDatabase, because GetType() == typeof rejects subclasses; a null wrapper returns
        /// false. On success the instance keeps the SqlDatabase for all later calls.
        /// </summary>
        public bool Initialize(BrideVio database)
        {
            bool m_binit = false;
            if (database != null && database.database.GetType() == typeof(SqlDatabase))
            {
                try
                {
                    msqlDatabase = (SqlDatabase)database.database;
                    m_binit = true;
                }
                catch (Exception)
                {
                    m_binit = false;
                }
            }
            else
            {
                return false;
            }
            return m_binit;
        }

        /// <summary>
        /// Returns true when a row was written, or when a new reference has too little identifying
        /// data to store (nothing is written then); returns false for an empty Reference, a missing
        /// database or table, or any failed query. Type 0 targets suppliers and every other value
        /// targets customers. thirdInfoToReplaceIfNull flags force a column to be written even when
        /// its new value is empty, so an update can blank the stored value.
        /// </summary>
        public bool UpdateReference(CVIAccountingRefInfos thirdInfo, ThirdInfo thirdInfoToReplaceIfNull )
        {
            // Parallel lists: fields[i] is paired with values[i], and saveFieldsInTable depends on
            // the two lists having the same length.
            List<string> str_fields = new List<string>();
            List<string> str_values = new List<string>();

            if (!string.IsNullOrEmpty(thirdInfo.Reference) && msqlDatabase != null)
            {
                string thirdName = thirdInfo.Name;
                string reference = thirdInfo.Reference;

                if (thirdInfo.Type == 0)
                {
                    // When the table is missing, control drops out of both branches to the final
                    // return false.
                    if (msqlDatabase.TableExists("WVI_SUPPLIERS.dbf"))
                    {
                        //vérifier si la référence existe déjà
                        try
                        {
                            //get extrakeys
                            bool SKEY_exist = false;

                            // Counts rows whose SKEY1 equals this key but whose SGLNUMBER differs;
                            // if any exist, SKEY_exist blocks writing the key below, so one extra
                            // key is never given to a second reference by this method.
                            if (!string.IsNullOrEmpty(thirdInfo.ExtraKeys))
                            {

                                string extrakey = thirdInfo.ExtraKeys;
                                System.Data.SqlClient.SqlCommand cmdExtraKey = new System.Data.SqlClient.SqlCommand("SELECT count(*) FROM [WVI_SUPPLIERS] " +
                                                                                       " WHERE  SGLNUMBER <>@reference AND SKEY1=@extrakey"
                                                                                       , msqlDatabase.sqlClass.mySqlConnection, msqlDatabase.sqlClass.mySqlTransaction);
                                cmdExtraKey.Parameters.AddWithValue("@reference", reference);
                                cmdExtraKey.Parameters.AddWithValue("@extrakey", extrakey);
                                object result_extrekey = cmdExtraKey.ExecuteScalar();
                                if (result_extrekey != null && result_extrekey != DBNull.Value)
                                {
                                    SKEY_exist = (Convert.ToInt32(result_extrekey) > 0) ? true : false;
                                }
                            }

                            //execute the sql query
                            System.Data.SqlClient.SqlCommand cmdReference = new System.Data.SqlClient.SqlCommand("SELECT count(*) FROM [WVI_SUPPLIERS] " +
                                                                                   " WHERE  SGLNUMBER =@reference"
                                                                                   , msqlDatabase.sqlClass.mySqlConnection, msqlDatabase.sqlClass.mySqlTransaction);
                            cmdReference.Parameters.AddWithValue("@reference", reference);
                            // ref_exist later decides whether saveFieldsInTable issues an INSERT
                            // (false) or an UPDATE keyed on SGLNUMBER (true).
                            object result = cmdReference.ExecuteScalar();
                            bool ref_exist = false;
                            if (result != null && result != DBNull.Value)
                            {
                                ref_exist = (Convert.ToInt32(result) > 0) ? true : false;
                            }

                            //if not exist and (vatcode, bnkacnt1, bnkcnt2, bnkacnt3, iban are empty, or specialkey is less than 4 characters 
                            if (!ref_exist)
                            {
                                // A new supplier with no VAT and no bank accounts is skipped and
                                // reported as success when its extra key is empty or shorter than
                                // four characters. For example, ExtraKeys "AB" returns true with
                                // no insert, while "ABCD" continues and inserts a row holding just
                                // the name and key. A null property makes Trim throw, and the
                                // catch then returns false.
                                if (string.IsNullOrEmpty(thirdInfo.VATNumber.Trim()) && string.IsNullOrEmpty(thirdInfo.BankAccount1.Trim()) && string.IsNullOrEmpty(thirdInfo.BankAccount2.Trim()) &&
                                    string.IsNullOrEmpty(thirdInfo.BankAccount3.Trim()))
                                {
                                    if (string.IsNullOrEmpty(thirdInfo.ExtraKeys.Trim()))
                                        return true;
                                    else if (thirdInfo.ExtraKeys.Trim().Length < 4)
                                        return true;
                                }
                            }

                            #region Reformat Vat Number  (Delete spaces, Delete "-" , Delete "."   )
                            //format properly the vatnumber

                            string localvatnumber = "";


                            // For Belgium the result is "BE" plus ten digits. For any other
                            // country, separators are stripped and the country code is prefixed,
                            // for example country "FR" with VAT "12 345.678-90" gives "1234567890"
                            // and then "FR1234567890".
                            if (!string.IsNullOrEmpty(thirdInfo.VATNumber))
                            {
                                if (thirdInfo.Country.Equals("BE", InvariantCultureIgnoreCase)) // Belgian VAT number should be processed with module 97
                                    localvatnumber = FormatRecognizedVatCode(thirdInfo.VATNumber, VATCODECOUNTRY.VI_BE);
                                else
                                {
                                    // Greece is written with the EL prefix: country "GR" with VAT
                                    // "094 123 456" gives "EL094123456". An empty formatted result
                                    // leaves localvatnumber empty.
                                    var r = FormatRecognizedVatCode(thirdInfo.VATNumber, VATCODECOUNTRY.VI_LU);
                                    if(!string.IsNullOrEmpty(r))
                                        localvatnumber = ((thirdInfo.Country == "GR") ? "EL" : thirdInfo.Country) + r;
                                }
                            }

                            #endregion

                            #region local bank account
                            // SCOUNTRY is written only for codes of at most three characters; a
                            // longer value is left out of the insert or update, so the stored
                            // country stays unchanged.
                            if (thirdInfo.Country.Length <= 3)
                            {
                                str_fields.Add("SCOUNTRY");
                                str_values.Add(thirdInfo.Country);
                            }

                            // SVATNUM is always written, so on update an empty or unrecognized VAT
                            // number clears the stored one.
                            str_fields.Add("SVATNUM");
                            str_values.Add(localvatnumber);

                            // With BBAN conversion turned on, a valid Belgian IBAN and a valid
                            // Belgian BBAN both come out as "BE" plus twelve digits; a string that
                            // fails both checks becomes "".
                            string localbnkAccount1 = FormatAccountNumber(thirdInfo.BankAccount1, true);
                            string localbnkAccount2 = FormatAccountNumber(thirdInfo.BankAccount2, true) ;
                            string localbnkAccount3 = FormatAccountNumber(thirdInfo.BankAccount3, true) ;

                            // The column is written when the formatted account is non-empty, when
                            // the CPTBNKNUM1 flag is set, or when every bit of ALL is set; in the
                            // last two cases an empty value overwrites the stored account. For
                            // example, an empty account with the CPTBNKNUM1 flag writes SBNKNUM1 =
                            // "".
                            if (!string.IsNullOrEmpty(localbnkAccount1) | (thirdInfoToReplaceIfNull & ThirdInfo.CPTBNKNUM1) == ThirdInfo.CPTBNKNUM1 | (thirdInfoToReplaceIfNull & ThirdInfo.ALL) == ThirdInfo.ALL)
                            {
                                str_fields.Add("SBNKNUM1");
                                str_values.Add(localbnkAccount1);
                            }

                            if (!string.IsNullOrEmpty(localbnkAccount2) | (thirdInfoToReplaceIfNull & ThirdInfo.CPTBNKNUM2) == ThirdInfo.CPTBNKNUM2 | (thirdInfoToReplaceIfNull & ThirdInfo.ALL) == ThirdInfo.ALL)
                            {
                                str_fields.Add("SBNKNUM2");
                                str_values.Add(localbnkAccount2);
                            }

                            if (!string.IsNullOrEmpty(localbnkAccount3) | (thirdInfoToReplaceIfNull & ThirdInfo.CPTBNKNUM3) == ThirdInfo.CPTBNKNUM3 | (thirdInfoToReplaceIfNull & ThirdInfo.ALL) == ThirdInfo.ALL)
                            {
                                str_fields.Add("SBNKNUM3");
                                str_values.Add(localbnkAccount3);
                            }
                            #endregion

                            // SGLNUMBER is also in the SET list on update, where it equals the
                            // WHERE key and so leaves the key unchanged.
                            str_fields.Add("SGLNUMBER");
                            str_values.Add(thirdInfo.Reference);

                            str_fields.Add("SNAME");
                            str_values.Add(thirdName);

                            // The date and time strings come from the local machine clock,
                            // formatted as yyyy-MM-dd and HH:mm:ss.
                            str_fields.Add("DATESTAMP");
                            str_values.Add(GetCurDate());

                            str_fields.Add("TIMESTAMP");
                            str_values.Add(GetCurTime());

                            //control specialkey
                            if (SKEY_exist == false)
                            {
                                // SKEY1 is written only when no other reference owns the key, the
                                // key is non-empty or a SKEY/ALL flag is set, and the key has at
                                // least four characters. Because of the length test, the flags
                                // alone cannot blank a supplier's SKEY1.
                                if (!string.IsNullOrEmpty(thirdInfo.ExtraKeys) | (thirdInfoToReplaceIfNull & ThirdInfo.SKEY) == ThirdInfo.SKEY | (thirdInfoToReplaceIfNull & ThirdInfo.ALL) == ThirdInfo.ALL)
                                {
                                    if (thirdInfo.ExtraKeys.Length >= 4)
                                    {
                                        str_fields.Add("SKEY1");
                                        str_values.Add(thirdInfo.ExtraKeys);
                                    }
                                }
                            }

                            //save data in the table
                            saveFieldsInTable(str_fields, str_values, "WVI_SUPPLIERS", ref_exist, reference);

                            return true;
                        }
                        catch
                        {
                            return false;
                        }

                    }

                }
                else
                {
                    // Mirrors the supplier branch with these differences: no bank accounts,
                    // SCOUNTRY always written, a case-sensitive BE test with no GR-to-EL mapping,
                    // a SKEY1LIB label, and a pass that removes the customer-desk marker from
                    // other rows.
                    if (msqlDatabase.TableExists("WVI_CUSTOMERS.dbf"))
                    {
                        //vérifier si la référence existe déjà
                        try
                        {
                            //get extrakeys
                            bool SKEY_exist = false;

                            if (!string.IsNullOrEmpty(thirdInfo.ExtraKeys))
                            {

                                string extrakey = thirdInfo.ExtraKeys;
                                System.Data.SqlClient.SqlCommand cmdExtraKey = new System.Data.SqlClient.SqlCommand("SELECT count(*) FROM [WVI_CUSTOMERS] " +
                                                                                       " WHERE  SGLNUMBER <>@reference AND SKEY1=@extrakey"
                                                                                       , msqlDatabase.sqlClass.mySqlConnection, msqlDatabase.sqlClass.mySqlTransaction);
                                cmdExtraKey.Parameters.AddWithValue("@reference", reference);
                                cmdExtraKey.Parameters.AddWithValue("@extrakey", extrakey);
                                object result_extrekey = cmdExtraKey.ExecuteScalar();
                                if (result_extrekey != null && result_extrekey != DBNull.Value)
                                {
                                    SKEY_exist = (Convert.ToInt32(result_extrekey) > 0) ? true : false;
                                }
                            }

                            //execute the sql query
                            System.Data.SqlClient.SqlCommand cmdReference = new System.Data.SqlClient.SqlCommand("SELECT count(*) FROM [WVI_CUSTOMERS] " +
                                                                                   " WHERE  SGLNUMBER =@reference"
                                                                                   , msqlDatabase.sqlClass.mySqlConnection, msqlDatabase.sqlClass.mySqlTransaction);
                            cmdReference.Parameters.AddWithValue("@reference", reference);
                            object result = cmdReference.ExecuteScalar();
                            bool ref_exist = false;
                            if (result != null && result != DBNull.Value)
                            {
                                ref_exist = (Convert.ToInt32(result) > 0) ? true : false;
                            }

                            if (!ref_exist)
                            {
                                if (string.IsNullOrEmpty(thirdInfo.VATNumber.Trim()) && string.IsNullOrEmpty(thirdInfo.BankAccount1.Trim()) && string.IsNullOrEmpty(thirdInfo.BankAccount2.Trim()) &&
                                    string.IsNullOrEmpty(thirdInfo.BankAccount3.Trim()))
                                {
                                    // Early exit for a new customer with no VAT and no bank data.
                                    // An empty key returns true; a non-empty key already owned by
                                    // another reference returns false; a key shorter than four
                                    // characters returns true. For example, "XYZW" owned elsewhere
                                    // gives false, "XY" unowned gives true, and "WXYZ" unowned
                                    // falls through to the insert.
                                    if (string.IsNullOrEmpty(thirdInfo.ExtraKeys.Trim()) == true || SKEY_exist == true)
                                        return (!string.IsNullOrEmpty(thirdInfo.ExtraKeys.Trim()) && SKEY_exist == true) ? false : true;
                                    else if (thirdInfo.ExtraKeys.Trim().Length < 4)
                                        return (!string.IsNullOrEmpty(thirdInfo.ExtraKeys.Trim()) && SKEY_exist == true) ? false : true;
                                }
                            }

                            #region Reformat Vat Number  (Delete spaces, delete dots "-", delete commas)
                            //format properly the vatnumber
                                string localvatnumber = "";

                                // Unlike the supplier branch, this country test is case-sensitive
                                // and does not check VATNumber for emptiness first. An empty VAT
                                // still yields "": on the BE path because a bare "BE" maps to "",
                                // and on the other path because the formatted result is empty.
                                if (thirdInfo.Country == "BE")
                                    localvatnumber = FormatRecognizedVatCode(thirdInfo.VATNumber, VATCODECOUNTRY.VI_BE);
                                else
                                {
                                    string str = FormatRecognizedVatCode(thirdInfo.VATNumber, VATCODECOUNTRY.VI_LU);
                                    if (!string.IsNullOrEmpty(str))
                                        localvatnumber = thirdInfo.Country + str;
                                }
                            #endregion

                            // SCOUNTRY is written whatever its length.
                            str_fields.Add("SCOUNTRY");
                            str_values.Add(thirdInfo.Country);

                            str_fields.Add("SVATNUM");
                            str_values.Add(localvatnumber);

                            str_fields.Add("SGLNUMBER");
                            str_values.Add(thirdInfo.Reference);

                            str_fields.Add("SNAME");
                            str_values.Add(thirdName);

                            str_fields.Add("DATESTAMP");
                            str_values.Add(GetCurDate());

                            str_fields.Add("TIMESTAMP");
                            str_values.Add(GetCurTime());

                            //control specialkey
                            if (SKEY_exist == false)
                            {
                                // Unlike suppliers, there is no minimum key length here, so the
                                // SKEY flag with an empty key blanks SKEY1. SKEY1LIB is added only
                                // when a label is supplied.
                                if (!string.IsNullOrEmpty(thirdInfo.ExtraKeys) | (thirdInfoToReplaceIfNull & ThirdInfo.SKEY) == ThirdInfo.SKEY)
                                {
                                    str_fields.Add("SKEY1");
                                    str_values.Add(thirdInfo.ExtraKeys);
                                    if (!string.IsNullOrEmpty(thirdInfo.ExtraKeysLib))
                                    {
                                        str_fields.Add("SKEY1LIB");
                                        str_values.Add(thirdInfo.ExtraKeysLib);
                                    }
                                }
                            }

                            // When the customer-desk marker arrives without a label, the stored
                            // label is cleared. This cannot add SKEY1LIB twice, because the
                            // earlier addition needs a non-empty label.
                            if(thirdInfo.ExtraKeys.Equals(CustomerDeskUniqueID, InvariantCultureIgnoreCase)&& string.IsNullOrEmpty(thirdInfo.ExtraKeysLib) )//customer desk is not a thrid params
                            {
                                str_fields.Add("SKEY1LIB");
                                str_values.Add("");
                            }

                            //save data in the table
                            saveFieldsInTable(str_fields, str_values, "WVI_CUSTOMERS", ref_exist, reference);
                        }
                        catch
                        {
                            return false;
                        }
                        // After the save, every other customer row carrying the marker loses it.
                        // Rows with no VAT number are flagged WB_DELETED = 1, and rows that have
                        // one just get SKEY1 emptied. SGLNUMBER is compared trimmed and
                        // case-insensitively against Reference.
                        if (thirdInfo.ExtraKeys.Equals(CustomerDeskUniqueID, InvariantCultureIgnoreCase))
                        {
                            try
                            {
                                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SELECT [SVATNUM], [SGLNUMBER], [WB_RECNO] FROM [WVI_CUSTOMERS] " +
                                                                                                  " WHERE [SKEY1]='" + CustomerDeskUniqueID + "'"
                                                                                                  , msqlDatabase.sqlClass.mySqlConnection, msqlDatabase.sqlClass.mySqlTransaction))
                                {
                                    // Errors while reading or updating are swallowed here, so the
                                    // method still returns true; only a failure to build the
                                    // command reaches the outer catch and returns false.
                                    try
                                    {
                                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                                        {
                                            while (dr.Read())
                                            {
                                                if (!(dr["SGLNUMBER"]).ToString().Trim().Equals(thirdInfo.Reference, StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    var strcmd = (string.IsNullOrEmpty((dr["SVATNUM"]).ToString().Trim())) ?
                                                                          "UPDATE [WVI_CUSTOMERS] " + " SET [WB_DELETED]=1 " +
                                                                          " WHERE [WB_RECNO]=@recno"
                                                                          : "UPDATE [WVI_CUSTOMERS] " + " SET [SKEY1]=''" +
                                                                          " WHERE [WB_RECNO]=@recno";
                                                    System.Data.SqlClient.SqlCommand cmdUpdate = new System.Data.SqlClient.SqlCommand(strcmd
                                                                                                           , msqlDatabase.sqlClass.mySqlConnection, msqlDatabase.sqlClass.mySqlTransaction);
                                                    cmdUpdate.Parameters.AddWithValue("@recno", dr["WB_RECNO"]);
                                                    // ExecuteScalar runs the UPDATE and its result is
                                                    // ignored; the record is matched by WB_RECNO, not by
                                                    // reference.
                                                    cmdUpdate.ExecuteScalar();
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                            catch
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        #region create script
        /// <summary>
        /// First installs the SQL helper functions, returning false if the script set fails. It
        /// then builds one batch that deletes every row of the named table in the linked database
        /// and refills it from CSF. An unrecognized tableName leaves the batch empty, so nothing
        /// runs but the method still returns true; any exception returns false.
        /// </summary>
        public bool CreateTable(string tableName, bool isIbanBic)
        {
            try
            {
                // put in place basic function ( accessor to the data in database)
                List<Obdalin.Database.Migration.ErrorMigration> lstErrors = new List<Obdalin.Database.Migration.ErrorMigration>();

                // The generated SELECT calls fn_formatVATNumber, fn_formatAccountNumber and
                // fn_CheckBankValidity, so these scripts must succeed before the batch can run.
                if (!Obdalin.Database.Migration.GenericTools.CreateSqlScript(new string[] { "VICDB_01_CreateFct_formatVATNumber",
                                                                                             "VICDB_02_CreateFct_GetNumeric",
                                                                                             "VICDB_03_CreateFct_GetAlphaNumeric",
                                                                                             "VICDB_04_CreateFct_IsValidBBANNumber",
                                                                                             "VICDB_05_CreateFct_IsValidIBANNumber",
                                                                                             "VICDB_06_CreateFct_formatAccountNumber",
                                                                                             "VICDB_07_CreateFct_CheckBankValidity" }, 
                                                                                             msqlDatabase.sqlClass.mySqlConnection, ref lstErrors)) {
                    return false;
                }
               

                string strCmd = string.Empty;
                // Every table and function reference is qualified with this name, for example
                // socShortName "SOC" and serial 12 give [SOC_12].[dbo].[CSF].
                string linkedDatabase = msqlDatabase.socShortName + "_" + msqlDatabase.serial;
                // Table names match case-insensitively through ToUpper.
                switch (tableName.ToUpper())
                {
                    case "WVI_SUPPLIERS":
                        {
                            string ibanBicCase = "";
                            string ibanBicWhere = "";

                            // With isIbanBic, the SBNKNUM1 CASE first takes a non-blank IBANAUTO,
                            // and the WHERE clause also admits rows whose only bank data is
                            // IBANAUTO.
                            if (isIbanBic)
                            {
                                ibanBicCase = "when TRIM([IBANAUTO])  <> '' then[IBANAUTO]";
                                ibanBicWhere = "OR [" + linkedDatabase + "].[dbo].[CSF].[IBANAUTO]<> ''";
                            }


                            // Loads one supplier row per row of CSF left-joined with BPAYBENEF
                            // that has TYPE '2', is not deleted, and has a usable VAT number or
                            // bank account.
                            strCmd = $@"DELETE  FROM [{linkedDatabase}].[dbo].[WVI_SUPPLIERS];" +
                                     $@"INSERT INTO [{linkedDatabase}].[dbo].[WVI_SUPPLIERS] ([SGLNUMBER], [SNAME], [SCOUNTRY], [SVATNUM], [SBNKNUM1], [SBNKNUM2], [SBNKNUM3], [DATESTAMP], [TIMESTAMP]) SELECT 
                                        {SuppliersSQLFieldName("SGLNUMBER", linkedDatabase, ibanBicCase)}
			                            ,{SuppliersSQLFieldName("SNAME", linkedDatabase, ibanBicCase)}
                                        ,{SuppliersSQLFieldName("SCOUNTRY", linkedDatabase, ibanBicCase)}
			                            ,{SuppliersSQLFieldName("SVATNUM", linkedDatabase, ibanBicCase)}
                                        ,{SuppliersSQLFieldName("SBNKNUM1", linkedDatabase, ibanBicCase)}
                                        ,{SuppliersSQLFieldName("SBNKNUM2", linkedDatabase, ibanBicCase)}
                                        ,{SuppliersSQLFieldName("SBNKNUM3", linkedDatabase, ibanBicCase)}
                                        ,{SuppliersSQLFieldName("DATESTAMP", linkedDatabase, ibanBicCase)}
                                        ,{SuppliersSQLFieldName("TIMESTAMP", linkedDatabase, ibanBicCase)}	                            
	                                     FROM {SuppliersSQLFrom(linkedDatabase)}
	                                      WHERE {SuppliersSQLCondition(linkedDatabase, ibanBicWhere)};";
                            break;
                        }
                    case "WVI_CUSTOMERS":
                        {

                            // Customers come from CSF alone: TYPE '1', not deleted, and a
                            // non-empty formatted VAT number; no bank columns are loaded.
                            strCmd = $@"DELETE  FROM [{linkedDatabase}].[dbo].[WVI_CUSTOMERS]; 
                                     INSERT INTO [{linkedDatabase}].[dbo].[WVI_CUSTOMERS] ([SGLNUMBER], [SNAME], [SCOUNTRY], [SVATNUM], [DATESTAMP], [TIMESTAMP]) 
	                                    SELECT {CustomersSQLFieldName("SGLNUMBER", linkedDatabase)}
			                                    ,{CustomersSQLFieldName("SNAME", linkedDatabase)}
			                                    ,{CustomersSQLFieldName("SCOUNTRY", linkedDatabase)}
                                                ,{CustomersSQLFieldName("SVATNUM", linkedDatabase)}
                                                ,{CustomersSQLFieldName("DATESTAMP", linkedDatabase)}
                                                ,{CustomersSQLFieldName("TIMESTAMP", linkedDatabase)}
	                                      FROM [{linkedDatabase}].[dbo].[CSF] 
	                                      WHERE {CustomersSQLCondition(linkedDatabase)};";
                            break;
                        }


                }
                //execute the script 
                if (!string.IsNullOrEmpty(strCmd))
                {
                    try
                    {
                        // The CSF row count is passed to computeTimeOut before the long batch
                        // runs; any failure here is ignored so that the refill still goes ahead.
                        // This command has no transaction attached.
                        Obdalin.Database.Class.SQL.SQLTools.computeTimeOut(new System.Data.SqlClient.SqlCommand("SELECT count(*) FROM [" + linkedDatabase + "].[dbo].[CSF]", msqlDatabase.sqlClass.mySqlConnection).ExecuteScalar().ToString(), msqlDatabase.sqlClass.mySqlConnection);
                    }
                    catch (Exception) { }

                    // The whole DELETE plus INSERT batch is sent in one call with a null
                    // transaction argument and the connection's timeout value.
                    Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery(strCmd, msqlDatabase.sqlClass.mySqlConnection, null, out _, true, msqlDatabase.sqlClass.mySqlConnection.ConnectionTimeout);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #endregion

        #region Vat Formatting
        /// <summary>
        /// On the BE path, the result is "BE" plus the ten-digit form from FormatVATcodeToNumber,
        /// for example "0123.456.749" becomes "BE0123456749". On the other path, spaces, hyphens,
        /// dots and commas are removed, and an LU or FR prefix is added only if one is requested
        /// and not already leading. Callers in this class never pass a prefix.
        /// </summary>
        private string FormatRecognizedVatCode(string str_vatcode, VATCODECOUNTRY code_country, string strCountryPrefixToAdd="")
        {
            string str_vat = "";
            if (!string.IsNullOrEmpty(strCountryPrefixToAdd))
                strCountryPrefixToAdd=strCountryPrefixToAdd.ToUpper();
            if (code_country == VATCODECOUNTRY.VI_BE)
            {
                str_vat = "BE";
                str_vat += FormatVATcodeToNumber(str_vatcode);
            }
            else//code country == VATCODECOUNTRY.VI_LU
            {
                str_vat = str_vatcode;
                str_vat = str_vat.Replace(" ", "");
                str_vat = str_vat.Replace("-", "");
                str_vat = str_vat.Replace(".", "");
                str_vat = str_vat.Replace(",", "");
                // For example, prefix "lu" with VAT "12345678" becomes "LU12345678", while
                // "LU12345678" is left unchanged because IndexOf finds the prefix at position 0.
                if (strCountryPrefixToAdd == "LU" || strCountryPrefixToAdd == "FR" )
                {
                    if (str_vat.ToUpper().IndexOf(strCountryPrefixToAdd) != 0)
                        str_vat = (strCountryPrefixToAdd + str_vat);
                }
            }

            // A Belgian result with no digits ("BE") and the literal "BE0" both collapse to "",
            // which callers treat as having no VAT number.
            return (str_vat == "BE0" || (code_country == VATCODECOUNTRY.VI_BE && str_vat == "BE")) ? "" : str_vat;
        }

        /// <summary>
        /// Keeps only the digits, then rebuilds them as an unsigned number by adding each digit
        /// times a growing power of ten, working from the right. Because the digits become a
        /// number, leading zeros are dropped and then padded back. For example, "0123.456.749"
        /// gives 123456749, which D9 formats as "123456749", and the extra zero makes "0123456749".
        /// An input with no digits returns "".
        /// </summary>
        private string FormatVATcodeToNumber(string str_vatcode)
        {
            ulong num_vat = 0;
            ulong num_formatter = 1;

            if (string.IsNullOrEmpty(str_vatcode.Trim()))
                return "";

            str_vatcode = GetNumericChar(str_vatcode);
            if (string.IsNullOrEmpty(str_vatcode))
                return "";

            for (int i = (str_vatcode.Length - 1) ; i >= 0; i--)
            {
                num_vat += Convert.ToUInt64(str_vatcode.Substring(i, 1)) * num_formatter;
                num_formatter *= 10;
            }

            // D9 pads to at least nine digits, so a value below one billion always comes out as
            // exactly ten digits after the prepended zero; larger values keep their own length.
            string str_vat = num_vat.ToString("D9");
            if (str_vat.Length == 9)
                str_vat = "0" + str_vat;

            return str_vat;
        }

        /// <summary>
        /// Collects each character for which Char.IsDigit is true, in order; a string with no
        /// digits gives "".
        /// </summary>
        private string GetNumericChar(string str_text)
        {
            string numeric = "";

            for (int i = 0; i < str_text.Length; i++)
            {
                if ((str_text[i] > '\x0000') && Char.IsDigit(str_text[i]))
                    numeric += str_text[i];
            }

            return numeric;
        }
        #endregion

        #region Account Formatting

        /// <summary>
        /// A valid BBAN becomes "BE" plus its twelve digits, for example "123-4567890-02" becomes
        /// "BE123456789002". A valid IBAN becomes its uppercase letters and digits, or "BE" plus
        /// its last twelve digits when it is Belgian and conversion is on. A null or empty input,
        /// or one that fails both checks, returns "".
        /// </summary>
        private string FormatAccountNumber(string szAccountNumber, bool bConverrtToBBAN = false)
        {
            string strAccount = "";
            if (string.IsNullOrEmpty(szAccountNumber))
                return strAccount;

            if (IsValidBBANNumber(szAccountNumber))
            {
                strAccount = "BE";
                //get only numerics
                for (int i = 0; i < szAccountNumber.Length; i++)
                {
                    if ((szAccountNumber[i] > '\x0000') && Char.IsDigit(szAccountNumber[i]))
                        strAccount += szAccountNumber[i];
                }
            }

            else if (IsValidIBANNumber(szAccountNumber))
            {
                //remove extra chars
                strAccount = szAccountNumber;

                strAccount = strAccount.ToUpper();
                string strtemp = "";
                for (int i = 0; i < strAccount.Length; i++)
                {
                    if ((strAccount[i] > '\x0000') && Char.IsLetterOrDigit(strAccount[i]))
                        strtemp += strAccount[i];
                }
                // For a Belgian IBAN, ConvertIBANtoBBAN takes the last twelve digits, so both
                // account forms end up in the same "BE"+12-digit shape.
                if (bConverrtToBBAN && GetIBANCountryCode(strtemp).Equals("BE", InvariantCultureIgnoreCase))
                    strAccount = "BE" + ConvertIBANtoBBAN(strtemp);
                else
                    strAccount = strtemp;
            }

            return (strAccount == "") ? "" : strAccount;
        }
        //old formula
        private bool IsValidBBANNumber(string accountNumber)
        {
            // Needs exactly twelve digits; other characters are ignored. The first ten digits form
            // one number and the last two form the check value. Example "123-4567890-02":
            // 1234567890 mod 97 = 2, which equals 02, so the account is valid. Twelve zero digits
            // are rejected.
            if (GetNumericChar(accountNumber).Length != 12)
            {
                return false;
            }

            ulong first = 0;
            ulong second = 0;
            int cpt = 1;

            for (int i = 0; i < accountNumber.Length; i++)
            {
                char cLoc = accountNumber[i];
                if ((cLoc > '\x0000') && Char.IsDigit(cLoc))
                {
                    if (cpt <= 10)
                    {
                        first *= 10;
                        first += Convert.ToUInt64(Char.GetNumericValue(cLoc));
                        cpt++;
                    }
                    else
                    {
                        second *= 10;
                        second += Convert.ToUInt64(Char.GetNumericValue(cLoc));
                    }
                }
            }
            if (first==0 && second ==0)//actually if input is string.empty
                return false;

            //control rule
            ulong firstmod = first % 97;
            // A first part that is divisible by 97 must carry check value 97, because remainder 0
            // is written as 97 rather than 00.
            return ((firstmod == second || (firstmod == 0 && second == 97)));

        }

        /// <summary>
        /// Standard mod-97 check: keep the uppercase letters and digits, require 16 to 34
        /// characters, move the first four to the end, replace each letter with its code minus 55,
        /// and accept only when the remainder of the whole digit string is 1.
        /// </summary>
        private bool IsValidIBANNumber(string accountNumber)
        {
            string strAccNumber = accountNumber;
            strAccNumber = strAccNumber.ToUpper();
            string strCheck = "";

            //get only alpahnumeric
            for (int i = 0; i < strAccNumber.Length; i++)
            {
                if ((strAccNumber[i] > '\x0000') && Char.IsLetterOrDigit(strAccNumber[i]))
                    strCheck += strAccNumber[i];
            }

            // This bound also keeps Substring(4) within range.
            if (strCheck.Length < 16 || strCheck.Length > 34)
                return false;

            strCheck = strCheck.Substring(4) + strCheck.Substring(0, 4);

            string strNum = "";

            //convert string into num format
            for (int i = 0; i < strCheck.Length; i++)
            {
                if ((strCheck[i] >= '0') && (strCheck[i] <= '9'))
                    strNum += strCheck[i];
                else
                {

                    // 'A' is 65, so it becomes 10, and 'Z' becomes 35; each letter adds two digits
                    // to the number string.
                    int ret = strCheck[i] - 55;
                    string strNumAdd = ret.ToString("D");

                    strNum += strNumAdd;
                }
            }

            int nCheck = 0;

            while (strNum.Length > 0)
            {
                string strChar = "";
                if (strNum.Length >= 4)
                {
                    strChar = strNum.Substring(0, 4);
                    strNum = strNum.Substring(4, (strNum.Length - 4));
                }
                else
                {
                    strChar = strNum;
                    strNum = "";
                }

                double nResult = 0d;

                if (nCheck != 0)
                {
                    // The digit string is reduced four digits at a time, with the running
                    // remainder placed in front of the next chunk, so each number stays at most
                    // six digits and is exact as a double. For example, "12345678": 1234 mod 97 =
                    // 70, then 705678 mod 97 = 3, so the check fails. A zero remainder is not
                    // prefixed, which does not change the value.
                    nResult = Convert.ToDouble(((nCheck).ToString("D") + strChar));
                }
                else
                {
                    nResult = Convert.ToDouble(strChar);
                }

                nCheck = (int)(nResult % 97);
            }

            return ((nCheck == 1));
        }

        /// <summary>
        /// Returns the first two characters after any leading whitespace, and only when more than
        /// two characters remain; otherwise "".
        /// </summary>
        private string GetIBANCountryCode(string szIbanNumber)
        {
            string strChar = "";
            strChar = szIbanNumber.TrimStart();

            if (strChar.Length > 2)
                return strChar.Substring(0, 2);

            return "";
        }

        /// <summary>
        /// Non-Belgian input returns "". For a Belgian IBAN, the check digits are part of the digit
        /// string, so taking the last twelve digits skips them and keeps the domestic account
        /// number.
        /// </summary>
        private string ConvertIBANtoBBAN(string szIBANAccount)
        {
            if (!GetIBANCountryCode(szIBANAccount).Equals("BE", InvariantCultureIgnoreCase))
                return "";

            // Get All numbers from IBAN
            string no_bban = GetNumericChar(szIBANAccount);
                        
            return no_bban.Substring(no_bban.Length-12);
        }
        #endregion
        private string GetCurDate() //return current date
        {
            DateTime curDate = System.DateTime.Now;
            return curDate.ToString("yyyy-MM-dd");
        }

        private string GetCurTime()//return current time
        {
            DateTime curDate = System.DateTime.Now;
            return curDate.ToString("HH:mm:ss");
        }

        private void saveFieldsInTable(List<string> fields, List<string> values, string tableName, bool referenceExist, string reference)
        {
            string strFields = "";
            string strvalues = "";
            using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand())
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i] ?? "");
                    if (!referenceExist)
                    {
                        if (!String.IsNullOrEmpty(strFields))
                        {
                            strFields += ",";
                            strvalues += ",";
                        }

                        strFields += "[" + fields[i] + "]";
                        strvalues += "@p" + i;
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(strFields))
                        {
                            strFields += ",";
                        }

                        strFields += "[" + fields[i] + "] = " + "@p" + i;
                    }
                }

                string strcmd = "";

                if (!referenceExist)
                {
                    strcmd = "INSERT INTO [" + tableName + "] (" + strFields + ") VALUES (" + strvalues + ")";
                }
                else
                {
                    strcmd = "UPDATE [" + tableName + "] SET " + strFields + " WHERE SGLNUMBER = @reference";
                    cmd.Parameters.AddWithValue("@reference", reference ?? "");
                }

                cmd.CommandText = strcmd;
                cmd.Connection = msqlDatabase.sqlClass.mySqlConnection;
                cmd.Transaction = msqlDatabase.sqlClass.mySqlTransaction;
                cmd.ExecuteNonQuery();
            }
        }

        //construction des requêtes
        public static string SuppliersSQLFieldName(string columnName, string databaseName, string ibanCaseCondition)
        {
            // Maps a WVI_SUPPLIERS column name, case-insensitively, to the SQL expression that
            // fills it from CSF; an unknown name returns "". The VAT is formatted only when it is
            // non-blank. Unqualified columns such as [VATNUMBER] and [NUMCPT1] resolve against the
            // FROM clause built by SuppliersSQLFrom.
            switch (columnName.ToUpper())
            {
                case "SGLNUMBER":
                    return "[" + databaseName + "].[dbo].[CSF].[NUMBER]";

                case "SNAME":
                    return "[" + databaseName + "].[dbo].[CSF].[NAME1]";

                case "SCOUNTRY":
                    return "[" + databaseName + "].[dbo].[CSF].[COUNTRY]";

                case "SVATNUM":
                    return $@"(case when TRIM([VATNUMBER]) <> '' then [{databaseName}].[dbo].fn_formatVATNumber([VATNUMBER], [{databaseName}].[dbo].[CSF].[COUNTRY])
                                                                 else ''
                               end)";

                case "SBNKNUM1":
                    // The first matching branch wins: the optional IBANAUTO clause, then BNKACCNT
                    // without hyphens when the country is blank or BE and the account passes the
                    // Belgian check, then NUMCPT1 when it passes the BE or FR check, else ''. The
                    // chosen value then goes through fn_formatAccountNumber.
                    return $@"[{databaseName}].[dbo].fn_formatAccountNumber((case {ibanCaseCondition} " +
                           $@"when (TRIM([{databaseName}].[dbo].[CSF].[COUNTRY]) = '' OR TRIM([{databaseName}].[dbo].[CSF].[COUNTRY]) = 'BE') AND " +
                           $@"[{databaseName}].[dbo].fn_CheckBankValidity('BE', [BNKACCNT], 1) = 1 " +
                        $@"
                                                                                then Replace([BNKACCNT], '-', '')
					                                                            when [{databaseName}].[dbo].fn_CheckBankValidity('BE', [NUMCPT1], 1) = 1 " +
                           $@" Or [{databaseName}].[dbo].fn_CheckBankValidity('FR', [NUMCPT1], 1) = 1" +
                          $@" then [NUMCPT1]
					                                                            else ''
					                                                         end), 1, 0)";

                case "SBNKNUM2":
                    // Takes NUMCPT1 when it differs from IBANAUTO and is not blank. Otherwise it
                    // takes NUMCPT2 when NUMCPT2, or NUMCPT3 if NUMCPT2 is empty, differs from
                    // NUMCPT1; otherwise NUMCPT3 or ''. A comparison with NULL is unknown, so it
                    // falls through to the next branch.
                    return "[" + databaseName + "].[dbo].fn_formatAccountNumber((case  " +
                        $@"when TRIM([IBANAUTO])  <> [NUMCPT1] And TRIM([NUMCPT1]) <> ''  then [NUMCPT1]
                                                                                   when ISNULL(NULLIF( [NUMCPT2], ''), [NUMCPT3]) <> [NUMCPT1] then [NUMCPT2]
					                                                               else ISNULL([NUMCPT3], '')" +
                           $@"
				                                                            end), 1, 0)";

                case "SBNKNUM3":
                    // For an empty NUMCPT3, NULLIF yields NULL and ISNULL gives back the same
                    // empty value, so the test amounts to NUMCPT3 <> NUMCPT2.
                    return "[" + databaseName + "].[dbo].fn_formatAccountNumber((case " +
                        $@"when ISNULL(NULLIF( [NUMCPT3], ''), [NUMCPT3]) <> [NUMCPT2] then [NUMCPT3]
					                                                                 else ''
				                                                            end), 1, 0)";

                // These stamps come from the SQL Server clock, whereas UpdateReference stamps rows
                // with the local machine's clock.
                case "DATESTAMP":
                    return "CAST (GETDATE() AS DATE)";

                case "TIMESTAMP":
                    return "CAST (GETDATE() AS TIME (7))";

                default:
                    return "";
            }
        }
        public static string SuppliersSQLCondition(string databaseName, string ibanWhere)
        {
            // A row qualifies when its formatted VAT is non-empty, or when one of these holds:
            // BNKACCNT without hyphens is non-blank and the country is blank or BE; the optional
            // IBANAUTO test passes; or any of NUMCPT1 to NUMCPT3 passes the Belgian check. The row
            // must also have TYPE '2' and must not be deleted, with NULL WB_DELETED counted as 0.
            return $@"([{databaseName}].[dbo].fn_formatVATNumber([{databaseName}].[dbo].[CSF].[VATNUMBER], [{databaseName}].[dbo].[CSF].[COUNTRY])<>'' OR
				                            ((TRIM(Replace([{databaseName}].[dbo].[CSF].[BNKACCNT], '-', '')) <> '' " +
                  $@"AND (TRIM([{databaseName}].[dbo].[CSF].[COUNTRY]) IN('', 'BE') ) " +
                   ibanWhere + $@" OR [{databaseName}].[dbo].fn_CheckBankValidity('BE', [NUMCPT1], 1) = 1  OR 
				                            [{databaseName}].[dbo].fn_CheckBankValidity('BE', [NUMCPT2], 1) = 1  OR [{databaseName}].[dbo].fn_CheckBankValidity('BE', [NUMCPT3], 1) = 1" +
                $@")))
				                             AND  [{databaseName}].[dbo].[CSF].[TYPE] ='2' AND isnull([{databaseName}].[dbo].[CSF].[WB_DELETED], 0) <> 1";
        }

        public static string SuppliersSQLFrom(string databaseName)
        {
            // The left join keeps CSF rows that have no beneficiary; a CSF row that matches
            // several BPAYBENEF rows appears once per match.
            return $@"[{databaseName}].[dbo].[CSF] LEFT JOIN[{databaseName}].[dbo].[BPAYBENEF] ON[{databaseName}].[dbo].[BPAYBENEF].[TYPE] = [{databaseName}].[dbo].[CSF].[TYPE] and
                                                [{databaseName}].[dbo].[BPAYBENEF].[NUMBER] = [{databaseName}].[dbo].[CSF].[NUMBER]";
        }

        /// <summary>
        /// Same mapping as SuppliersSQLFieldName for the shared columns, except that the VAT is
        /// formatted without a blank check; bank columns fall to the default and return "".
        /// </summary>
        public static string CustomersSQLFieldName(string columnName, string databaseName)
        {
            switch (columnName.ToUpper())
            {
                case "SGLNUMBER":
                    return "[" + databaseName + "].[dbo].[CSF].[NUMBER]";

                case "SNAME":
                    return "[" + databaseName + "].[dbo].[CSF].[NAME1]";

                case "SCOUNTRY":
                    return "[" + databaseName + "].[dbo].[CSF].[COUNTRY]";

                case "SVATNUM":
                    return $@"[{databaseName}].[dbo].fn_formatVATNumber([VATNUMBER], [{databaseName}].[dbo].[CSF].[COUNTRY])";

                case "DATESTAMP":
                    return "CAST (GETDATE() AS DATE)";

                case "TIMESTAMP":
                    return "CAST (GETDATE() AS TIME (7))";

                default:
                    return "";
            }
        }
        public static string CustomersSQLCondition(string databaseName)
        {
            // Customers without a formattable VAT number are never loaded by CreateTable.
            return $@"[{databaseName}].[dbo].fn_formatVATNumber([{databaseName}].[dbo].[CSF].[VATNUMBER], [{databaseName}].[dbo].[CSF].[COUNTRY])<>'' 
				                                AND  [{databaseName}].[dbo].[CSF].[TYPE] ='1' AND isnull([{databaseName}].[dbo].[CSF].[WB_DELETED], 0) <> 1";
        }

        public static string CustomersSQLFrom(string databaseName)
        {
            return "[" + databaseName + "].[dbo].[CSF]";
        }

        //construction des requêtes pour la réorganisation (seules les différences)
        public static string SuppliersSQLFieldNameForReorg(string columnName, string databaseName, string ibanCaseCondition)
        {
            // Keeps the existing WVI_SUPPLIERS value when it is non-empty and otherwise falls back
            // to the fresh CSF expression. A NULL existing value makes <> '' unknown, so the CSF
            // value is used. columnName is inserted into the brackets as given.
            return $@"(case when [{databaseName}].[dbo].[WVI_SUPPLIERS].[{columnName}]<>'' then [{databaseName}].[dbo].[WVI_SUPPLIERS].[{columnName}]
                                                        else({SuppliersSQLFieldName(columnName, databaseName, ibanCaseCondition)})
                                                    end)";
        }
        public static string SuppliersSQLConditionForReorg(string databaseName, string ibanWhere, bool updateQuery)
        {
            // The update variant matches existing rows by NUMBER and then closes a derived table
            // aliased WVI_DATA, so the caller's SQL must open that parenthesized subquery and
            // select a column named NEWSGLNUMBER. The insert variant keeps only CSF rows with no
            // WVI_SUPPLIERS match, where the left join leaves SGLNUMBER NULL.
            if (updateQuery)
                return SuppliersSQLCondition(databaseName, ibanWhere) + $@" AND [{databaseName}].[dbo].[CSF].[NUMBER] = [{databaseName}].[dbo].[WVI_SUPPLIERS].[SGLNUMBER] ) as WVI_DATA
											 WHERE WVI_DATA.NEWSGLNUMBER = [{databaseName}].[dbo].[WVI_SUPPLIERS].[SGLNUMBER]";

            return SuppliersSQLCondition(databaseName, ibanWhere) + " AND [" + databaseName + "].[dbo].[WVI_SUPPLIERS].[SGLNUMBER] IS NULL";
        }
        public static string SuppliersSQLFromForReorg(string databaseName)
        {
            // The outer join leaves SGLNUMBER NULL for suppliers not yet in WVI_SUPPLIERS, which
            // is what the insert variant of the condition filters on.
            return SuppliersSQLFrom(databaseName) + $@"LEFT OUTER JOIN WVI_SUPPLIERS" +
                $@" ON [{databaseName}].[dbo].[CSF].[NUMBER] = [{databaseName}].[dbo].[WVI_SUPPLIERS].[SGLNUMBER]";
        }

        public static string CustomersSQLFieldNameForReorg(string columnName, string databaseName)
        {
            // Same rule as the supplier version: keep a non-empty existing customer value,
            // otherwise use the CSF expression.
            return $@"(case when [{databaseName}].[dbo].[WVI_CUSTOMERS].[{columnName}]<> '' then [{databaseName}].[dbo].[WVI_CUSTOMERS].[{columnName}]
                                                     else        
                                                        {CustomersSQLFieldName(columnName, databaseName)}
                                                        end) ";
        }
        public static string CustomersSQLConditionForReorg(string databaseName, bool updateQuery)
        {
            // Unlike the supplier version, the update variant only adds the NUMBER = SGLNUMBER
            // match and closes no derived table.
            if (updateQuery)
                return CustomersSQLCondition(databaseName) + $@" AND [{databaseName}].[dbo].[CSF].[NUMBER] = [{databaseName}].[dbo].[WVI_CUSTOMERS].[SGLNUMBER]";

            return CustomersSQLCondition(databaseName) + " AND [" + databaseName + "].[dbo].[WVI_CUSTOMERS].[SGLNUMBER] IS NULL";
        }
        public static string CustomersSQLFromReorg(string databaseName)
        {
            // Fully qualified left join, so customers not yet present get NULL SGLNUMBER for the
            // insert variant of the condition.
            return CustomersSQLFrom(databaseName) + $@" LEFT OUTER JOIN [{databaseName}].[dbo].[WVI_CUSTOMERS] ON [{databaseName}].[dbo].[CSF].[NUMBER] = [{databaseName}].[dbo].[WVI_CUSTOMERS].[SGLNUMBER]";
        }
    }
}
