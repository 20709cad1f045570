using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SaftExport;
using System.Windows.Forms;
using Obdalin.Database.Core.Sql.SafT;
using Obdalin.Database.Core.Sql;
using System.Text.RegularExpressions;
using FensaRia;
using Obdalin.Database;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Globalization;
using System.Reflection;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// AddQuery, ActivateQuery and the Move methods change the COM session's current query and
    /// record, and every field lookup reads that current record. A caller that runs nested lookups
    /// inside a record loop must therefore re-activate its own query and return to its saved record
    /// afterwards, as CheckREFPCN does.
    /// </summary>
    class CObdalinAPI
    {
        /// <summary>
        /// Owner window for the error dialog that GetSQLCount and GetSQLResult show on a COM
        /// failure.
        /// </summary>
        public FAIA.Form1 m_ParentForm = null;

        /// <summary>
        /// COM object created in Init; it stays null if creation fails, and many members then
        /// return null, -1, 0 or an empty string instead of calling it. It stays assigned even when
        /// initFolderDataBase reports a non-zero result.
        /// </summary>
        private ObdalinObject m_Wb = null;

        /// <summary>
        /// Created in Init and handed both to initFolderDataBase and, in initWBCSQLObject, to the
        /// SqlSafT helper, so the COM session and the SQL helper share one instance.
        /// </summary>
        private BrideVio brideVio;

        /// <summary>
        /// Filled by InitSoftInformation; its InstallPath builds the Resources\Org paths used by
        /// SELECT operands in GetFieldValueInTable and by CheckREFPCN, so InitSoftInformation has
        /// to run before either of those.
        /// </summary>
        private SoftwareInfo m_softInfo = null;

        /// <summary>
        /// Read by GetParam through CivilYear: when true, SELECTIONSTARTDATE and SELECTIONENDDATE
        /// return the first of January and the thirty-first of December of the first period's year
        /// instead of the book year's own first and last period dates.
        /// </summary>
        bool m_bIsCivilYear = false;

        /// <summary>
        /// Book-year bounds held as text for callers; this class only stores and returns them
        /// through the properties.
        /// </summary>
        string dSTARTBOOKYEAR;
        string dENDBOOKYEAR;
        /// <summary>
        /// Backing field of ENDPERIOD; the setter pads a single character to two.
        /// </summary>
        string strENDPERIOD;

        /// <summary>
        /// Set by getBookYearFromCivilYear and getBookYearListFromCivilYear when the folder
        /// parameter ISANA or ISASSET is "1": the folder path with a trailing backslash, followed
        /// by the folder's short name.
        /// </summary>
        string strACTIVEBOOKYEARPATH = null;
        bool bISASSET = false;
        bool bISANA = false;

        /// <summary>
        /// Running balance totals filled by SumValue: negative amounts go to the CREDIT fields and
        /// zero or positive ones to the DEBIT fields, so the CREDIT totals are never above zero.
        /// getDebitOrCredit treats a pair that is still zero as not yet summed, and INIT(BALANCE)
        /// in ExecuteSaftAction zeroes all four.
        /// </summary>
        decimal m_lOPENINGDEBIT = 0;
        decimal m_lOPENINGCREDIT = 0;
        decimal m_lCLOSINGDEBIT = 0;
        decimal m_lCLOSINGCREDIT = 0;

        /// <summary>
        /// Null until LoadParamXML runs; the XMLPARAMETERS table in GetFieldValueInTable and
        /// initWBCSQLObject both read from it.
        /// </summary>
        ZALRINEXBalanceInternalXML m_ZALRINEXBalance = null;
        /// <summary>
        /// Set only by initWBCSQLObject and only for SQL folders, so it stays null for other
        /// folders. CheckREFPCN builds its own local SqlSafT instead of using this one.
        /// </summary>
        public SqlSafT sqlSafT = null;

        public bool ISANA
        {
            get { return bISANA; }
            set { bISANA = value; }
        }
        public bool ISASSET
        {
            get { return bISASSET; }
            set { bISASSET = value; }
        }
        public string ACTIVEBOOKYEARPATH
        {
            get { return strACTIVEBOOKYEARPATH; }
            set { strACTIVEBOOKYEARPATH = value; }
        }
        public bool CivilYear
        {
            get { return m_bIsCivilYear; }
            set { m_bIsCivilYear = value; }
        }

        public String STARTBOOKYEAR
        {
            get { return dSTARTBOOKYEAR; }
            set { dSTARTBOOKYEAR = value; }
        }

        public String ENDBOOKYEAR
        {
            get { return dENDBOOKYEAR; }
            set { dENDBOOKYEAR = value; }
        }

        /// <summary>
        /// Stores the start period with a leading zero for a single character, so "3" reads back as
        /// "03" while "12" is kept; the value must not be null because its Length is read.
        /// </summary>
        public String STARTPERIOD
        {
            get
            {
                return strPERIOD;
            }
            set
            {
                strPERIOD = value;
                if( strPERIOD.Length == 1)
                {
                    strPERIOD = "0" + strPERIOD;
                }
            }
        }
        /// <summary>
        /// Same two-character padding as STARTPERIOD: "7" becomes "07", longer values are kept as
        /// given.
        /// </summary>
        public String ENDPERIOD
        {
            get
            {
                return strENDPERIOD;
            }
            set
            {
                strENDPERIOD = value;
                if (strENDPERIOD.Length == 1)
                {
                    strENDPERIOD = "0" + strENDPERIOD;
                }
            }
        }

        /// <summary>
        /// Name and value of one field copied from the current record by a SAVE(...) action, used
        /// later by GetFieldValueInTable when the same field reads empty on another record.
        /// </summary>
        private struct FieldToSave
        {
            public string strFieldName;
            public string strFieldValue;
        }

        /// <summary>
        /// Fields from the most recent SAVE action; cleared by CLEAR(SAVEDFIELD) and at the start
        /// of every SAVE that carries an IF.
        /// </summary>
        private List<FieldToSave> m_FieldToSave = new List<FieldToSave>();
        
        private List<DB> m_DB = null;
        /// <summary>
        /// Backing field of STARTPERIOD.
        /// </summary>
        private string strPERIOD = null;
        /// <summary>
        /// Temporary folder from Init, kept with a trailing backslash.
        /// </summary>
        private string m_strTempPath = null;

        /// <summary>
        /// Record numbers, as text, gathered by FILL(ROWID) and emptied by CLEAR(ROWID). They are
        /// read back as an SQL-style list by getThreadedRowToString for a [ROWID] reference, and
        /// searched one by one by the IN [ROWID] test in isValidCondition.
        /// </summary>
        List<string> m_ThreadedRowID = new List<string>();
        internal List<string> ListThreadedRowID
        {
            get { return m_ThreadedRowID; }
            set { m_ThreadedRowID = value; }
        }

        /// <summary>
        /// Joins the stored row numbers into a quoted, comma-separated list: rows 4 and 9 give
        /// "'4', '9'". An empty list yields "''", so a caller that places the result inside IN
        /// (...) still gets a list with one item. Values are quoted as stored.
        /// </summary>
        public string getThreadedRowToString()
        {
            string param = "";
            for (int i = 0; i < m_ThreadedRowID.Count(); i++)
            {
                if (param != "")
                {
                    param += ", "; 
                }
                param += "'" + m_ThreadedRowID[i] + "'";
            }
            if (param == "")
            {
                param = "''";
            }
            return param;
        }

        /// <summary>
        /// Runs comma-separated commands of the form OPERATION(PARAMETER), optionally followed by
        /// IF and a condition, for example "CLEAR(ROWID), FILL(ROWID) IF [TYPE]='C'". The whole
        /// text is upper-cased first, so conditions and saved field names are handled in upper
        /// case, and because the split is on commas a parameter or condition cannot itself contain
        /// a comma. Commands with an unknown operation or parameter, or without both parentheses,
        /// are skipped without error.
        /// </summary>
        public void ExecuteSaftAction(string strSaftAction)
        {
            string[] parseOperator = { ","};
            string[] strCheck = strSaftAction.ToUpper().Split(parseOperator, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strCheck.Length; i++)
            {
                // Only the text before the first "(" names the operation, and the parameter runs
                // to the next ")", so in "SAVE(NAME;CITY) IF X" the parameter is "NAME;CITY".
                int nIndex = strCheck[i].IndexOf("(");
                if( nIndex != -1)
                {
                    string strOperation = strCheck[i].Substring(0,nIndex).Trim();
                    if (strOperation != null && strOperation != "")
                    {
                        int nIndex2 = strCheck[i].IndexOf(")",nIndex+1);
                        if (nIndex2 != -1)
                        {
                            string strParam = strCheck[i].Substring(nIndex + 1, nIndex2-nIndex-1);

                            switch (strOperation.ToUpper())
                            {
                                case "CLEAR":
                                    switch (strParam.ToUpper())
                                    {
                                        case "ROWID":
                                            m_ThreadedRowID.Clear();
                                            break;
                                        case "SAVEDFIELD":
                                            m_FieldToSave.Clear();
                                            break;
                                    }
                                    break;
                                case "FILL":
                                    switch (strParam.ToUpper())
                                    {
                                        case "ROWID":
                                            // Starts true so FILL(ROWID) without an IF always
                                            // records the row.
                                            bool bIsCoherent = true;
                                            // Looks for an IF after the ')'; FILL(ROWID) adds the
                                            // current record number only when its condition holds.
                                            int nIdx = strCheck[i].IndexOf("IF", nIndex2);
                                            if (nIdx != -1)
                                            {
                                                // Skips the two letters of IF and the character
                                                // after them, so "IF [A]=1" leaves "[A]=1".
                                                string strCondition = strCheck[i].Substring(nIdx + 3);
                                                if (strCondition != null && strCondition != "")
                                                {
                                                    // The condition is checked with no table name, so
                                                    // unqualified fields are read from the current
                                                    // record of the active query without a TABLE->
                                                    // prefix.
                                                    bIsCoherent = isValidCondition("", strCondition);
                                                }
                                            }
                                            if (bIsCoherent)
                                            {
                                                // GetRecNo with its default empty alias gives the
                                                // current record of the active query; the number is
                                                // kept as text to match the strings it is compared
                                                // with later.
                                                m_ThreadedRowID.Add(GetRecNo().ToString());
                                            }
                                            break;
                                    }
                                    break;
                                case "INIT":
                                    switch (strParam.ToUpper())
                                    {
                                        // Zeroing all four totals makes the next getDebitOrCredit
                                        // call sum again; without it, totals from an earlier
                                        // account would be returned.
                                        case "BALANCE":
                                            m_lCLOSINGCREDIT = 0;
                                            m_lCLOSINGDEBIT = 0;
                                            m_lOPENINGCREDIT = 0;
                                            m_lOPENINGDEBIT = 0;
                                            break;
                                    }
                                    break;
                                // SAVE only acts when the command holds " IF"; a bare SAVE(...)
                                // changes nothing. The saved list is cleared before the condition
                                // is checked, so a false condition leaves it empty rather than
                                // keeping older values.
                                case "SAVE":
                                    if (strCheck[i].ToUpper().IndexOf(" IF") != -1)
                                    {
                                        m_FieldToSave.Clear();
                                        string[] arg_strut = { " IF" };
                                        // Splitting on " IF" puts the SAVE(...) part first and the
                                        // condition second: "SAVE(NAME;CITY) IF [TYPE]='C'" gives
                                        // "SAVE(NAME;CITY)" and " [TYPE]='C'".
                                        string[] strutCond = strCheck[i].ToUpper().Split(arg_strut, StringSplitOptions.RemoveEmptyEntries);
                                        // When nothing follows IF the fields are saved without a
                                        // condition.
                                        if (strutCond.Length <= 1 || isValidCondition("", strutCond[1]))
                                        {
                                            nIndex = strutCond[0].IndexOf("(");
                                            if (nIndex != -1)
                                            {
                                                if (strOperation != null && strOperation != "")
                                                {
                                                    nIndex2 = strutCond[0].IndexOf(")", nIndex + 1);
                                                    if (nIndex2 != -1)
                                                    {
                                                        string[] arg_str = { ";" };
                                                        // Field names are separated by semicolons and empty
                                                        // entries are dropped, so "NAME;;CITY" saves NAME
                                                        // and CITY.
                                                        string[] strFields = strutCond[0].Substring(nIndex + 1, nIndex2 - nIndex - 1).ToUpper().Split(arg_str, StringSplitOptions.RemoveEmptyEntries);
                                                        for (nIndex = 0; nIndex < strFields.Length; nIndex++)
                                                        {
                                                            FieldToSave fieldToSave = new FieldToSave();
                                                            fieldToSave.strFieldName = strFields[nIndex];
                                                            // Each value is read now, from the current record,
                                                            // through GetFieldValueInTable with no table, and
                                                            // kept for the fallback lookup on later records.
                                                            fieldToSave.strFieldValue = GetFieldValueInTable("", strFields[nIndex], "", "");
                                                            m_FieldToSave.Add(fieldToSave);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the object built by InitSoftInformation, or null before that call.
        /// </summary>
        public SoftwareInfo getSoftwareInfo()
        {
            return m_softInfo;
        }
        /// <summary>
        /// Replaces any earlier SoftwareInfo and returns the result of its Init; the new instance
        /// is kept even when Init returns false.
        /// </summary>
        public bool InitSoftInformation()
        {
            m_softInfo = new SoftwareInfo();
            return m_softInfo.Init();
        }

        /// <summary>
        /// strCondition must pass ZALRINEXObject.isValue or the result is null. strWhere can supply
        /// BOOKYEAR=, PERIOD= and INDICE= values, for example "BOOKYEAR=2 and PERIOD=1", for the
        /// parameters that need them. Returns null when no ObdaLin object exists.
        /// </summary>
        public String GetParam(string strParam, string strCondition = "", string strWhere = "")
        {
            if (m_Wb != null)
            {
                if (strCondition != null && strCondition != "")
                {
                    ZALRINEXObject zalrinexCondition = new ZALRINEXObject();
                    if (!zalrinexCondition.isValue(strCondition, -1))
                    {
                        return null;
                    }
                }
                // Filled from an INDICE= part of strWhere; stays -1 when absent or not an integer,
                // which fails the section-index range tests below.
                int nIndex = -1;
                // strWhere is split by ZALRINEXObject.getConditions, not by this class's
                // getConditions, and each part is searched for BOOKYEAR, then PERIOD, then INDICE;
                // a part that contains BOOKYEAR is not checked for the other two.
                ZALRINEXObject zalrinex = new ZALRINEXObject();
                List<string> strList = zalrinex.getConditions(strWhere);
                string strPeriod = null;
                string strBookYear = null;
                if (strList != null)
                {
                    for (int i = 0; i < strList.Count(); i++)
                    {
                        int nIdx2 = strList[i].ToUpper().IndexOf("BOOKYEAR");
                        if (nIdx2 != -1)
                        {
                            nIdx2 = strList[i].ToUpper().IndexOf("=", nIdx2);
                            if (nIdx2 != -1)
                            {
                                if (nIdx2 + 1 < strList[i].Length)
                                {
                                    // The value after "=" is trimmed and stripped of quotes, so
                                    // "BOOKYEAR='3'" gives "3".
                                    strBookYear = strList[i].Substring(nIdx2 + 1).Trim();
                                    strBookYear = strBookYear.Replace("'", "");
                                    // A single capital letter is turned into its book-year number,
                                    // continuing after the digits: 'A' gives 10 and 'C' gives 12,
                                    // the same codes getBookYear produces. Lower-case letters and
                                    // longer values are left as written.
                                    if (strBookYear.Length == 1)
                                    {
                                        if (strBookYear[0] >= 'A' && strBookYear[0] <= 'Z')
                                        {
                                            strBookYear = (Convert.ToInt32(strBookYear[0] - 65)+10).ToString();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            nIdx2 = strList[i].ToUpper().IndexOf("PERIOD");
                            if( nIdx2 != -1)
                            {
                                if (nIdx2 + 1 < strList[i].Length)
                                {
                                    nIdx2 = strList[i].ToUpper().IndexOf("=", nIdx2);
                                    if (nIdx2 != -1)
                                    {
                                        if (nIdx2 + 1 < strList[i].Length)
                                        {
                                            // PERIOD= is read the same way, without the letter
                                            // mapping, so "PERIOD=1" gives "1".
                                            strPeriod = strList[i].Substring(nIdx2 + 1).Trim();
                                            strPeriod = strPeriod.Replace("'", "");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                nIdx2 = strList[i].ToUpper().IndexOf("INDICE");
                                if (nIdx2 != -1)
                                {
                                    nIdx2 = strList[i].ToUpper().IndexOf("=", nIdx2);
                                    if (nIdx2 != -1)
                                    {
                                        if (nIdx2 + 1 < strList[i].Length)
                                        {
                                            // The INDICE value is upper-cased and stripped of
                                            // quotes, then parsed; a parse failure is ignored and
                                            // nIndex keeps its previous value.
                                            string strIndice = strList[i].ToUpper().Substring(nIdx2 + 1);
                                            if (strIndice != null && strIndice != "")
                                            {
                                                strIndice = strIndice.Replace("'", "");
                                                try
                                                {
                                                    nIndex = Convert.ToInt32(strIndice.Trim());
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            
                                        }
                                        
                                    }
                                }
                            }
                            
                        }
                    }
                }
                switch (strParam.ToUpper())
                {
                    case "ZONANATYPE":
                        // Returns the analytical section type for INDICE=n; indexes from 0 up to
                        // and including SectionsCount() pass the check, and the index is narrowed
                        // to short for the call.
                        if (nIndex >= 0 && nIndex <= m_Wb.Analytical.SectionsCount())
                        {
                            return m_Wb.Analytical.SectionType((short)nIndex).ToString();
                        }
                        break;
                    case "PERDATE":
                        // PERDATE needs both BOOKYEAR= and PERIOD=. The stored value is a run of
                        // eight-character DDMMYYYY blocks, one per period, and the result is the
                        // YYYY part of the requested block.
                        if (strPeriod != null && strBookYear != null)
                        {
                            string strDate = m_Wb.Param["BOOKYEAR" + strBookYear + "." + strParam];
                            if (strDate != null && strDate != "")
                            {
                                try
                                {
                                    int nPeriod = Convert.ToInt32(strPeriod);
                                    if (nPeriod >= 0 && nPeriod <= 99)
                                    {
                                        // PERIOD=1 takes the block at characters 8 to 15 and
                                        // returns its last four characters. When (period + 1) * 8
                                        // is not less than the length, which includes the last
                                        // block itself, the last four characters of the whole
                                        // value are returned; periods outside 0 to 99 or
                                        // non-numeric ones give null.
                                        if ((nPeriod + 1) * 8 < strDate.Length)
                                        {
                                            string strMonthYear = strDate.Substring(nPeriod * 8, 8);
                                            if (strMonthYear.Length == 8)
                                            {
                                                return strMonthYear.Substring(4, 4);
                                            }
                                        }
                                        else
                                        {
                                            return strDate.Substring(strDate.Length - 4, 4);
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                        break;
                    // Uses the first block: in civil-year mode only its year is kept, giving
                    // "YYYY/01/01"; otherwise the DDMMYYYY block is reordered to "YYYY/MM/DD".
                    // Values shorter than eight characters give null.
                    case "SELECTIONSTARTDATE":
                        if (strBookYear != null)
                        {
                            string strFirstYear = m_Wb.Param["BOOKYEAR" + strBookYear + ".PERDATE"];
                            if (strFirstYear != null && strFirstYear != "")
                            {
                                if (CivilYear)
                                {
                                    if (strFirstYear.Length >= 8)
                                    {
                                        return strFirstYear.Substring(4, 4) + "/01/01";
                                    }
                                }
                                else
                                {
                                    if (strFirstYear.Length >= 8)
                                    {
                                        strFirstYear = strFirstYear.Substring(0, 8);
                                        return strFirstYear.Substring(4, 4) + "/" + strFirstYear.Substring(2, 2) + "/" + strFirstYear.Substring(0, 2);
                                    }
                                }
                            }
                        }
                        break;
                    // Outside civil-year mode the last eight characters are reordered to
                    // "YYYY/MM/DD". In civil-year mode the year is taken from the first block, as
                    // in SELECTIONSTARTDATE, and "/12/31" is appended.
                    case "SELECTIONENDDATE":
                        if (strBookYear != null)
                        {
                            string strEndYear = m_Wb.Param["BOOKYEAR" + strBookYear + ".PERDATE"];
                            if (strEndYear != null && strEndYear != "")
                            {
                                if (CivilYear)
                                {
                                    if (strEndYear.Length >= 8)
                                    {
                                        return strEndYear.Substring(4, 4) + "/12/31";
                                    }
                                }
                                else
                                {
                                    if (strEndYear.Length >= 8)
                                    {
                                        strEndYear = strEndYear.Substring(strEndYear.Length - 8, 8);
                                        return strEndYear.Substring(4, 4) + "/" + strEndYear.Substring(2, 2) + "/" + strEndYear.Substring(0, 2);
                                    }
                                }
                            }
                        }
                        break;
                    case "OBDALINSERIAL":
                        // Any failure while reading the serial shows a message box and returns an
                        // empty string instead of null.
                        try
                        {
                            return m_Wb.GetObdaLinSerial();
                        }
                        catch
                        {
                            MessageBoxEx.Show("No serial num");
                            return "";
                        }
                    default:
                        // ZONANANAME followed by a number returns that analytical section's name,
                        // "ZONANANAME3" reading section 3; without a number the INDICE= value from
                        // strWhere is used. A parse or range failure falls through to the plain
                        // parameter lookup below.
                        if(strParam.ToUpper().StartsWith("ZONANANAME"))
                        {
                            try
                            {
                                if (strParam.Length > 10)
                                {
                                    nIndex = Convert.ToInt32(strParam.Substring(10));
                                }
                                if (nIndex >= 0 && nIndex <= m_Wb.Analytical.SectionsCount())
                                {
                                    return m_Wb.Analytical.SectionName((short)nIndex).ToString();
                                }
                            }
                            catch
                            { }
                        }
                        // Any other name is read straight from the parameter collection, as with
                        // "SocCountry" or "BOOKYEARCOUNT" elsewhere in this class.
                        return m_Wb.Param[strParam];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the value of strField for one source chosen by strTable: "XMLPARAMETERS" looks
        /// strWhere up in the XML parameters, "PARAM" joins GetParam results, and any other name,
        /// including "", evaluates a field expression on the current record. strCondition first has
        /// its [ ... ] references replaced by values; the record branch then requires it to hold,
        /// PARAM passes it on to GetParam, and XMLPARAMETERS ignores it. A failed condition or an
        /// expression that yields nothing returns null, while a null strTable returns "".
        /// cSharpType decides whether "+" adds numbers or joins text.
        /// </summary>
        public String GetFieldValueInTable(string strTable, string strField, string strCondition, string strWhere, string cSharpType = "string",string SaftValue="")
        {
            if (strTable != null)
            {
                List<string> strListRemove = null;
                strListRemove = new List<string>();
                if (strCondition != null && strCondition != "")
                {
                    ZALRINEXObject zalrinex = new ZALRINEXObject();
                    List<string> parseOperator = new List<string>();
                    // Only "[" opens a reference; each [X] is resolved in turn and its text
                    // replaced, after which the search restarts from the beginning of the updated
                    // condition.
                    parseOperator.Add("[");

                    for (int i = 0; i < parseOperator.Count(); i++)
                    {
                        int nIndex = strCondition.IndexOf(parseOperator[i]);
                        int nIndex2 = -1;

                        while (nIndex != -1)
                        {
                            string strInitOp = parseOperator[i];
                            
                            string strOperator = parseOperator[i];

                            nIndex2 = strCondition.IndexOf(']', nIndex);
                            if (nIndex2 != -1)
                            {
                                // The text between the brackets names the reference: ROWID, or
                                // TABLE.FIELD. A name without a dot is replaced by an empty
                                // string.
                                string strField2 = strCondition.Substring(nIndex + 1, nIndex2 - nIndex - 1);
                                string strResult = "";
                                if (strField2 != null && strField2 != "")
                                {
                                    switch( strField2)
                                    {
                                        // ROWID expands to the quoted list from
                                        // getThreadedRowToString, so "[ROWID]" becomes "'4', '9'"
                                        // when rows 4 and 9 were collected.
                                        case "ROWID":
                                            strResult = getThreadedRowToString();
                                            break;
                                        default:
                                            int nField2 = strField2.IndexOf('.');
                                            if (nField2 != -1)
                                            {
                                                // TABLE.FIELD is read by a nested call with no
                                                // condition, so "[ACT.NAME]" looks up ACT->NAME on
                                                // the current record.
                                                string strTable2 = strField2.Substring(0, nField2);
                                                string strField_2 = strField2.Substring(nField2 + 1);
                                                // Fields whose name starts with AMOUNT are inserted
                                                // as bare numbers: if the value parses as a decimal
                                                // in the current culture it is rewritten with the
                                                // en-CA culture, which uses a point as decimal
                                                // separator; a value that does not parse is inserted
                                                // as read, without quotes.
                                                if (strField_2.ToUpper().IndexOf("AMOUNT") == 0)
                                                {
                                                    bool bCompareToZero = false;
                                                    int nAbs = strField_2.IndexOf("(");
                                                    if (nAbs != -1)
                                                    {
                                                        switch (strField_2.Substring(0, nAbs).ToUpper())
                                                        {
                                                            case "ABS":
                                                                bCompareToZero = true;
                                                                int nAbsEnd = strField_2.IndexOf(")", nAbs);
                                                                if (nAbsEnd != -1)
                                                                {
                                                                    strField_2 = strField_2.Substring(nAbs + 1, nAbsEnd - nAbs - 1);
                                                                }
                                                                break;
                                                        }
                                                    }

                                                    strResult = GetFieldValueInTable(strTable2, strField_2, "", "", cSharpType);
                                                    try
                                                    {
                                                        decimal dValue = Convert.ToDecimal(strResult);
                                                        if (bCompareToZero)
                                                        {
                                                            dValue = Math.Abs(dValue);
                                                        }
                                                        strResult = dValue.ToString(CultureInfo.GetCultureInfo("en-CA"));
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                                else
                                                {
                                                    // Other fields are wrapped in single quotes so the
                                                    // condition compares them as text, [ACT.TYPE]
                                                    // becoming 'C' when TYPE holds C.
                                                    strResult = "'" + GetFieldValueInTable(strTable2, strField_2, "", "", cSharpType) + "'";
                                                }
                                            }
                                            break;
                                    }
                                    
                                }
                                // String.Replace swaps every occurrence of the same bracketed text
                                // at once, so a reference used twice is looked up once.
                                strCondition = strCondition.Replace(strCondition.Substring(nIndex, nIndex2 - nIndex + 1), strResult);
                            }
                            // If a "[" has no matching "]" the loop stops and the rest of the
                            // condition is kept unchanged.
                            nIndex = nIndex2 != -1 ? strCondition.IndexOf(parseOperator[i]) : -1;
                        }
                    }
                }
                string strValue = null;
                switch (strTable.ToUpper())
                {
                    // strField is not used here: strWhere is the key passed to the XML lookup,
                    // which requires LoadParamXML to have run.
                    case "XMLPARAMETERS":
                        strValue = m_ZALRINEXBalance.Find(strWhere);
                        break;
                    case "PARAM":
                        // Terms are joined with '+', which stays in the array as its own entry.
                        // For "SOCNAME + SOCCOUNTRY" the pieces are "SOCNAME ", "+" and "
                        // SOCCOUNTRY", and the result is the two GetParam values joined by one
                        // space. A term whose lookup returns null adds nothing.
                        string[] strTbls = SplitStringWithSeparator(strField, new char[] { '+' });
                        
                        strValue = "";
                        for (int i = 0; i < strTbls.Length; i++)
                        {
                            string strItem = strTbls[i].Trim();
                            string strtmp = null;
                            switch (strItem)
                            {
                                case "+":
                                    continue;
                                default:
                                    strtmp = "";
                                    // SAFTVALUE, in any case, takes the SaftValue argument instead
                                    // of a parameter lookup.
                                    if (strItem.ToUpper() == "SAFTVALUE")
                                    {
                                        strtmp = SaftValue;
                                    }
                                    else
                                    {
                                        // The condition and where text go to every GetParam call,
                                        // so a condition that fails for one term fails for all of
                                        // them.
                                        strtmp = GetParam(strItem, strCondition, strWhere);
                                    }
                                    break;
                            }
                            
                            if (strtmp != null)
                            {
                                // A value that follows a "+" is appended after a space; the first
                                // value is appended as it is.
                                if (i > 0 && !string.IsNullOrEmpty(strTbls[i - 1]))
                                {
                                    switch (strTbls[i-1].Trim())
                                    {
                                        case "+":
                                            strValue = strValue + " " + strtmp;
                                            break;
                                        default:
                                            strValue = strtmp;    
                                            break;
                                    }
                                }
                                else
                                {
                                    strValue += strtmp;    
                                }
                            }
                        }
                        break;
                    default:
                        // Record branch. " or " and " OR " between names become "|" alternatives.
                        // A REMOVESEPARATOR( ... ) wrapper that closes at the very end is
                        // unwrapped, which also upper-cases the whole expression, and spaces are
                        // removed from the final result.
                        string strField1 = strField.Replace(" or ", " | ");
                        strField1 = strField1.Replace(" OR ", " | ");
                        bool strRemove = strField1.ToUpper().IndexOf("REMOVESEPARATOR(") != -1;
                        if(strRemove && strField1.ElementAt(strField1.Length-1) == ')')
                        {
                            strField1 = strField1.ToUpper().Replace("REMOVESEPARATOR(","");
                            strField1 = strField1.Substring(0,strField1.Length-1);
                        }
                        // Splitting with a capturing group keeps each "|" as its own entry: "EMAIL
                        // | PHONE" gives "EMAIL ", "|" and " PHONE".
                        string[] parseStrut = Regex.Split(strField1, "(\\|)");
                        // The condition is checked after its references were substituted above;
                        // when it fails no entry is read and the method returns null.
                        if (isValidCondition(strTable,strCondition))
                        {
                            // Operator waiting for the next operand's value; set by an operator
                            // entry, then applied and cleared when a value is combined.
                            string strAssociation = "";
                            for (int j = 0; j < parseStrut.Length; j++)
                            {
                                string strFieldToFind = parseStrut[j];
                                // An entry of the form "IF condition THEN a ELSE b" is replaced by
                                // a or b. Splitting on the three keywords gives the condition, the
                                // THEN part and the ELSE part; if the condition fails and there is
                                // no ELSE part the entry is used as written.
                                if (parseStrut[j].ToUpper().StartsWith("IF ") && parseStrut[j].ToUpper().IndexOf(" THEN ") != -1 && parseStrut[j].ToUpper().IndexOf(" ELSE ") != -1)
                                {
                                    string[] parseOperator2 = { "IF ", " THEN ", " ELSE " };
                                    string[] strCondition_IfElse = parseStrut[j].Split(parseOperator2, StringSplitOptions.RemoveEmptyEntries);
                                    if (strCondition_IfElse.Length > 1)
                                    {
                                        if (isValidCondition("", strCondition_IfElse[0]))
                                        {
                                            strFieldToFind = strCondition_IfElse[1];
                                        }
                                        else
                                        {
                                            if (strCondition_IfElse.Length == 3)
                                            {
                                                strFieldToFind = strCondition_IfElse[2];
                                            }
                                        }
                                    }
                                }
                                // An entry longer than one character is split on *, +, - and / by
                                // SplitStringWithSeparator, which keeps "->" whole, and the pieces
                                // replace it in parseStrut. "DEBIT-CREDIT" becomes "DEBIT", "-"
                                // and "CREDIT", so later iterations meet the operator and the
                                // second operand in order. Single-character entries are not split,
                                // which keeps "|" and the operators themselves intact.
                                if (strFieldToFind.Length > 1)
                                {
                                    string[] splitedParam = SplitStringWithSeparator(strFieldToFind, new char[] { '*', '+', '-', '/' });

                                    if (splitedParam != null && splitedParam.Length > 1)
                                    {
                                        List<string> strStrut = parseStrut.ToList();
                                        strStrut.RemoveAt(j);
                                        strStrut.InsertRange(j, splitedParam);
                                        parseStrut = strStrut.ToArray();

                                        strFieldToFind = parseStrut[j];
                                    }
                                }
                                string strFieldToFind2 = strFieldToFind.ToUpper().Trim();
                                switch (strFieldToFind2.Trim())
                                {
                                    case "|":
                                    case "*":
                                    case "+":
                                    case "/":
                                    case "-":
                                        // A "|" ends the loop once a non-empty value exists, so
                                        // the first alternative that yields text wins: for "EMAIL
                                        // | PHONE", PHONE is read only when EMAIL is empty.
                                        // Otherwise "|" is stored as the pending operator and the
                                        // next value is appended by the default case below.
                                        if (strFieldToFind2 == "|" && strValue != null && strValue != "")
                                        {
                                            // Setting j to the length and breaking out of the
                                            // switch ends the for loop after this pass.
                                            j = parseStrut.Length;
                                            break;
                                        }
                                        else
                                        {
                                            strAssociation = strFieldToFind2;
                                        }
                                        break;
                                    default:
                                        // ABS( and BETWEEN( are detected, then removed along with
                                        // every ")", and the operand is upper-cased, which also
                                        // upper-cases quoted literals. BETWEEN(FIELD,SEP) keeps
                                        // the text after the last comma as separator:
                                        // "BETWEEN(REF,/)" reads REF with separator "/".
                                        bool bAbs = strFieldToFind.ToUpper().IndexOf("ABS(") != -1;
                                        strFieldToFind = strFieldToFind.ToUpper().Replace("ABS(", "");
                                        strFieldToFind = strFieldToFind.ToUpper().Replace(")", "");
                                        bool bBetween = strFieldToFind.ToUpper().IndexOf("BETWEEN(") != -1;
                                        strFieldToFind = strFieldToFind.ToUpper().Replace("BETWEEN(", "");
                                        strFieldToFind = strFieldToFind.ToUpper().Replace(")", "");
                                        string strSepa = "";
                                        if (bBetween)
                                        {
                                            int nIdxSepa = strFieldToFind.LastIndexOf(",");
                                            if (nIdxSepa != -1)
                                            {
                                                strSepa = strFieldToFind.Substring(nIdxSepa + 1);
                                                strFieldToFind = strFieldToFind.Substring(0, nIdxSepa);
                                            }
                                        }
                                        try
                                        {
                                            object objResult = null;
                                            // SELECT operands are run through the SQL function.
                                            // [ZALRINEX_ORG_RESOURCES_PATH\...] becomes a quoted path
                                            // under the install's Resources\Org folder. Every
                                            // other [FIELD] is replaced by the current record's
                                            // value, quoted and with single quotes doubled, or by
                                            // '' when the field is null.
                                            if (strFieldToFind.StartsWith("SELECT "))
                                            {
                                                // Field substitution below only runs when the
                                                // resources placeholder is present; a SELECT without
                                                // it is passed to GetSQLResult with any brackets
                                                // left as written.
                                                int nIdx = strFieldToFind.IndexOf("[ZALRINEX_ORG_RESOURCES_PATH");
                                                if (nIdx != -1)
                                                {
                                                    int nIdx2 = strFieldToFind.IndexOf("]", nIdx);

                                                    // The first "]" after the placeholder becomes a
                                                    // closing double quote, and the next line turns the
                                                    // placeholder with its backslash into an opening
                                                    // double quote plus the install path, so
                                                    // "[ZALRINEX_ORG_RESOURCES_PATH\X.org]" becomes the
                                                    // quoted full path of X.org under Resources\Org.
                                                    strFieldToFind = strFieldToFind.Substring(0, nIdx2) + "\"" + strFieldToFind.Substring(nIdx2 + 1);
                                                    strFieldToFind = strFieldToFind.Replace("[ZALRINEX_ORG_RESOURCES_PATH\\", "\"" + m_softInfo.InstallPath + "Resources\\Org\\");

                                                    nIdx = strFieldToFind.IndexOf("[");
                                                    while (nIdx != -1)
                                                    {
                                                        // Each pass pairs the "[" it found with the first
                                                        // "]" in the whole string and replaces every
                                                        // occurrence of that reference; the search then
                                                        // resumes at the same position.
                                                        nIdx2 = strFieldToFind.IndexOf("]");
                                                        if (nIdx2 != -1)
                                                        {
                                                            string strFld = strFieldToFind.Substring(nIdx + 1, nIdx2 - nIdx - 1);
                                                            object strVal = m_Wb.Sql.GetFieldValue(strFld);
                                                            if (strVal != null)
                                                            {
                                                                string strVal2 = strVal.ToString().Trim();
                                                                strFieldToFind = strFieldToFind.Replace("[" + strFld + "]", "'" + strVal2.Replace("'", "''") + "'");
                                                            }
                                                            else
                                                            {
                                                                strFieldToFind = strFieldToFind.Replace("[" + strFld + "]", "''");
                                                            }
                                                        }
                                                        nIdx = strFieldToFind.IndexOf("[", nIdx);
                                                    }
                                                }
                                                // The function result counts only when it is neither
                                                // blank nor "ERROR" in any case; otherwise objResult
                                                // stays null and the saved-field fallback below is
                                                // tried.
                                                string strSQLReturn = GetSQLResult(strFieldToFind);
                                                if (!String.IsNullOrEmpty(strSQLReturn))
                                                {
                                                    if (!String.IsNullOrEmpty(strSQLReturn.Trim()) && strSQLReturn.ToUpper() != "ERROR")
                                                    {
                                                        objResult = strSQLReturn;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                string strFieldToFind3 = strFieldToFind.Trim();
                                                // An operand in single quotes is a literal returned
                                                // without its quotes; since the operand was
                                                // upper-cased above, 'eur' yields "EUR".
                                                if (strFieldToFind3.StartsWith("'") && strFieldToFind3.EndsWith("'"))
                                                {
                                                    strFieldToFind = strFieldToFind3;
                                                    strFieldToFind = strFieldToFind.Substring(1, strFieldToFind.Length - 2);
                                                    objResult = strFieldToFind;
                                                }
                                                else
                                                {
                                                    // With a table name, an unqualified field gets the
                                                    // TABLE-> prefix: "NAME" with strTable "ACT" is read
                                                    // as "ACT->NAME"; names already containing "->" are
                                                    // kept.
                                                    if (strTable != null && strTable != "")
                                                    {
                                                        if (strFieldToFind.IndexOf("->") == -1)
                                                        {
                                                            strFieldToFind = strTable + "->" + strFieldToFind.ToUpper().Trim();
                                                        }
                                                        else
                                                        {
                                                            strFieldToFind = strFieldToFind.ToUpper().Trim();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        strFieldToFind = strFieldToFind.ToUpper().Trim();
                                                    }
                                                    objResult = m_Wb.Sql.GetFieldValue(strFieldToFind);
                                                    try
                                                    {
                                                        // In an SQL folder, a zero VATBASE read from the ACT
                                                        // table is set to null when the DOCORDER comparison
                                                        // holds, which sends it on to the saved-field
                                                        // fallback. A conversion error here keeps the value.
                                                        if (isSQLFolder() && strTable == "ACT" &&
                                                            strFieldToFind.Contains("VATBASE") && objResult != null && Convert.ToDouble(objResult) == 0 &&
                                                            m_Wb.Sql.GetFieldValue("ACT->DOCORDER") != "VAT")
                                                        {
                                                            objResult = null;
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                            }
                                            // An empty or missing value falls back to a field
                                            // saved by SAVE(...). Names must match exactly after
                                            // upper-casing, including any TABLE-> prefix added
                                            // above. When nothing matches, Find returns a default
                                            // FieldToSave whose value is null, so objResult is
                                            // unchanged.
                                            if (objResult == null || objResult.ToString().Trim() == "")
                                            {

                                                string FieldInSaved = m_FieldToSave.Find(fieldToCheck => fieldToCheck.strFieldName.ToUpper().CompareTo(strFieldToFind) == 0).strFieldValue;
                                                if (FieldInSaved != null)
                                                {
                                                    objResult = FieldInSaved;
                                                }
                                            }
                                            if (objResult != null)
                                            {

                                                string strTmpValue = objResult.ToString().Trim();
                                                // ABS parses the value with the en-CA culture and
                                                // drops the sign, "-12.50" becoming "12.50"; a value
                                                // that does not parse stays as it is.
                                                if (bAbs)
                                                {
                                                    try
                                                    {
                                                        decimal dAbs = Convert.ToDecimal(strTmpValue, CultureInfo.GetCultureInfo("en-CA"));
                                                        dAbs = Math.Abs(dAbs);
                                                        strTmpValue = dAbs.ToString(CultureInfo.GetCultureInfo("en-CA"));
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                if (bBetween)
                                                {
                                                    // BETWEEN keeps the text strictly between the first
                                                    // and last occurrence of the separator: "A/123/B"
                                                    // with "/" gives "123". Nothing changes if the
                                                    // separator appears once or the two occurrences are
                                                    // adjacent.
                                                    int nFirst = strTmpValue.IndexOf(strSepa.Trim());
                                                    if( nFirst != -1)
                                                    {
                                                        int nSecond = strTmpValue.LastIndexOf(strSepa.Trim());
                                                        if (nSecond != -1 && nFirst + 1 < nSecond)
                                                        {
                                                            strTmpValue = strTmpValue.Substring(nFirst + 1, nSecond - nFirst - 1);
                                                        }
                                                    }
                                                    
                                                }

                                                // Names containing ZONANA followed by an index look
                                                // up that section's type through PARAM ZONANATYPE,
                                                // "ACT->ZONANA2" using INDICE='2'. Type "AD" turns a
                                                // value made only of slashes and spaces into an
                                                // empty string, type "N" turns a zero into an empty
                                                // string, and "AT" or any other type leaves the
                                                // value unchanged.
                                                int nIdxZonana = strFieldToFind.ToUpper().IndexOf("ZONANA");
                                                if (nIdxZonana != -1 && strFieldToFind.Length > nIdxZonana + 6)
                                                {
                                                    string strZonanaType = GetFieldValueInTable("PARAM","ZONANATYPE","", "INDICE='" + strFieldToFind.Substring(nIdxZonana+6) + "'", cSharpType);
                                                    switch( strZonanaType)
                                                    {
                                                        case "AT":
                                                            
                                                            break;
                                                        case "AD":
                                                            string strZonanaValue = strTmpValue;
                                                            strZonanaValue = strZonanaValue.Replace("/", "");
                                                            if (strZonanaValue.Trim() == "")
                                                            {
                                                                strTmpValue = "";
                                                            }
                                                            break;
                                                        case "N":
                                                            try
                                                            {
                                                                decimal decValue = Convert.ToDecimal(strTmpValue);
                                                                if (decValue == 0)
                                                                {
                                                                    strTmpValue = "";
                                                                }
                                                            }
                                                            catch { }
                                                            break;
                                                    }
                                                }

                                                // Combines the new value with strValue using the
                                                // pending operator, in decimal arithmetic with the
                                                // en-CA culture: "10.5", then "*", then "2" gives
                                                // "21.0". A null left side converts to 0. If either
                                                // side does not convert, both catch blocks fall back
                                                // to appending the new value after a space, as for
                                                // plain text.
                                                switch (strAssociation)
                                                {
                                                    case "*":
                                                        try
                                                        {
                                                            decimal dLeft = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                                                            decimal dRight = Convert.ToDecimal(strTmpValue, CultureInfo.GetCultureInfo("en-CA"));
                                                            strValue = (dLeft * dRight).ToString(CultureInfo.GetCultureInfo("en-CA"));
                                                        }
                                                        catch (System.FormatException e)
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        catch
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        break;
                                                    case "/":
                                                        try
                                                        {
                                                            decimal dLeft = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                                                            decimal dRight = Convert.ToDecimal(strTmpValue, CultureInfo.GetCultureInfo("en-CA"));
                                                            // Division returns "0" when either side is zero, so
                                                            // 0/5 and 5/0 both give "0" instead of throwing.
                                                            if (dLeft != 0 && dRight != 0)
                                                            {
                                                                strValue = (dLeft / dRight).ToString(CultureInfo.GetCultureInfo("en-CA"));
                                                            }
                                                            else
                                                            {
                                                                strValue = "0";
                                                            }
                                                        }
                                                        catch (System.FormatException e)
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        catch
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        break;
                                                    case "-":
                                                        try
                                                        {
                                                            decimal dLeft = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                                                            decimal dRight = Convert.ToDecimal(strTmpValue, CultureInfo.GetCultureInfo("en-CA"));
                                                            strValue = (dLeft - dRight).ToString(CultureInfo.GetCultureInfo("en-CA"));
                                                        }
                                                        catch (System.FormatException e)
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        catch
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        break;
                                                    case "+":
                                                        try
                                                        {
                                                            // Only when cSharpType is not "string", in any case,
                                                            // does "+" add numbers; with the default "string" it
                                                            // joins text with a space, "JOHN" then "+" then
                                                            // "SMITH" giving "JOHN SMITH".
                                                            if (cSharpType.ToUpper() != "STRING")
                                                            {
                                                                decimal dLeft = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                                                                decimal dRight = Convert.ToDecimal(strTmpValue, CultureInfo.GetCultureInfo("en-CA"));
                                                                strValue = (dLeft + dRight).ToString(CultureInfo.GetCultureInfo("en-CA"));
                                                            }
                                                            else
                                                            {
                                                                if (!String.IsNullOrEmpty(strValue))
                                                                {
                                                                    strValue += " ";
                                                                }
                                                                else if (strValue == null)
                                                                {
                                                                    strValue = "";
                                                                }
                                                                strValue += strTmpValue;
                                                            }
                                                        }
                                                        catch (System.FormatException e)
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        catch
                                                        {
                                                            if (!String.IsNullOrEmpty(strValue))
                                                            {
                                                                strValue += " ";
                                                            }
                                                            else if (strValue == null)
                                                            {
                                                                strValue = "";
                                                            }
                                                            strValue += strTmpValue;
                                                        }
                                                        break;
                                                    default:
                                                        // No pending operator: values are joined by one
                                                        // space, and the first value is added without a
                                                        // leading space.
                                                        if (!String.IsNullOrEmpty(strValue))
                                                        {
                                                            strValue += " ";
                                                        }
                                                        else if (strValue == null)
                                                        {
                                                            strValue = "";
                                                        }
                                                        strValue += strTmpValue;
                                                        break;
                                                }
                                                // Cleared after each value so an operator applies to
                                                // exactly one following operand.
                                                strAssociation = "";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                }
                            }
                        }
                        // Applied to the whole result after all entries, so "LU12 3456" becomes
                        // "LU123456".
                        if (strRemove && !String.IsNullOrEmpty(strValue))
                        {
                            strValue = strValue.Replace(" ", "");
                        }
                        break;
                }
                return strValue;
            }
            // A null table name returns an empty string, not null.
            return "";
        }
        /// <summary>
        /// Finds the earliest of "(", ")", " or " and " and " at or after nIndex, ignoring case,
        /// and reports which one in strFoundSep using the lower-case text from the array. When two
        /// start at the same index the one listed first wins. Returns -1 and leaves strFoundSep
        /// untouched when none occurs.
        /// </summary>
        int getFirstOperandOrSeparator(string strCondition,ref string strFoundSep, int nIndex=0)
        {
            string[] parseOperator = { "(", ")", " or ", " and " };

            int nOpIndex = -1;
            for (int i = 0; i < parseOperator.Length; i++)
            {
                int nIdx = strCondition.ToUpper().IndexOf(parseOperator[i].ToUpper(), nIndex);
                if (nIdx != -1)
                {
                    if (nOpIndex == -1)
                    {
                        nOpIndex = nIdx; 
                        strFoundSep = parseOperator[i];
                    }
                    else
                    {
                        if (nIdx < nOpIndex)
                        {
                            nOpIndex = nIdx;
                            strFoundSep = parseOperator[i];
                        }
                    }
                }
            }
            return nOpIndex;
        }

        /// <summary>
        /// Splits a condition into parts and separators, keeping the separators: "(A=1) or B=2"
        /// gives "(", " A=1 ", ")", " OR " and "B=2". Returns null for null or empty input.
        /// </summary>
        List<string> getConditions(string strCondition)
        {
            List<string> strListRemove = null;
            if (strCondition != null && strCondition != "")
            {
                strListRemove = new List<string>();

                // Padding each parenthesis with spaces lets " or " and " and " match next to a
                // parenthesis, so "(A=1)or(B=2)" still yields " OR " between the two groups.
                strCondition = strCondition.Replace("(", " ( ");
                strCondition = strCondition.Replace(")", " ) ");

                string strFoundSep = "";
                int nIndex = getFirstOperandOrSeparator(strCondition, ref strFoundSep);
                while (nIndex != -1)
                {
                    string strFoundCond = strCondition.Substring(0, nIndex);
                    // Text of one space is dropped; longer runs of spaces are kept here and
                    // blanked later by isValidCondition.
                    if (strFoundCond != "" && strFoundCond != " ")
                    {
                        strListRemove.Add(strFoundCond);
                    }
                    if (strFoundSep != "")
                    {
                        // Separators are stored upper-cased with their spaces, such as " AND ",
                        // which is the form isValidCondition matches.
                        strListRemove.Add(strFoundSep.ToUpper());
                    }
                    // The remainder starts after the separator, and the next search starts at
                    // index 0 of it.
                    strCondition = strCondition.Substring(nIndex + strFoundSep.Length);
                    strFoundSep = "";
                    nIndex = getFirstOperandOrSeparator(strCondition, ref strFoundSep);
                }
                if (strCondition != "")
                {
                    strListRemove.Add(strCondition);
                }
            }
            return strListRemove;
        }

        /// <summary>
        /// Returns true for a null or empty condition. Otherwise each part between separators
        /// becomes "True" or "False", reading field values through GetFieldValueInTable with
        /// strTable, and the resulting list is folded by GetResultFromCondition. For "[TYPE]='C'
        /// and [AMOUNT]&gt;0" with TYPE C and AMOUNT 0, the parts become "True", " AND ", "False"
        /// and the result is false.
        /// </summary>
        public Boolean isValidCondition(string strTable, string strCondition, int nFieldPos = -1)
        {
            if (strCondition != "")
            {
                List<string> strListRemove = getConditions(strCondition);
                
                if (strListRemove != null && strListRemove.Count() > 0)
                {
                    for (int i = 0; i < strListRemove.Count(); i++)
                    {
                        // Parts made only of spaces are blanked here and removed before the fold.
                        if (strListRemove[i].Trim() == "")
                        {
                            strListRemove[i] = "";
                            continue;
                        }

                        // Parentheses and the separators from getConditions pass through
                        // unchanged.
                        switch (strListRemove[i])
                        {
                            case "(":
                            case ")":
                            case " AND ":
                            case " OR ":
                                continue;
                        }
                        string strcompareValue = "";
                        List<string> strListRemove2 = new List<string>();

                        // Scans the part character by character: text before an operator collects
                        // in strcompareValue, and each operator pushes the left text and itself
                        // into strListRemove2. "[AMOUNT]>=100" ends as "[AMOUNT]", ">=" and "100".
                        for (int j = 0; j < strListRemove[i].Length; j++)
                        {
                            string strOperator = "";
                            bool checkCondition = false;
                            bool checkZone = false;
                            bool checkStarts = false;
                            switch (strListRemove[i].ToUpper()[j])
                            {
                                // STARTWITH ( FIELD,'A','B' ) arrives as four parts: the keyword,
                                // "(", the argument text and ")". The field, "STARTWITH" and each
                                // prefix stripped of quotes go into strListRemove2, and the parts
                                // before ")" are removed so the ")" part takes the result.
                                // "STARTWITH(NUMBER,'40','41')" holds when NUMBER begins with 40
                                // or 41.
                                case 'S':
                                    if (j + 9 < strListRemove[i].Length)
                                    {
                                        if (strListRemove[i].ToUpper().Substring(j, 9) == "STARTWITH")
                                        {
                                            if (i + 3 < strListRemove.Count())
                                            {
                                                int nIdxComma = strListRemove[i + 2].IndexOf(',');
                                                if (nIdxComma != -1)
                                                {
                                                    strListRemove2.Add(strListRemove[i + 2].Substring(0, nIdxComma).Trim());
                                                    strListRemove2.Add(strListRemove[i].Trim());
                                                    int nOkIndex = strListRemove[i + 2].IndexOf(',', nIdxComma + 1);
                                                    while (nOkIndex != -1)
                                                    {
                                                        string strStarts = strListRemove[i + 2].Substring(nIdxComma + 1, nOkIndex - (nIdxComma + 1));
                                                        strStarts = strStarts.Trim();
                                                        strStarts = strStarts.Replace("'", "");
                                                        strListRemove2.Add(strStarts);
                                                        nIdxComma = nOkIndex;
                                                        nOkIndex = strListRemove[i + 2].IndexOf(',', nIdxComma + 1);
                                                    }
                                                    if (nIdxComma != -1)
                                                    {
                                                        string strLastStarts = strListRemove[i + 2].Substring(nIdxComma + 1, strListRemove[i + 2].Length - (nIdxComma + 1));
                                                        strLastStarts = strLastStarts.Trim();
                                                        strLastStarts = strLastStarts.Replace("'", "");
                                                        strListRemove2.Add(strLastStarts);
                                                    }

                                                    while (strListRemove[i] != ")" && i < strListRemove.Count())
                                                    {
                                                        strListRemove.RemoveAt(i);
                                                    }
                                                    checkStarts = true;
                                                }
                                            }
                                        }
                                    }
                                    // START ( FIELD,PREFIX ) is merged into one entry and its
                                    // separate parts are removed, so a single remaining part
                                    // carries the result: "START(ACCOUNT,6)" holds when ACCOUNT
                                    // begins with 6.
                                    if (!checkStarts && j + 5 < strListRemove[i].Length)
                                    {
                                        if (strListRemove[i].ToUpper().Substring(j, 5) == "START")
                                        {
                                            if (i + 2 < strListRemove.Count())
                                            {
                                                string strValue = strListRemove[i] + strListRemove[i + 1] + strListRemove[i + 2];
                                                if (i + 3 < strListRemove.Count() && strListRemove[i + 3] == ")")
                                                {
                                                    strValue += strListRemove[i + 3];
                                                    strListRemove.RemoveAt(i);
                                                }
                                                strListRemove.RemoveAt(i);
                                                strListRemove.RemoveAt(i);
                                                strListRemove2.Add(strValue);
                                                checkZone = true;
                                            }
                                        }
                                    }
                                    break;

                                // NOT stops the scan and leaves the part as written, so a part
                                // reading "NOT " reaches GetResultFromCondition, which negates the
                                // group or value after it.
                                case 'N':
                                    if (j + 2 < strListRemove[i].Length)
                                    {
                                        if (strListRemove[i].ToUpper().Substring(j, 3) == "NOT")
                                        {
                                            checkCondition = true;
                                            if (strcompareValue.Trim() == "")
                                            {
                                                strcompareValue = "";
                                            }
                                        }
                                    }
                                    break;
                                case '<':
                                case '>':
                                    // A '>' or '<' right after '-' belongs to a TABLE->FIELD name
                                    // and is kept as text, so "ACT->AMOUNT>0" splits only at the
                                    // second '>'.
                                    bool isXML = false;
                                    if (j > 0)
                                    {
                                        isXML = strListRemove[i].Substring(j - 1, 1) == "-";
                                    }
                                    if (!isXML)
                                    {
                                        if (j + 1 < strListRemove[i].Length)
                                        {
                                            // Two-character operators <=, >= and <> are taken
                                            // whole, and j skips the second character.
                                            if (strListRemove[i].Substring(j + 1, 1) == "=")
                                            {
                                                strOperator = strListRemove[i].Substring(j, 2);
                                                j++;
                                            }
                                            else if (strListRemove[i].Substring(j + 1, 1) == ">")
                                            {
                                                strOperator = strListRemove[i].Substring(j, 2);
                                                j++;
                                            }
                                            else
                                            {
                                                strOperator = strListRemove[i].Substring(j, 1);
                                            }
                                        }
                                        else
                                        {
                                            strOperator = strListRemove[i].Substring(j, 1);
                                        }

                                        strListRemove2.Add(strcompareValue);
                                        if (strOperator != "")
                                        {
                                            strListRemove2.Add(strOperator);
                                        }
                                        strcompareValue = "";
                                        continue;
                                    }
                                    break;
                                // A lone = ends the left text; the text after it becomes the
                                // right-hand value.
                                case '=':
                                    strOperator = strListRemove[i].Substring(j, 1);
                                    strListRemove2.Add(strcompareValue);
                                    if (strOperator != "")
                                    {
                                        strListRemove2.Add(strOperator);
                                    }
                                    strcompareValue = "";
                                    continue;
                                case 'I':
                                    if (j + 2 < strListRemove[i].Length)
                                    {
                                        // IN is recognised when followed by a space or "(". The
                                        // list is taken from the next part, and when that part is
                                        // "(" the list after it is used and the "(", list and ")"
                                        // parts are removed: "TYPE IN ('A','B')" yields "TYPE",
                                        // "IN" and "'A','B'".
                                        if (strListRemove[i].Substring(j + 1, 1) == "N" && (strListRemove[i].Substring(j + 2, 1) == " " || strListRemove[i].Substring(j + 2, 1) == "("))
                                        {
                                            strOperator = strListRemove[i].Substring(j, 2);
                                            j++;
                                            strListRemove2.Add(strcompareValue.Trim());
                                            if (strOperator != "")
                                            {
                                                strListRemove2.Add(strOperator);
                                            }

                                            if (i + 2 < strListRemove.Count())
                                            {
                                                int nDiff = strListRemove[i + 1].Trim().CompareTo("(") == 0 ? 1 : 0;
                                                strListRemove2.Add(strListRemove[i + 1 + nDiff].Trim());
                                                strListRemove.RemoveAt(i + 1);
                                                if (nDiff != 0)
                                                {
                                                    strListRemove.RemoveAt(i + 1);
                                                    strListRemove.RemoveAt(i + 1);
                                                }
                                            }
                                            strcompareValue = "";
                                            j += 2;
                                            continue;
                                        }
                                    }
                                    break;
                                case 'E':
                                    if (j + 5 < strListRemove[i].Length)
                                    {
                                        // EMPTY followed in the same part by a field, as in "EMPTY
                                        // [NAME]", gives "EMPTY" then "[NAME]", which the
                                        // two-entry case below tests for an empty value.
                                        if (strListRemove[i].Substring(j, 5).ToUpper() == "EMPTY")
                                        {
                                            strOperator = strListRemove[i].Substring(j, 5);
                                            j += 4;
                                            if (strcompareValue.Trim() != "")
                                            {
                                                strListRemove2.Add(strcompareValue.Trim());
                                            }
                                            if (strOperator != "")
                                            {
                                                strListRemove2.Add(strOperator);
                                            }
                                            strcompareValue = "";
                                            continue;
                                        }
                                    }
                                    break;
                            }
                            // A NOT or STARTWITH ends the scan here, before the current character
                            // is added to the left text.
                            if (checkCondition || checkStarts)
                            {
                                break;
                            }
                            // After START is merged the list of parts has changed, so the scan of
                            // this part stops.
                            if (checkZone)
                            {
                                checkZone = false;
                                break;
                            }

                            strcompareValue += strListRemove[i][j];
                        }
                        if (strcompareValue != "")
                        {
                            strListRemove2.Add(strcompareValue);
                        }
                        if (strListRemove2.Count > 0)
                        {
                            bool bCheckValid = false;
                            // EMPTY in first place means the field is the second entry.
                            bool bOkIsEmpty = strListRemove2[0].Trim().CompareTo("EMPTY") == 0;
                            string strField = strListRemove2[bOkIsEmpty ? 1 : 0].Trim();
                            if (strField != null && strField != "")
                            {
                                // Brackets are dropped, so [NAME] and NAME read the same field.
                                strField = strField.Replace("[", "");
                                strField = strField.Replace("]", "");
                            }
                            string strValue = null;
                            int nIdx;
                            // ROWID compares the current record number, as text.
                            if (strField.ToUpper() == "ROWID")
                            {
                                strValue = GetRecNo().ToString();
                            }
                            else if (strField.ToUpper().StartsWith("START") && !strField.ToUpper().StartsWith("STARTWITH"))
                            {
                                nIdx = strField.IndexOf("(");
                                if (nIdx != -1)
                                {
                                    int nIdx2 = strField.LastIndexOf(",");
                                    if (nIdx2 != -1 && nIdx + 1 < nIdx2)
                                    {
                                        strValue = GetFieldValueInTable(strTable, strField.Substring(nIdx + 1, nIdx2 - nIdx - 1), "", "");
                                    }
                                }
                            }
                            else
                            {
                                // Passing strTable makes unqualified names read as TABLE->NAME.
                                strValue = GetFieldValueInTable(strTable, strField, "", "");
                            }


                            // If the lookup returns null, the left text as written, brackets
                            // included, is used as the value.
                            if (strValue == null)
                            {
                                strValue = strListRemove2[0].Trim();
                            }
                            // STARTWITH holds as soon as one prefix matches the start of the
                            // value; a null value is caught and leaves the result false.
                            if (strListRemove2.Count > 2 && strListRemove2[1].ToUpper() == "STARTWITH")
                            {
                                try
                                {
                                    for (int j = 2; j < strListRemove2.Count; j++)
                                    {
                                        if (strValue.StartsWith(strListRemove2[j]))
                                        {
                                            bCheckValid = true;
                                            break;
                                        }
                                    }
                                }
                                catch
                                {
                                    ;
                                }
                            }
                            else
                            {
                                switch (strListRemove2.Count)
                                {
                                    // A single term: DEBIT or CREDIT is true, a START(...) term
                                    // tests the value, quotes removed, against the prefix after
                                    // the last comma, and anything else must parse as a boolean,
                                    // so text other than True or False gives false.
                                    case 1:
                                        try
                                        {
                                            if (strListRemove2[0].ToUpper().CompareTo("DEBIT") == 0 || strListRemove2[0].ToUpper().CompareTo("CREDIT") == 0)
                                            {
                                                bCheckValid = strListRemove2[0].ToUpper().CompareTo("DEBIT") == 0 || strListRemove2[0].ToUpper().CompareTo("CREDIT") == 0;
                                            }
                                            else if (strListRemove2[0].ToUpper().StartsWith("START"))
                                            {
                                                int nIdx2 = strListRemove2[0].IndexOf("(");
                                                if (nIdx2 != -1)
                                                {
                                                    int nLast2 = strListRemove2[0].LastIndexOf(")");
                                                    if (nLast2 != -1)
                                                    {
                                                        string strStart2 = strListRemove2[0].Substring(nIdx2 + 1, nLast2 - nIdx2 - 1);
                                                        nLast2 = strStart2.LastIndexOf(",");
                                                        if (nLast2 != -1)
                                                        {
                                                            string strStart = strStart2.Substring(nLast2 + 1);
                                                            strValue = strValue.Replace("'", "");
                                                            bCheckValid = strValue.Trim().StartsWith(strStart.Trim());
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                bCheckValid = Convert.ToBoolean(strListRemove2[0]);
                                            }
                                        }
                                        catch
                                        {
                                            bCheckValid = strListRemove2[0].ToUpper().CompareTo("DEBIT") == 0 || strListRemove2[0].ToUpper().CompareTo("CREDIT") == 0;
                                        }
                                        break;
                                    // Two entries only count for EMPTY, which is true when the
                                    // value is empty or null; any other pair is false.
                                    case 2:
                                        try
                                        {
                                            if (bOkIsEmpty)
                                            {
                                                bCheckValid = (strValue == "" || strValue == null);
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    case 3:
                                        switch (strListRemove2[1].ToUpper())
                                        {
                                            // = with a quoted right side compares text with quotes
                                            // removed and ends trimmed: [TYPE]='C' holds when TYPE
                                            // is C. Unquoted, T and F are read as True and False
                                            // and compared as text; other values are compared as
                                            // numbers after commas become points, so "1,50" equals
                                            // "1.5". If a number does not parse, the two sides are
                                            // compared as text.
                                            case "=":
                                                if (strListRemove2[2].IndexOf("'") != -1)
                                                {
                                                    bCheckValid = strValue.Replace("'", "").Trim().CompareTo(strListRemove2[2].Replace("'", "").Trim()) == 0;
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        if (strValue == "T")
                                                        {
                                                            strValue = "True";
                                                            bCheckValid = strValue.CompareTo(strListRemove2[2].Replace("'", "").Trim()) == 0;
                                                        }
                                                        else if (strValue == "F")
                                                        {
                                                            strValue = "False";
                                                            bCheckValid = strValue.CompareTo(strListRemove2[2].Replace("'", "").Trim()) == 0;
                                                        }
                                                        else
                                                        {
                                                            strValue = strValue.Replace(",", ".");
                                                            strListRemove2[2] = strListRemove2[2].Replace(",", ".");
                                                            bCheckValid = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) == Convert.ToDouble(strListRemove2[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        if (strValue == "T")
                                                        {
                                                            strValue = "True";
                                                        }
                                                        else if (strValue == "F")
                                                        {
                                                            strValue = "False";
                                                        }
                                                        bCheckValid = strValue.CompareTo(strListRemove2[2].Replace("'", "").Trim()) == 0;
                                                    }
                                                }
                                                break;
                                            // <, >, <= and >= compare only as numbers after commas
                                            // become points; if either side does not parse the
                                            // result stays false.
                                            case "<":
                                                try
                                                {
                                                    strValue = strValue.Replace(",", ".");
                                                    strListRemove2[2] = strListRemove2[2].Replace(",", ".");
                                                    bCheckValid = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) < Convert.ToDouble(strListRemove2[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                                }
                                                catch
                                                {

                                                }
                                                break;
                                            case ">":
                                                try
                                                {
                                                    strValue = strValue.Replace(",", ".");
                                                    strListRemove2[2] = strListRemove2[2].Replace(",", ".");
                                                    bCheckValid = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) > Convert.ToDouble(strListRemove2[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                                }
                                                catch
                                                {

                                                }
                                                break;
                                            case "<=":
                                                try
                                                {
                                                    strValue = strValue.Replace(",", ".");
                                                    strListRemove2[2] = strListRemove2[2].Replace(",", ".");
                                                    bCheckValid = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) <= Convert.ToDouble(strListRemove2[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                                }
                                                catch
                                                {

                                                }
                                                break;
                                            case ">=":
                                                try
                                                {
                                                    strValue = strValue.Replace(",", ".");
                                                    strListRemove2[2] = strListRemove2[2].Replace(",", ".");
                                                    bCheckValid = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) >= Convert.ToDouble(strListRemove2[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                                }
                                                catch
                                                {

                                                }
                                                break;
                                            case "<>":
                                                // <> mirrors =: quoted values compare as text,
                                                // unquoted ones as numbers, with a text comparison
                                                // when parsing fails; T and F are not mapped here.
                                                if (strListRemove2[2].IndexOf("'") != -1)
                                                {
                                                    bCheckValid = strValue.Replace("'", "").Trim().CompareTo(strListRemove2[2].Replace("'", "").Trim()) != 0;
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        strValue = strValue.Replace(",", ".");
                                                        strListRemove2[2] = strListRemove2[2].Replace(",", ".");
                                                        bCheckValid = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) != Convert.ToDouble(strListRemove2[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                                    }
                                                    catch
                                                    {
                                                        bCheckValid = strValue.Replace("'", "").Trim().CompareTo(strListRemove2[2].Replace("'", "").Trim()) != 0;
                                                    }
                                                }
                                                break;
                                            case "IN":
                                                try
                                                {
                                                    // IN [ROWID] tests the current record number against
                                                    // the rows collected by FILL(ROWID). Any other IN
                                                    // list is a plain substring test of the list against
                                                    // the looked-up value.
                                                    if (strListRemove2[2].ToUpper() == "[ROWID]")
                                                    {
                                                        string strRowIDFinded = ListThreadedRowID.Find(strrowid => strrowid.ToUpper().CompareTo(strValue) == 0);
                                                        bCheckValid = strRowIDFinded != null;
                                                    }
                                                    else
                                                    {
                                                        // The value is searched for inside the list text, so
                                                        // C is found in "'A','C'", and an empty value never
                                                        // matches.
                                                        bCheckValid = strValue != "" && strListRemove2[2].IndexOf(strValue) != -1;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                                break;
                                        }
                                        break;
                                }
                            }
                            // The part is replaced by "True" or "False" for the fold; parts that
                            // produced no entries keep their text.
                            strListRemove[i] = bCheckValid.ToString();

                        }
                    }
                    // Blank parts are removed first so the fold sees only values, separators,
                    // parentheses and leftover text.
                    int nIndex = -1;
                    if (strListRemove != null)
                    {
                        for (int i = 0; i < strListRemove.Count(); i++)
                        {
                            if (strListRemove[i].Trim() == "")
                            {
                                strListRemove.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                    // nIndex starts at -1 because GetResultFromCondition advances it before
                    // reading.
                    return GetResultFromCondition(strListRemove, ref nIndex);


                }


            }
            return true;
        }
        /// <summary>
        /// Folds "True"/"False" values, AND, OR, NOT and parentheses strictly left to right, with
        /// no precedence between AND and OR, moving the shared nIndex by reference so nested calls
        /// continue where the caller stopped. "True", "OR", "False", "AND", "False" gives True OR
        /// False = True, then True AND False = False. bResult starts false, so a leading OR or NOT
        /// combines with false.
        /// </summary>
        private Boolean GetResultFromCondition(List<string> listConditions, ref int nIndex)
        {
            bool bResult = false;
            nIndex++;

            while (nIndex < listConditions.Count())
            {
                if (listConditions[nIndex] == "")
                {
                    nIndex++;
                    continue;
                }

                switch (listConditions[nIndex].ToUpper().Trim())
                {
                    // bool.Parse throws for anything that is not a boolean, such as "(", which
                    // sends the rest to a nested call; a plain value is combined and consumed
                    // here.
                    case "OR":
                        if (nIndex + 1 < listConditions.Count())
                        {
                            try
                            {
                                bool b2 = bool.Parse(listConditions[nIndex+1]);
                                bool b = Convert.ToBoolean(listConditions[nIndex + 1]);
                                bResult |= b;
                                nIndex++;
                            }
                            catch
                            {
                                bResult |= GetResultFromCondition(listConditions, ref nIndex);
                            }
                        }
                        break;
                    // NOT skips an opening "(", negates a following value and consumes a ")" right
                    // after it; otherwise it negates a nested call. The negated result is OR-ed
                    // into bResult.
                    case "NOT":
                        if (nIndex + 1 < listConditions.Count())
                        {
                            try
                            {
                                if (listConditions[nIndex + 1] == "(")
                                {
                                    nIndex++;
                                }
                                string strBoolTrueFalse = listConditions[nIndex + 1];
                                strBoolTrueFalse = strBoolTrueFalse.ToUpper();
                                if (strBoolTrueFalse == "TRUE" || strBoolTrueFalse == "FALSE")
                                {                                   
                                bool b = Convert.ToBoolean(listConditions[nIndex + 1]);
                                    bResult |= !b;
                                    nIndex++;
                                    if (listConditions[nIndex + 1] == ")")
                                    {
                                        nIndex++;
                                    }
                                }
                                else
                                {
                                    bResult |= !GetResultFromCondition(listConditions, ref nIndex);
                                }
                            }
                            catch (System.FormatException e)
                            {
                                bResult |= !GetResultFromCondition(listConditions, ref nIndex);
                            }
                        }
                        break;
                    case "AND":
                        if (nIndex + 1 < listConditions.Count())
                        {
                            try
                            {
                                bool b2 = bool.Parse(listConditions[nIndex+1]);
                                bool b = Convert.ToBoolean(listConditions[nIndex + 1]);
                                bResult &= b;
                                nIndex++;
                            }
                            catch
                            {
                                bResult &= GetResultFromCondition(listConditions, ref nIndex);
                            }
                        }
                        break;

                    // At the start of the list a "(" group is folded and the loop continues;
                    // anywhere else the group's result ends this call.
                    case "(":
                        if (nIndex == 0)
                        {
                            bResult |= GetResultFromCondition(listConditions, ref nIndex);
                            break;
                        }
                        bResult |= GetResultFromCondition(listConditions, ref nIndex);
                        return bResult;

                    // Inside the loop nIndex is always below the count, so a ")" is passed over
                    // here.
                    case ")":
                        if (nIndex < listConditions.Count())
                        {
                            break;
                        }
                        return bResult;

                    // A value followed by OR or AND takes the next value directly, or a nested
                    // call when the next entry is not a boolean; a value followed by ")" ends this
                    // call with that value. A value at the end of the list replaces bResult.
                    default:
                        try
                        {
                            bool b2 = bool.Parse(listConditions[nIndex]);
                            bool b = Convert.ToBoolean(listConditions[nIndex]);
                            if (nIndex + 1 < listConditions.Count())
                            {
                                bResult = b;
                                string strToFind = "";
                                switch (listConditions[nIndex + 1].ToUpper().Trim())
                                {
                                    case "OR":
                                        nIndex++;
                                        strToFind = listConditions[nIndex + 1];
                                        strToFind = strToFind.ToUpper();
                                        if (strToFind == "TRUE" || strToFind == "FALSE")
                                        {
                                            bResult |= Convert.ToBoolean(strToFind);
                                            nIndex++;
                                        }
                                        else
                                        {
                                            bResult |= GetResultFromCondition(listConditions, ref nIndex);
                                        }
                                        break;

                                    case "AND":
                                        nIndex++;
                                        strToFind = listConditions[nIndex + 1];
                                        strToFind = strToFind.ToUpper();
                                        if (strToFind == "TRUE" || strToFind == "FALSE")
                                        {
                                            bResult &= Convert.ToBoolean(strToFind);
                                            nIndex++;
                                        }
                                        else
                                        {
                                            bResult &= GetResultFromCondition(listConditions, ref nIndex);
                                        }
                                        break;
                                    case ")":
                                        return b;
                                }
                            }
                            else
                            {
                                bResult = b;
                            }
                        }
                        catch
                        {
                            // A part that is not a boolean, such as text left after NOT handling,
                            // is skipped and the rest is folded in a nested call whose result is
                            // OR-ed into bResult.
                            bResult |= GetResultFromCondition(listConditions, ref nIndex);
                        }
                        break;
                }

                nIndex++;
            }
            return bResult;
        }
        /// <summary>
        /// Only "ZONANA", matched exactly, has a count: the number of analytical sections. Every
        /// other name gives 0, and strTable is not used.
        /// </summary>
        public int GetNumberOfFieldInTable(String strField, string strTable)
        {
            switch (strField)
            {
                case "ZONANA":
                    return m_Wb.Analytical.SectionsCount();
            }
            return 0;
        }

      
        /// <summary>
        /// Registers a query on m_Wb.Sql and returns its result, which SumValue and CheckREFPCN use
        /// as the number of records to step through; -1 when there is no COM object. Null text
        /// arguments are passed as empty strings, and the elapsed time is logged.
        /// </summary>
        public Int32 AddQuery(String strAliasName, String strQueryName, String strQueryIndexName, String strQueryFilterExpr, Int32 nQueryRecNum, String strQueryBegScope, String strQueryEndScope, String strQueryComment)
        {
            if (m_Wb != null)
            {
                DateTime temps;
                temps = DateTime.Now;
                if (strQueryFilterExpr != null && strQueryFilterExpr != "")
                {
                    // The filter is upper-cased and split with capturing groups, so " OR " and "
                    // AND " stay in the array: "NAME='' AND TYPE='C'" gives "NAME=''", " AND " and
                    // "TYPE='C'".
                    string[] parseStrut = Regex.Split(strQueryFilterExpr.ToUpper(), "( OR )|( AND )");
                    if (parseStrut != null)
                    {
                        string replace = "";
                        bool bEmpty = false;
                        for (int i = 0; i < parseStrut.Length; i++)
                        {
                            // A term holding '' is rewritten as an EMPTY test on the field before
                            // the first space, =, < or >, keeping any opening parenthesis:
                            // "REFPCN=''" becomes "EMPTY(REFPCN)", "(REFPCN=''" becomes
                            // "(EMPTY(REFPCN)", and "REFPCN<>''" becomes "NOT EMPTY(REFPCN)".
                            if (parseStrut[i].IndexOf("''") != -1)
                            {
                                string strToCheck = parseStrut[i].Trim();
                                int nIndex = strToCheck.IndexOfAny(new char[] { ' ', '=', '<', '>' });
                                if (nIndex != -1)
                                {
                                    int nIndexOp = strToCheck.IndexOf("(");
                                    while (nIndexOp != -1 && nIndexOp < nIndex)
                                    {
                                        int nIndexOp2 = strToCheck.IndexOf("(", nIndexOp + 1);
                                        if (nIndexOp2 != -1)
                                        {
                                            nIndexOp = nIndexOp2;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    replace = replace + strToCheck.Substring(0, nIndexOp + 1) + "EMPTY(" + strToCheck.Substring(nIndexOp + 1, nIndex - nIndexOp - 1) + ")";

                                    if (strToCheck.IndexOf("<>") != -1)
                                    {
                                        replace = "NOT " + replace;
                                    }
                                    // A term ending in "'')" gets one more ")" to close the group
                                    // it ended, unless the text already ends in "))".
                                    if (strToCheck.EndsWith("'')"))
                                    {
                                        if (!replace.EndsWith("))"))
                                        {
                                            replace += ")";
                                        }
                                    }
                                }
                                bEmpty = true;
                            }
                            else
                            {
                                replace += parseStrut[i];
                            }
                        }
                        // The rewritten, upper-cased filter is used only when a '' term was found;
                        // otherwise the filter goes on exactly as passed.
                        if (bEmpty)
                        {
                            strQueryFilterExpr = replace;
                        }
                    }

                }
                // In SQL folders the CODEVAT alias defaults to the CODEUSR1 index when none is
                // given.
                if (isSQLFolder() && strAliasName == "CODEVAT" && String.IsNullOrEmpty(strQueryIndexName))
                {
                    strQueryIndexName = "CODEUSR1";
                }
                Int32 lVal = m_Wb.Sql.AddQuery(strAliasName, strQueryName, (strQueryIndexName == null ? "" : strQueryIndexName), (strQueryFilterExpr == null ? "" : strQueryFilterExpr), nQueryRecNum, (strQueryBegScope == null ? "" : strQueryBegScope), (strQueryEndScope == null ? "" : strQueryEndScope), (strQueryComment == null ? "" : strQueryComment));

                Log.LogTime("Time to AddQuery " + strAliasName + "\t" + strQueryName + "\t" + (strQueryIndexName == null ? "" : strQueryIndexName) + "\t" + (strQueryFilterExpr == null ? "" : strQueryFilterExpr) + "\t" + nQueryRecNum + "\t" + (strQueryBegScope == null ? "" : strQueryBegScope) + "\t" + (strQueryEndScope == null ? "" : strQueryEndScope) + "\t" + (DateTime.Now - temps).ToString());
                return lVal;
            }

            return -1;
        }

        public void MoveTop()
        {
            if (m_Wb != null)
            {
                m_Wb.Sql.MoveTop();
            }
        }

        public void MoveNext()
        {
            if (m_Wb != null)
            {
                m_Wb.Sql.MoveNext();
            }
        }

        /// <summary>
        /// -1 means no position and is ignored; the error text from the move is not inspected.
        /// </summary>
        public void MoveAbsolutePos(int nRecno)
        {
            if (m_Wb != null)
            {
                if (nRecno != -1)
                {
                    string strError = null;

                    m_Wb.Sql.MoveAbsolutePos(nRecno, ref strError);
                }
            }
        }

        /// <summary>
        /// Returns the current record's field through ToString, or null when there is no COM
        /// object.
        /// </summary>
        public string getQueryFieldValue(string strFieldName)
        {
            if (m_Wb != null)
            {
                return m_Wb.Sql.GetFieldValue(strFieldName).ToString();
            }
            return null;
        }

        /// <summary>
        /// Alias passed to the most recent ActivateQuery call.
        /// </summary>
        string savedAlias;
        /// <summary>
        /// Makes strQueryAlias, registered by AddQuery, the current query of strAlias, so the Move
        /// methods, GetRecNo and field lookups then work on it.
        /// </summary>
        public void ActivateQuery(string strAlias, string strQueryAlias)
        {
            if (m_Wb != null)
            {
                savedAlias = strAlias;
                m_Wb.Sql.ActivateQuery(strAlias, strQueryAlias);
                Log.LogTime("ActivateQuery " + strAlias + " QueryAlias " + strQueryAlias);
            }
        }
        /// <summary>
        /// Closes by the name given; SumValue passes its query name here.
        /// </summary>
        public void CloseQuery(string strAlias)
        {
            if (m_Wb != null)
            {
                m_Wb.Sql.CloseAlias(strAlias);
                Log.LogTime("CloseQuery " + strAlias);
            }
        }

        /// <summary>
        /// The alias goes by reference; the default empty alias targets the current query. Returns
        /// -1 without a COM object.
        /// </summary>
        public Int32 GetRecNo(string strAlias="")
        {
            if (m_Wb != null)
            {
                return m_Wb.Sql.GetRecNo(ref strAlias);
            }
            return -1;
        }

        /// <summary>
        /// Runs "SELECT strSelect FROM [strTable]" with strWhere, writing the rows as a CSV file to
        /// FileResult, and returns the query result code. A where text is also set as the table
        /// filter, which is cleared after the query; one starting with "ORDER BY" is neither set as
        /// filter nor prefixed with where, and is appended as it stands. ExecuteSQL("ACT",
        /// "NUMBER", "TYPE='C'", f) runs "SELECT NUMBER FROM [ACT] where TYPE='C'".
        /// </summary>
        public Int16 ExecuteSQL(String strTable, String strSelect, String strWhere, String FileResult)
        {
            if (m_Wb != null)
            {
                m_Wb.Sql.Initialize();
                m_Wb.Sql.OutputFileFormat = FileType.csvfile; // FileType.csvfile => the output file will be delimited to allow easy files import.
                m_Wb.Sql.OutputFileName = FileResult;
                bool bCommit = false;
                string strFrom = "";
                strFrom = strTable;
                if (strWhere != null && strWhere != "")
                {
                    if (strWhere.Trim().ToUpper().IndexOf("ORDER BY") != 0)
                    {
                        m_Wb.Sql.SetFilter(strTable, strWhere);
                        strWhere = " where " + strWhere;
                    }
                }
                Int16 nExecutedSQL = m_Wb.Sql.ExecuteSqlQuery("SELECT " + strSelect + " FROM [" + strTable + "]" + strWhere, ref bCommit);

                m_Wb.Sql.ClearCurrentFilter();

                return nExecutedSQL;
            }
            return -1;
        }


        /// <summary>
        /// Returns the opening or closing balance named in strCondition as text, or "" when it lies
        /// on the other side. The condition must contain OPENING or CLOSING and is a DEBIT request
        /// when it contains DEBIT, otherwise a CREDIT one. With opening amounts 100 and -30 the net
        /// is 70, so OPENING DEBIT gives "70" and OPENING CREDIT gives ""; with a net of -30,
        /// OPENING CREDIT gives "-30", or "30" when the field is written ABS(FIELD).
        /// </summary>
        public string getDebitOrCredit(string strAliasName,string strFieldToSum,string strCondition,string strQueryIndex,string strIndexFrom,string strIndexTo)
        {
            if (strCondition != null && strCondition != "")
            {
                bool bAbs = false;
                int nIdx = strFieldToSum.IndexOf("(");
                if (nIdx != -1)
                {
                    switch (strFieldToSum.Substring(0, nIdx).ToUpper())
                    {
                        case "ABS":
                            bAbs = true;
                            int nIdx2 = strFieldToSum.IndexOf(")", nIdx);
                            if (nIdx2 != -1)
                            {
                                strFieldToSum = strFieldToSum.Substring(nIdx + 1, nIdx2 - nIdx - 1);
                            }
                            break;
                    }
                }
                // Sums are computed only while both totals of the pair are zero, so they are
                // reused on later calls until INIT(BALANCE) resets them; a pair that still sums to
                // zero on both sides is summed again on every call.
                if ((m_lOPENINGDEBIT == 0 && m_lOPENINGCREDIT == 0) && strCondition.ToUpper().IndexOf("OPENING") != -1)
                {
                    SumValue(strAliasName, strFieldToSum, strCondition, strQueryIndex, strIndexFrom, strIndexTo);
                }
                if ((m_lCLOSINGDEBIT == 0 && m_lCLOSINGCREDIT == 0) && strCondition.ToUpper().IndexOf("CLOSING") != -1)
                {
                    SumValue(strAliasName, strFieldToSum, strCondition, strQueryIndex, strIndexFrom, strIndexTo);
                }

                if (strCondition.ToUpper().IndexOf("DEBIT") != -1)
                {
                    if (strCondition.ToUpper().IndexOf("OPENING") != -1)
                    {
                        // A net of zero counts as debit, so it is returned for DEBIT requests and
                        // gives "" for CREDIT.
                        if (m_lOPENINGDEBIT + m_lOPENINGCREDIT >= 0)
                        {
                            return (bAbs ? Math.Abs(m_lOPENINGDEBIT + m_lOPENINGCREDIT) : m_lOPENINGDEBIT + m_lOPENINGCREDIT).ToString(CultureInfo.GetCultureInfo("en-CA"));
                        }
                    }
                    if (strCondition.ToUpper().IndexOf("CLOSING") != -1)
                    {
                        if (m_lCLOSINGDEBIT + m_lCLOSINGCREDIT >= 0)
                        {
                            return (bAbs ? Math.Abs(m_lCLOSINGDEBIT + m_lCLOSINGCREDIT) : m_lCLOSINGDEBIT + m_lCLOSINGCREDIT).ToString(CultureInfo.GetCultureInfo("en-CA"));
                        }
                    }
                }
                else // CREDIT
                {
                    if (strCondition.ToUpper().IndexOf("OPENING") != -1)
                    {
                        if (m_lOPENINGDEBIT + m_lOPENINGCREDIT < 0)
                        {
                            return (bAbs ? Math.Abs(m_lOPENINGDEBIT + m_lOPENINGCREDIT) : m_lOPENINGDEBIT + m_lOPENINGCREDIT).ToString(CultureInfo.GetCultureInfo("en-CA"));
                        }
                    }
                    if (strCondition.ToUpper().IndexOf("CLOSING") != -1)
                    {
                        if (m_lCLOSINGDEBIT + m_lCLOSINGCREDIT < 0)
                        {
                            return (bAbs ? Math.Abs(m_lCLOSINGDEBIT + m_lCLOSINGCREDIT) : m_lCLOSINGDEBIT + m_lCLOSINGCREDIT).ToString(CultureInfo.GetCultureInfo("en-CA"));
                        }
                    }
                }

            }
            return "";
        }

        /// <summary>
        /// Registers a query named SUM_&lt;alias&gt;_&lt;field&gt; over the index range
        /// strIndexFrom to strIndexTo, activates it and walks the count AddQuery returned, reading
        /// strFieldToSum on each record. Negative values go to the credit total and others to the
        /// debit one; the opening or closing pair is chosen by whether strCondition contains
        /// CLOSING. Empty or unparsable values are skipped.
        /// </summary>
        private void SumValue(string strAliasName, string strFieldToSum, string strCondition, string strQueryIndex, string strIndexFrom, string strIndexTo)
        {
            if (m_Wb != null)
            {
                string strQueryName = "SUM_" + strAliasName + "_" + strFieldToSum;
                // No filter and record 0 are passed; the index and scope come from the caller.
                int nResult = AddQuery(strAliasName, strQueryName, strQueryIndex, "", 0, strIndexFrom, strIndexTo, "");

                ActivateQuery(strAliasName, strQueryName);

                MoveTop();

                for (int j = 0; j < nResult; j++)
                {

                    // An empty table makes the field read without a TABLE-> prefix from the query
                    // just activated; any ABS(...) wrapper was already removed by
                    // getDebitOrCredit.
                    string strValue = GetFieldValueInTable("", strFieldToSum, "", "");
                    if (strValue != null && strValue.Trim() != "")
                    {
                        try
                        {
                            strValue = strValue.Trim();
                            decimal dValue = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                            if (dValue < 0)
                            {
                                if (strCondition.ToUpper().IndexOf("CLOSING") != -1)
                                {
                                    m_lCLOSINGCREDIT += dValue;
                                }
                                else
                                {
                                    m_lOPENINGCREDIT += dValue;
                                }
                            }
                            else
                            {
                                if (strCondition.ToUpper().IndexOf("CLOSING") != -1)
                                {
                                    m_lCLOSINGDEBIT += dValue;
                                }
                                else
                                {
                                    m_lOPENINGDEBIT += dValue;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    MoveNext();
                }
                // The query is closed by its query name after the walk.
                CloseQuery(strQueryName);
            }
        }
        /// <summary>
        /// Get the number of results from an SQL search
        /// </summary>
        public string GetSQLCount(String strSQL)
        {
            // Runs strSQL through WbSqlFunction and reports LastQueryRecCount as text; without a
            // COM object the result is "".
            if (m_Wb != null)
            {
                String retour = "";
                try
                {
                    int nRecCount = 0;
                    m_Wb.Sql.Initialize();

                    bool bTransaction = false;
                    m_Wb.Sql.WbSqlFunction(strSQL, ref bTransaction);

                    nRecCount = m_Wb.Sql.LastQueryRecCount;
                    retour = nRecCount.ToString();
                }
                catch (System.Runtime.InteropServices.COMException ep)
                {
                    // A COM failure shows one dialog per process, shared with GetSQLResult through
                    // the static bFirstShow, and returns ""; an overflow is written to the console
                    // and also returns "". Other exceptions are not caught here.
                    if( bFirstShow )
                    {
                        FAIA.Form1.ShowMessageDlg(this.m_ParentForm,"Impossible to get information from obdalin.\r\nCheck your installation (" + ep.Message + ")");
                        bFirstShow = false;
                    }
                }
                catch (System.OverflowException e)
                {
                    Console.WriteLine(e.Message);
                }

                return retour;
            }
            return "";
        }
        /// <summary>
        /// Static, so it is shared by every instance: after the first COM error dialog from
        /// GetSQLCount or GetSQLResult, later COM errors are silent.
        /// </summary>
        static bool bFirstShow = true;

        /// <summary>
        /// Get the result of an SQL function
        /// </summary>
        public string GetSQLResult(String strSQL)
        {
            // Returns the SQL function's value turned into text with ToString, or "" without a COM
            // object or after a caught COM or overflow error.
            if (m_Wb != null)
            {
                String retour = "";
                try
                {
                    m_Wb.Sql.Initialize();

                    bool bTransaction = false;

                    retour = m_Wb.Sql.WbSqlFunction(strSQL, ref bTransaction).ToString();
                }
                catch (System.Runtime.InteropServices.COMException ep)
                {
                    if (bFirstShow)
                    {
                        FAIA.Form1.ShowMessageDlg(this.m_ParentForm, "Impossible to get information from obdalin.\r\nCheck your installation (" + ep.Message + ")");
                        bFirstShow = false;
                    }
                }
                catch (System.OverflowException e)
                {
                    Console.WriteLine(e.Message);
                }

                return retour;
            }
            return "";
        }

        /// <summary>
        /// Stores the temp folder with a trailing backslash, an empty argument becoming "\",
        /// creates the COM object and initialises its folder database with a new BrideVio. Returns
        /// true only when initFolderDataBase returns 0; an InvalidCastException also shows a
        /// message box, and any other exception returns false silently.
        /// </summary>
        public bool Init(string strTempPath = "")
        {
            m_strTempPath = strTempPath;
            if (!m_strTempPath.EndsWith("\\"))
            {
                m_strTempPath += "\\";
            }

            try
            {
                // Creates the ObdaLin Office COM object by class ID. An InvalidCastException
                // means the registered component does not expose the expected interface.
                m_Wb = (ObdalinObject)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("B67F206D-2887-4898-89D8-8AD5691B6DF0")));
                brideVio = new BrideVio();
                // A non-zero code is logged, and m_Wb keeps the object even though false is
                // returned.
                int nRes = m_Wb.initFolderDataBase(brideVio);
                if (nRes != 0)
                {
                    Log.LogTime("impossible to init " + nRes);
                }
                return nRes == 0;
            }
            catch (InvalidCastException e)
            {
                Log.LogTime(e.Message);
                MessageBoxEx.Show("Impossible to connect to FensaRia\r\nPlease update your ObdaLin Version");
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the COM login returns 0; other codes are logged. The third
        /// argument is passed as written.
        /// </summary>
        public bool Login(string strName, string strPWD)
        {
            if (m_Wb != null)
            {
                int nRes = m_Wb.Login(strName, strPWD, "F");
                if (nRes != 0)
                {
                    Log.LogTime("impossible to login error " + nRes);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads every company name from the 1-based Companies collection and sorts them with the
        /// default string comparison. m_Wb must be set, as this method does not check it.
        /// </summary>
        public List<string> getAccountingFolderList()
        {
            List<string> listFolder = new List<string>();
            for (short nbIndx = 1; nbIndx <= m_Wb.Companies.Count; nbIndx++)
            {
                listFolder.Add(m_Wb.Companies.Item(nbIndx).Name);
            }
            if (listFolder.Count > 1)
            {
                listFolder.Sort();
            }
            return listFolder;
        }

        /// <summary>
        /// Returns the result of opening the named folder, or -1 for a null or empty name or when
        /// the call throws.
        /// </summary>
        public Int16 openFolder(string strFolderName)
        {
            if (strFolderName != null && strFolderName != "")
            {
                try
                {
                    return m_Wb.OpenDossier(strFolderName);
                }
                catch
                {

                }
            }
            return -1;
        }

        /// <summary>
        /// Returns 0 without calling ObdaLin for an empty book year.
        /// </summary>
        public Int16 openBookYear(String strBookYear)
        {
            // A null COM object also gives 0.
            if (strBookYear != null && strBookYear != "")
            {
                if (m_Wb != null)
                {
                    return m_Wb.OpenBookYear(strBookYear);
                }
            }
            return 0;
        }

        public void closeFolder()
        {
            m_Wb.CloseDossier();
        }

        public string getLastErrorMessage()
        {
            if (m_Wb != null)
            {
                return m_Wb.LastErrorMessage;
            }
            return null;
        }

        /// <summary>
        /// Collects the distinct years found in every book year's PERDATE: the year of the first
        /// eight-character block and of the last whole block, in order of first appearance. The
        /// count comes from BOOKYEARCOUNT, or 99 if unreadable, and the loop stops at the first
        /// book year whose PERDATE is null; empty ones are skipped.
        /// </summary>
        public List<string> getCivilYear()
        {
            List<string> strListYear = new List<string>();
            int nCount = 99;
            try
            {
                nCount = Convert.ToInt32(m_Wb.Param["BOOKYEARCOUNT"]);
            }
            catch
            {

            }

            for (int i = 0; i < nCount; i++)
            {
                string strBYDate = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".PERDATE"];
                if (strBYDate != null)
                {
                    if (strBYDate != "")
                    {
                        if (strBYDate.Length >= 8)
                        {
                            string strStartYear = strBYDate.Substring(4, 4);
                            // Integer division counts whole blocks, so a trailing partial block is
                            // ignored when picking the last one.
                            int nLength = strBYDate.Length / 8;
                            string strEndYear = strBYDate.Substring((nLength - 1) * 8, 8);
                            if (strEndYear != null && strEndYear != "")
                            {
                                strEndYear = strEndYear.Substring(4, 4);
                            }
                            if (strListYear.FindIndex(strYear => strYear.CompareTo(strStartYear) == 0) == -1)
                            {
                                strListYear.Add(strStartYear);
                            }
                            if (strEndYear != null && strEndYear != "")
                            {
                                if (strListYear.FindIndex(strYear => strYear.CompareTo(strEndYear) == 0) == -1)
                                {
                                    strListYear.Add(strEndYear);
                                }
                            }
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            return strListYear;
        }

        /// <summary>
        /// Returns the trimmed SocCountry parameter of the open folder.
        /// </summary>
        public string getCountryForCurrenCompany()
        {
            string strCountry = null;
            if (m_Wb != null)
            {
                strCountry = m_Wb.Param["SocCountry"];
            }
            return strCountry.Trim();
        }

        /// <summary>
        /// Short labels of the book years in order, reading BOOKYEARCOUNT (99 when unreadable),
        /// skipping empty labels and stopping at the first null one.
        /// </summary>
        public List<string> getFinancialList()
        {
            List<string> strListFinancial = new List<string>();
            int nCount = 99;
            try
            {
                nCount = Convert.ToInt32(m_Wb.Param["BOOKYEARCOUNT"]);
            }
            catch
            {

            }
            for (int i = 0; i < nCount; i++)
            {
                string strFinancial = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".SHORTLABEL"];
                if (strFinancial != null)
                {
                    if (strFinancial != "")
                    {
                        strListFinancial.Add(strFinancial);
                    }
                }
                else
                {
                    break;
                }
            }

            return strListFinancial;
        }

        /// <summary>
        /// Two comma-separated lists of account numbers returned by CheckREFPCN; in the file-based
        /// path the first lists accounts with an empty REFPCN whose number is not in the reference
        /// chart, the second accounts whose REFPCN is not in it.
        /// </summary>
        public struct InvalidREFPCN
        {
            public string strAccount;
            public string strREFPCNInvalid;
        }

        /// <summary>
        /// Checks the accounts of the open folder against a reference chart for the selected year.
        /// The year is strBookYear or, when that is empty, the year of period 1 of book year
        /// strBookYearNum, and must be four characters. SQL folders delegate to
        /// SqlSafT.checkReferencePCN; others query the chart file chosen below. Any exception ends
        /// the check and returns what was collected so far, and the elapsed ticks are written to
        /// the console.
        /// </summary>
        public InvalidREFPCN CheckREFPCN(SafTXML _saftXML, string strBookYearNum, string strBookYear)
        {
            long strTest = System.Environment.TickCount;
            InvalidREFPCN strAccountInvalid;
            strAccountInvalid.strAccount = "";
            strAccountInvalid.strREFPCNInvalid = "";
            string strREFPCN = "";
            try
            {
                if (m_Wb != null)
                {
                    SqlSafT sqlSafT = new SqlSafT();
                    // init receives the folder path and the install's Resources\Org folder; only
                    // when isSQL reports true is the SQL check used.
                    sqlSafT.init(m_Wb.Param.PathName,m_softInfo.InstallPath + "Resources\\Org");
                    if (sqlSafT.isSQL())
                    {
                        string BYSelected = null;
                        if (string.IsNullOrEmpty(strBookYear))
                        {
                            // GetParam PERDATE with PERIOD=1 returns the year of the second
                            // eight-character block of that book year's period dates.
                            BYSelected = GetParam("PERDATE", "", "BOOKYEAR=" + strBookYearNum + " and PERIOD=1");
                        }
                        else
                        {
                            BYSelected = strBookYear;
                        }
                        // A year that is not exactly four characters skips the check and leaves
                        // both lists empty.
                        if (!String.IsNullOrEmpty(BYSelected) && BYSelected.Length == 4)
                        {
                            var strResult = sqlSafT.checkReferencePCN(BYSelected);
                            strAccountInvalid.strAccount = strResult.Item1;
                            strAccountInvalid.strREFPCNInvalid = strResult.Item2;
                        }
                    }
                    else
                    {
                        string BYSelected = null;

                        // Default chart file, kept when no ACF_LUX_*.org file is found; the
                        // queries below then run against this path.
                        string strACFPath = m_softInfo.InstallPath + "Resources\\Org\\ACF_LUX_2010.org";

                        // Chart files are sorted by name, the first becomes the default, and the
                        // order is then reversed so the loop below meets later years first and
                        // takes the first one not after the selected year. With files for years A
                        // and B, A before B, a selected year at or after B uses B, one between
                        // uses A, and one before A keeps the first file.
                        string[] files = Directory.GetFiles(m_softInfo.InstallPath + "Resources\\Org\\", "ACF_LUX_*.org");
                        if (files.Length != 0)
                        {
                            System.Array.Sort(files, (x, y) => String.Compare(x, y));
                            strACFPath = files[0];
                            System.Array.Reverse(files);
                            if (string.IsNullOrEmpty(strBookYear))
                            {
                                BYSelected = GetParam("PERDATE", "", "BOOKYEAR=" + strBookYearNum + " and PERIOD=1");
                            }
                            else
                            {
                                BYSelected = strBookYear;
                            }
                            // Without a four-character year the first file in name order stays
                            // selected.
                            if (!String.IsNullOrEmpty(BYSelected) && BYSelected.Length == 4)
                            {
                                foreach (string strOrgFile in files)
                                {
                                    string strYearOrg = Path.GetFileName(strOrgFile).ToUpper();
                                    strYearOrg = strYearOrg.Replace("ACF_LUX_", "");
                                    try
                                    {
                                        // The year is the first four characters after the prefix;
                                        // a name that is not numeric there is skipped by the
                                        // catch.
                                        if (!string.IsNullOrEmpty(strYearOrg) && strYearOrg.Length >= 4)
                                        {
                                            strYearOrg = strYearOrg.Substring(0, 4);
                                            if (Convert.ToInt32(BYSelected) >= Convert.ToInt32(strYearOrg))
                                            {
                                                strACFPath = strOrgFile;
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception except)
                                    {
                                        ;
                                    }
                                }
                            }
                        }
                        // First pass: accounts whose REFPCN is empty, on index GLNUMBER1 with the
                        // scope bounds passed as written.
                        int nIndexValid = AddQuery("ACF", "ACF_REFPCN", "GLNUMBER1", "REFPCN=''", 0, "3", "3", "");
                        if (nIndexValid != 0)
                        {
                            ActivateQuery("ACF", "ACF_REFPCN");
                            MoveTop();

                            for (int j = 0; j < nIndexValid; j++)
                            {

                                string strField = GetFieldValueInTable("ACF", "NUMBER", "", "");
                                if (strField != "")
                                {
                                    // The record number is saved because the condition check and
                                    // the count query use the COM session; the query is
                                    // re-activated and moved back to this record afterwards.
                                    int nTmpRecNo = GetRecNo();
                                    // Only accounts for which the converted ISINBY[BookyearNum]
                                    // condition holds are checked.
                                    if (isValidCondition("",_saftXML.ConvertWhere("ISINBY[BookyearNum]=True","",SafTXML.CONVERTTYPE.WHERE,true)))
                                    {
                                        int nStatus = 0;
                                        // TrimEnd('0') lets "401000" match either "401000" or
                                        // "401" in the chart; the quotes in both values are
                                        // doubled for the SQL literals.
                                        string strTrimAccount = strField.TrimEnd('0');
                                        string strCount = GetSQLCount("SELECT NUMBER FROM \"" + strACFPath + "\" WHERE NUMBER='" + strField.Replace("'", "''") + "' OR NUMBER='" + strTrimAccount.Replace("'", "''") + "'");
                                        if (strCount != null && strCount != "")
                                        {
                                            try
                                            {
                                                nStatus = Convert.ToInt32(strCount);
                                            }
                                            catch
                                            {

                                            }
                                        }



                                        // A zero count, or a count that does not parse, lists the
                                        // account as missing from the chart.
                                        if (nStatus == 0)
                                        {
                                            if (strAccountInvalid.strAccount != "")
                                            {
                                                strAccountInvalid.strAccount += ", ";
                                            }
                                            strAccountInvalid.strAccount += strField;
                                        }

                                    }
                                    ActivateQuery("ACF", "ACF_REFPCN");
                                    MoveAbsolutePos(nTmpRecNo);
                                }
                                MoveNext();
                            }
                        }
                        CloseQuery("ACF-REFPCN");

                        // Second pass: accounts with a REFPCN value, checking that value against
                        // the chart and listing the account number when it is not found.
                        nIndexValid = AddQuery("ACF", "ACF_REFPCN", "GLNUMBER1", "REFPCN<>''", 0, "3", "3", "");
                        if (nIndexValid != 0)
                        {
                            ActivateQuery("ACF", "ACF_REFPCN");
                            MoveTop();

                            for (int j = 0; j < nIndexValid; j++)
                            {
                                string strAccount = GetFieldValueInTable("ACF", "NUMBER", "", "");
                                string strRefPCN = GetFieldValueInTable("ACF", "REFPCN", "", "");
                                if (!String.IsNullOrEmpty(strRefPCN) && !String.IsNullOrEmpty(strAccount))
                                {
                                    int nTmpRecNo = GetRecNo();
                                    if (isValidCondition("",_saftXML.ConvertWhere("ISINBY[BookyearNum]=True","",SafTXML.CONVERTTYPE.WHERE,true)))
                                    {
                                        int nStatus = 0;
                                        // Counts chart rows whose NUMBER equals this REFPCN, its
                                        // quotes doubled.
                                        string strCount = GetSQLCount("SELECT {static} NUMBER FROM \"" + strACFPath + "\" WHERE NUMBER='" + strRefPCN.Replace("'", "''") + "'");
                                        if (strCount != null && strCount != "")
                                        {
                                            try
                                            {
                                                nStatus = Convert.ToInt32(strCount);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        if (nStatus == 0)
                                        {
                                            if (strAccountInvalid.strREFPCNInvalid != "")
                                            {
                                                strAccountInvalid.strREFPCNInvalid += ", ";
                                            }
                                            strAccountInvalid.strREFPCNInvalid += strAccount;
                                        }
                                    }
                                    ActivateQuery("ACF", "ACF_REFPCN");
                                    MoveAbsolutePos(nTmpRecNo);
                                }
                                MoveNext();
                            }
                        }
                        CloseQuery("ACF-REFPCN");
                    }
                }
            }
            catch
            {

            }
            strTest = System.Environment.TickCount - strTest;
            Console.WriteLine("Time refpcn {0}", strTest);
            return strAccountInvalid;
        }

        /// <summary>
        /// Passes the path to the COM object; any exception, including one from a missing object,
        /// is ignored.
        /// </summary>
        public void SetSaftOpenBookYearPath(string strPath)
        {
            try
            {
                m_Wb.SaftOpenBookYearPath(strPath);
            }
            catch
            {

            }
        }

        /// <summary>
        /// One book year as returned by the lookups below: BOOKYEAR is its one-character code,
        /// PERIOD a period index as text, and for a closed book year BACKUPFOLDERNAME and
        /// BOOKYEARPATH name its archive, otherwise an empty name and the current folder path.
        /// </summary>
        public struct BookYear
        {
            public string BOOKYEAR;
            public string SHORTLABEL;
            public string PERIOD;
            public string BACKUPFOLDERNAME;
            public string BOOKYEARPATH;
        }

        /// <summary>
        /// Finds the book year whose SHORTLABEL equals strShortLabel and has a non-empty PERDATE,
        /// filling its code and paths but not PERIOD. If several match the last one wins; with no
        /// match every field of the returned value is null. When ISANA or ISASSET is "1" it also
        /// sets ACTIVEBOOKYEARPATH, ISASSET and ISANA.
        /// </summary>
        public BookYear getBookYearFromCivilYear(string strShortLabel)
        {
            BookYear by = new BookYear();

            if (m_Wb.Param["ISANA"] == "1" || m_Wb.Param["ISASSET"] == "1")
            {
                // The folder path gets a trailing backslash before the short name is appended, so
                // path "D:\Data" with short name "ABC" gives "D:\Data\ABC"; an empty path leaves
                // the flags unchanged.
                ACTIVEBOOKYEARPATH = m_Wb.Param.PathName; 
                if (ACTIVEBOOKYEARPATH != "")
                {
                    if (ACTIVEBOOKYEARPATH.ElementAt(ACTIVEBOOKYEARPATH.Length - 1) != '\\')
                    {
                        ACTIVEBOOKYEARPATH += "\\";
                    }
                    ACTIVEBOOKYEARPATH += m_Wb.Param.ShortName;

                    ISASSET = m_Wb.Param["ISASSET"].Trim() == "1";
                    ISANA = m_Wb.Param["ISANA"].Trim() == "1";
                }
            }

            int nCount = 0;
            // Unlike the other loops, a missing or unreadable BOOKYEARCOUNT gives 0 here, so no
            // book year is examined.
            string strValue = m_Wb.Param["BOOKYEARCOUNT"];
            if (strValue != null && strValue != "")
            {
                try
                {
                    nCount = Convert.ToInt32(strValue);
                }
                catch
                { }
            }

            for (int i = 0; i < nCount; i++)
            {
                string strFinancial = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".SHORTLABEL"];
                string strByDate = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".PERDATE"];
                bool bClosed = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + "STATUS"].CompareTo("Closed") == 0;
                if ((strFinancial != null && strFinancial.CompareTo(strShortLabel) == 0) && (strByDate != null && strByDate != ""))
                {
                    by.SHORTLABEL = strFinancial;
                    // The code is the character at position i + 1 of 0-9A-Z: the first book year
                    // (i = 0) is "1" and the tenth is "A", the same letters GetParam maps back to
                    // 10 and above.
                    const string strBY = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                    by.BOOKYEAR = strBY.Substring(i + 1, 1);
                    try
                    {
                        // Closed book years take their archive name and path; others use the
                        // current folder path. A failure while reading the status leaves both
                        // fields unset.
                        if (m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
                        {
                            by.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".NAMEARCH"];
                            by.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".PATHARCH"];
                        }
                        else
                        {
                            by.BACKUPFOLDERNAME = "";
                            by.BOOKYEARPATH = m_Wb.Param.PathName;
                        }

                    }
                    catch
                    {

                    }
                }

            }

            return by;
        }
        /// <summary>
        /// Lists the book years touching calendar year strYear through their PERDATE blocks. A book
        /// year holding block "0101&lt;year&gt;" gets an entry whose PERIOD is that block's index;
        /// one holding "3112&lt;year&gt;" gets an entry with PERIOD 99, or else the last
        /// "0112&lt;year&gt;" block gives an entry with its index, so a book year can appear twice.
        /// After a start is found, later book years with the year in a block's year position are
        /// added without a PERIOD. An empty or null short label stops the search.
        /// </summary>
        public List<BookYear> getBookYearListFromCivilYear(string strYear)
        {
            List<BookYear> strListBY = new List<BookYear>();

            int nCount = 99;
            try
            {
                nCount = Convert.ToInt32(m_Wb.Param["BOOKYEARCOUNT"]);
            }
            catch
            {

            }
            if (m_Wb.Param["ISANA"] == "1" || m_Wb.Param["ISASSET"] == "1")
            {
                ACTIVEBOOKYEARPATH = m_Wb.Param.PathName;
                if (ACTIVEBOOKYEARPATH != "")
                {
                    if (ACTIVEBOOKYEARPATH.ElementAt(ACTIVEBOOKYEARPATH.Length - 1) != '\\')
                    {
                        ACTIVEBOOKYEARPATH += "\\";
                    }
                    ACTIVEBOOKYEARPATH += m_Wb.Param.ShortName;

                    ISASSET = m_Wb.Param["ISASSET"].Trim() == "1";
                    ISANA = m_Wb.Param["ISANA"].Trim() == "1";
                }
            }
            // For year Y these are "0101Y", "3112Y" and "0112Y", each compared with the
            // eight-character blocks.
            string strFirst = "0101" + strYear;
            string strEnd = "3112" + strYear;
            string strClosedEnd = "0112" + strYear;
            bool foundValidBY = false;
            for (int i = 0; i < nCount; i++)
            {
                string strByDate = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".PERDATE"];
                if (strByDate != null && strByDate != "")
                {
                    int nLength = strByDate.Length;
                    bool bLastIsNotClosed = true;
                    int nIndexStart = strByDate.IndexOf(strFirst);
                    int nIndexEnd = strByDate.IndexOf(strEnd);
                    if (nIndexEnd == -1)
                    {
                        nIndexEnd = strByDate.LastIndexOf(strClosedEnd);
                        bLastIsNotClosed = false;
                    }
                    if (nIndexStart != -1)
                    {
                        foundValidBY = true;
                        string strFinancial = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".SHORTLABEL"];
                        if (strFinancial != null)
                        {
                            if (strFinancial != "")
                            {
                                BookYear by = new BookYear();
                                by.SHORTLABEL = strFinancial;
                                const string strBY = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                                by.BOOKYEAR = strBY.Substring(i + 1, 1);
                                int nIdxPeriod = 0;
                                try
                                {
                                    if (nIndexStart != 0)
                                    {
                                        // The block index is the character offset divided by 8:
                                        // "0101<year>" at offset 24 gives PERIOD "3", and at
                                        // offset 0 gives "0".
                                        nIdxPeriod = Convert.ToInt32(nIndexStart / 8);
                                    }
                                    by.PERIOD = nIdxPeriod.ToString();
                                    if (m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
                                    {
                                        by.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".NAMEARCH"];
                                        by.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".PATHARCH"];
                                    }
                                    else
                                    {
                                        by.BACKUPFOLDERNAME = "";
                                        by.BOOKYEARPATH = m_Wb.Param.PathName;
                                    }

                                    strListBY.Add(by);
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (nIndexEnd != -1)
                    {
                        string strFinancial = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".SHORTLABEL"];
                        if (strFinancial != null)
                        {
                            if (strFinancial != "")
                            {
                                BookYear by = new BookYear();
                                by.SHORTLABEL = strFinancial;
                                const string strBY = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                                by.BOOKYEAR = strBY.Substring(i + 1, 1);
                                int nIdxPeriod = 0;
                                try
                                {
                                    if (bLastIsNotClosed)
                                    {
                                        // A "3112<year>" block sets PERIOD to 99; a "0112<year>"
                                        // block gives its own index instead, offset 88 giving 11.
                                        nIdxPeriod = 99;
                                    }
                                    else
                                    {
                                        nIdxPeriod = Convert.ToInt32(nIndexEnd / 8);
                                    }
                                    by.PERIOD = nIdxPeriod.ToString();
                                    if (m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
                                    {
                                        by.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".NAMEARCH"];
                                        by.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".PATHARCH"];
                                    }
                                    else
                                    {
                                        by.BACKUPFOLDERNAME = "";
                                        by.BOOKYEARPATH = m_Wb.Param.PathName;
                                    }

                                    strListBY.Add(by);
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (foundValidBY)
                    {
                        // The year must sit at offset 4 of a block, its year position, so a match
                        // inside the day and month digits is not taken; a -1 from IndexOf gives -1
                        // modulo 8 and is rejected.
                        int nIndex = strByDate.IndexOf(strYear);
                        if (nIndex % 8 == 4)
                        {

                            string strFinancial = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".SHORTLABEL"];
                            if (strFinancial != null)
                            {
                                if (strFinancial != "")
                                {
                                    BookYear by = new BookYear();
                                    by.SHORTLABEL = strFinancial;
                                    const string strBY = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                                    by.BOOKYEAR = strBY.Substring(i + 1, 1);
                                    if (m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
                                    {
                                        by.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".NAMEARCH"];
                                        by.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (i + 1).ToString() + ".PATHARCH"];
                                    }
                                    else
                                    {
                                        by.BACKUPFOLDERNAME = "";
                                        by.BOOKYEARPATH = m_Wb.Param.PathName;
                                    }
                                    strListBY.Add(by);
                                }
                            }
                        }

                    }
                }

            }

            return strListBY;
        }


        /// <summary>
        /// Maps the current book-year number to its one-character code: 1 gives "1" and 11 gives
        /// "B".
        /// </summary>
        public string getBookYear()
        {
            if (m_Wb != null)
            {
                const string strBY = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                return strBY.Substring(m_Wb.Param.CurrentBookYearNumber, 1);
            }
            return "";
        }

        public Int16 getBookYearCount()
        {
            if (m_Wb != null)
            {
                return m_Wb.BookYear.Count;
            }
            return 0;
        }
        public Int16 getCurrentBookYearAsNumber()
        {
            if (m_Wb != null)
            {
                return m_Wb.Param.CurrentBookYearNumber;
            }
            return 0;
        }

        /// <summary>
        /// Creates a new parameter reader on each call, replacing the previous one, and reads the
        /// XML for the given paths and country code. Must run before XMLPARAMETERS lookups and
        /// initWBCSQLObject.
        /// </summary>
        public void LoadParamXML(string strZALRINEXPath, string strFAIAApplicationPath, string strCountryCode)
        {
            m_ZALRINEXBalance = new ZALRINEXBalanceInternalXML();
            m_ZALRINEXBalance.ReadParamXML(strZALRINEXPath, strFAIAApplicationPath, strCountryCode);
        }

        /// <summary>
        /// Splits at any of the separator characters, keeping each separator as its own entry, but
        /// never at the '-' of "-&gt;". "ACT-&gt;DEBIT-ACT-&gt;CREDIT" gives "ACT-&gt;DEBIT", "-"
        /// and "ACT-&gt;CREDIT"; "+A" gives "", "+" and "A"; a string with no separator is returned
        /// as one entry, and a trailing separator adds no empty entry after it.
        /// </summary>
        private string[] SplitStringWithSeparator(string strToSplit, char[] Separator)
        {
            List<string> strList = new List<string>();
            int nIdx = 0;
            int nStart = 0;
            do
            {
                nIdx = strToSplit.IndexOfAny(Separator,nIdx);
                if (nIdx != -1)
                {
                    if (strToSplit.Substring(nIdx, 1) == "-" && nIdx+1 < strToSplit.Length)
                    {
                        if (strToSplit.Substring(nIdx, 2) == "->")
                        {
                            // The continue goes to the loop test without moving nStart, so the
                            // skipped "->" stays inside the current piece.
                            nIdx++;
                            continue;
                        }
                    }
                    strList.Add(strToSplit.Substring(nStart, nIdx - nStart));
                    strList.Add(strToSplit.Substring(nIdx, 1));
                    nIdx++;
                }
                else
                {
                    if (nStart == 0)
                    {
                        strList.Add(strToSplit);
                    }
                    else
                    {
                        strList.Add(strToSplit.Substring(nStart));
                    }
                }
                nStart = nIdx;
            } while (nIdx != -1 && nIdx < strToSplit.Length);
            return strList.ToArray();
        }

        /// <summary>
        /// Reads ObdalinPath under the last subkey of the ObdaLin key, trying the 32-bit view
        /// under Wow6432Node when the native key is absent. Defaults to "c:\Obdalin".
        /// </summary>
        public string GetZALRINEXApplicationPath()
        {
            string strRes = "c:\\Obdalin";

            RegistryKey OurKey = null;
            string strKey = "Software\\Obdalin\\Obdalin";

            try
            {
                OurKey = Registry.LocalMachine.OpenSubKey(strKey);
            }
            catch
            {

            }
            if (OurKey == null)
            {
                try
                {
                    strKey = "Software\\Wow6432Node\\Obdalin\\Obdalin";
                    OurKey = Registry.LocalMachine.OpenSubKey(strKey);
                }
                catch
                {

                }
            }
            if (OurKey != null )
            {
                if (OurKey.SubKeyCount > 0)
                {
                    string[] strArchSubKey = OurKey.GetSubKeyNames();
                    if (strArchSubKey != null)
                    {
                        // The subkey used is the last name in the array GetSubKeyNames returns.
                        string strKeyName = strArchSubKey[(strArchSubKey.Length - 1)];
                        if (strKeyName != null && strKeyName != "")
                        {
                            // GetValue returns the same default path when the value is absent, and
                            // an empty value also keeps the default.
                            string strValue = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\" + strKey + "\\" + strKeyName, "ObdalinPath", "c:\\Obdalin");
                            if (strValue != null && strValue != "")
                            {
                                strRes = strValue;
                            }
                        }
                    }
                }
            }
            return strRes;
        }

        /// <summary>
        /// A folder counts as SQL when a file named folder.data exists in its path; false without a
        /// COM object or on any error.
        /// </summary>
        public bool isSQLFolder()
        {
            try
            {
                if (m_Wb != null)
                {
                    return File.Exists(Path.Combine(m_Wb.Param.PathName, "folder.data"));
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Must run after LoadParamXML, because it reads the account types from m_ZALRINEXBalance.
        /// </summary>
        public void initWBCSQLObject(List<SafTType> saftTypes)
        {
            if (isSQLFolder())
            {
                // Builds a new SqlSafT on each call, sharing brideVio from Init, then loads the
                // account types from the XML parameters and the given saftTypes; nothing happens
                // for non-SQL folders.
                sqlSafT = new SqlSafT();
                sqlSafT.initObdaLinDatabase(brideVio);
                sqlSafT.initSaftAccountType(m_ZALRINEXBalance.AccountTypeSaft);
                sqlSafT.initSaftType(saftTypes);
            }
        }

        /// <summary>
        /// Installation folder and version text of the accounting program, read from the registry
        /// and from the file version of its executable.
        /// </summary>
        public class SoftwareInfo
        {
            private string sstrCompanyName;
            private string sstrSoftwareID;
            private string sstrSoftwareVersion;
            private string m_strInstallPath = "";

            public string strCompanyName
            {
                get { return sstrCompanyName; }
                set { sstrCompanyName = value; }
            }
            public string strSoftwareID
            {
                get { return sstrSoftwareID; }
                set { sstrSoftwareID = value; }
            }
            public string strSoftwareVersion
            {
                get { return sstrSoftwareVersion; }
                set { sstrSoftwareVersion = value; }
            }
            public string InstallPath
            {
                get { return m_strInstallPath; }
                set { m_strInstallPath = value; }
            }

            /// <summary>
            /// Looks for the installation folder under the user's MainPath value, then the machine
            /// Directory value in the native and then the 32-bit registry view, adding a trailing
            /// backslash. InstallPath is stored before the version read, so it stays set even when
            /// that read fails and false is returned. The version joins the executable's file
            /// version and this assembly's with "_", and a last dotted part of four characters
            /// loses its first one: "X.Y_A.B.1234" becomes "X.Y_A.B.234". Returns false when no
            /// path was found.
            /// </summary>
            public bool Init()
            {
                string strPath = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VB and VBA Program Settings\\Obdalin\\Installation", "MainPath", "");
                if (string.IsNullOrEmpty(strPath))
                {
                    strPath = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Obdalin\\Obdalin", "Directory", "");
                }
                if (string.IsNullOrEmpty(strPath))
                {
                    strPath = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Wow6432Node\\Obdalin\\Obdalin", "Directory", "");
                }
                if (strPath != null)
                {
                    if (!strPath.EndsWith("\\"))
                    {
                        strPath += "\\";
                    }
                    InstallPath = strPath;
                    strPath += "Obdalin.exe";
                    FileVersionInfo versionInfo = null;
                    try
                    {
                        versionInfo = FileVersionInfo.GetVersionInfo(strPath);
                        strCompanyName = versionInfo.CompanyName;
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        FileVersionInfo appVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                        string strAppVersion = appVersionInfo.FileVersion;
                        strSoftwareVersion = versionInfo.FileVersion + "_" + strAppVersion;
                    }
                    catch
                    {
                        Log.LogTime("Impossible to get information from obdalin.exe path : " + strPath);
                        return false;
                    }
                    int nIdx = strSoftwareVersion.LastIndexOf('.');
                    if (nIdx != -1)
                    {
                        string strBuild = strSoftwareVersion.Substring(nIdx + 1);
                        if (strBuild != null && strBuild != "")
                        {
                            if (strBuild.Length == 4)
                            {
                                strBuild = strBuild.Substring(1);
                                strSoftwareVersion = strSoftwareVersion.Substring(0, nIdx) + "." + strBuild;
                            }
                        }
                    }
                    strSoftwareID = versionInfo.ProductName;
                    return true;
                }
                return false;
            }
        }
    }
}
