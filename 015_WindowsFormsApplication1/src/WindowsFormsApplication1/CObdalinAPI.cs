/*
 * Connects to a COM accounting engine for one export run. It opens folders and book years, runs
 * named queries and walks their records. It also evaluates a small text language of field lookups,
 * conditions and arithmetic against the current record. GetFieldValueInTable and isValidCondition
 * call each other: conditions read field values, and field expressions carry conditions.
 * isValidCondition splits text with getConditions, turns each term into "True" or "False", then
 * folds the list in GetResultFromCondition. ExecuteSaftAction changes shared state (collected
 * record numbers, saved field values, balance totals) that later lookups read; Init must run
 * before anything else, InitSoftInformation before install-path lookups, and LoadParamXML before
 * XMLPARAMETERS lookups or initWBCSQLObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using Obdalin.Database;
using Obdalin.Database.Core.Sql;
using Obdalin.Database.Core.Sql.SafT;
using SaftExport;
using FensaRia;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Obdalin;
using System.Globalization;

namespace WindowsFormsApplication1
{
  /// <summary>
  /// Wraps the ObdaLin COM object for one export and keeps its state: the active query, collected
  /// record numbers, saved field values and balance totals. Most members return null, "", 0 or -1
  /// when no connection was made, instead of throwing.
  /// </summary>
  internal class CObdalinAPI
  {
    /// <summary>
    /// One book year as returned by getBookYearFromCivilYear and getBookYearListFromCivilYear.
    /// BOOKYEAR is a single character taken from the book year's index ("1" for the first, "A" for
    /// the tenth). PERIOD is only filled by the list method. BOOKYEARPATH and BACKUPFOLDERNAME
    /// point at the archive when the book year's STATUS is CLOSED, and at the live folder path
    /// otherwise.
    /// </summary>
    public struct BookYear
    {
      public string BOOKYEAR;
      public string SHORTLABEL;
      public string PERIOD;
      public string BACKUPFOLDERNAME;
      public string BOOKYEARPATH;
    };

    /// <summary>
    /// Owner window for the error dialog that GetSQLCount and GetSQLResult show on their first COM
    /// failure.
    /// </summary>
    public FAIA.Form1   m_ParentForm;

    /// <summary>
    /// Identity of the installed accounting software used in the export: company and product name
    /// from Obdalin.exe, and a version string that also carries this tool's version.
    /// </summary>
    public class SoftwareInfo
    {
      private string          sstrCompanyName;
      private string          sstrSoftwareID;
      private string          sstrSoftwareVersion;
      private string          m_strInstallPath = "";

      public string strCompanyName
      {
        get
        {
          return sstrCompanyName;
        }
        set
        {
          sstrCompanyName = value;
        }
      }
      public string strSoftwareID
      {
        get
        {
          return sstrSoftwareID;
        }
        set
        {
          sstrSoftwareID = value;
        }
      }
      public string strSoftwareVersion
      {
        get
        {
          return sstrSoftwareVersion;
        }
        set
        {
          sstrSoftwareVersion = value;
        }
      }

      public string InstallPath
      {
        get
        {
          return m_strInstallPath;
        }
        set
        {
          m_strInstallPath = value;
        }
      }

      /// <summary>
      /// Finds the install folder by trying three registry locations in turn; the first non-empty
      /// value wins. It then reads the version resources of Obdalin.exe in that folder. Returns
      /// false when no location gives a value or when the executable's version information cannot
      /// be read. On success InstallPath ends with a backslash, which the Resources\Org paths
      /// elsewhere in the class rely on.
      /// </summary>
      public bool Init()
      {
        // Registry.GetValue returns null when the key is absent and the "" default when only the
        // value is missing, so IsNullOrEmpty treats both cases as "try the next location".
        string strPath = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\VB and VBA Program Settings\Obdalin\Installation", "MainPath", "");
        if (String.IsNullOrEmpty(strPath))
          strPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Obdalin\Obdalin", "Directory", "");
        if (String.IsNullOrEmpty(strPath))
          strPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\Obdalin\Obdalin", "Directory", "");

        // Only a null from the last lookup ends here. An empty string still goes on, becomes
        // "\Obdalin.exe", and fails inside the try, so the result is still false.
        if (strPath != null)
        {
          if (!strPath.EndsWith(@"\"))
            strPath += @"\";
          InstallPath = strPath;
          strPath += "Obdalin.exe";
          FileVersionInfo info = null;
          try
          {
            info = FileVersionInfo.GetVersionInfo(strPath);
            strCompanyName = info.CompanyName;

            // The version of this running assembly is put after an underscore, so the stored
            // version string identifies both programs at once.
            string strProductVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            //so we can know which version of faia created zalrinex in obdalin logs
            strSoftwareVersion = info.FileVersion+ "_"+ strProductVersion;
          }
          catch
          {
            Log.LogTime("Impossible to get information from obdalin.exe path : " + strPath);
            return false;
          }
          // If the text after the last dot is exactly four characters long, its first character is
          // dropped: a last part of 1234 becomes 234. The last dot always falls inside this tool's
          // own version, because that version is appended after the engine's.
          int lastPoint = strSoftwareVersion.LastIndexOf('.');
          if (lastPoint != -1)
          {
            string strLast = strSoftwareVersion.Substring(lastPoint + 1);
            if (strLast != null && strLast != "" && strLast.Length == 4)
            {
              strLast = strLast.Substring(1);
              strSoftwareVersion = strSoftwareVersion.Substring(0, lastPoint) + "." + strLast;
            }

          }
          // info is non-null here, because any failure to read it already returned false in the
          // catch.
          strSoftwareID = info.ProductName;
          return true;
        }


        return false;
      }
    };


    /// <summary>
    /// COM engine created by Init. It stays null until Init succeeds, and most members check it
    /// before any call.
    /// </summary>
    private SolnoMex.ObdalinObject64 m_Wb;
    private SoftwareInfo m_softInfo;

    /// <summary>
    /// When set, SELECTIONSTARTDATE and SELECTIONENDDATE in GetParam return the whole calendar year
    /// of the book year instead of its real first and last dates.
    /// </summary>
    private bool  m_bIsCivilYear = false;
    /// <summary>
    /// Set by the getBookYear* methods only when the folder's ISANA or ISASSET parameter is "1". It
    /// is built as PathName plus a backslash plus ShortName.
    /// </summary>
    private string strACTIVEBOOKYEARPATH = "";
    private bool bISASSET = false;
    private bool bISANA = false;
    /// <summary>
    /// Created by LoadParamXML. XMLPARAMETERS lookups in GetFieldValueInTable and initWBCSQLObject
    /// dereference it, so LoadParamXML must be called before them.
    /// </summary>
    private ZALRINEXBalanceInternalXML m_ZALRINEXBalance;
    public SqlSafT sqlSafT;
    private List<DB> m_DB;
    private string savedAlias;
    /// <summary>
    /// Created in Init and passed to initFolderDataBase; initWBCSQLObject hands the same instance
    /// to SqlSafT, so Init has to run first.
    /// </summary>
    private BrideVio brideVio;
    public bool ISANA
    {
      get
      {
        return bISANA;
      }
      set
      {
        bISANA = value;
      }
    }
    public bool ISASSET
    {
      get
      {
        return bISASSET;
      }
      set
      {
        bISASSET = value;
      }
    }
    public string ACTIVEBOOKYEARPATH
    {
      get
      {
        return strACTIVEBOOKYEARPATH;
      }
      set
      {
        strACTIVEBOOKYEARPATH = value;
      }
    }
    /// <summary>
    /// Filled by SAVE actions. When a field reads as null or blank, GetFieldValueInTable falls back
    /// to the value stored here under the same name.
    /// </summary>
    List<FieldToSave>     m_FieldToSave = new List<FieldToSave>();
    /// <summary>
    /// Running totals built by SumValue and zeroed by INIT(BALANCE). Credit totals collect negative
    /// amounts and debit totals collect zero or positive ones, so debit plus credit is the net
    /// balance.
    /// </summary>
    decimal               m_lOPENINGDEBIT = 0;
    decimal               m_lOPENINGCREDIT = 0;
    decimal               m_lCLOSINGDEBIT = 0;
    decimal               m_lCLOSINGCREDIT = 0;
    /// <summary>
    /// Record numbers of the active query, collected by FILL(ROWID). They are read back through
    /// [ROWID] tokens in conditions and through "IN [ROWID]" tests.
    /// </summary>
    List<string>          m_ThreadedRowID = new List<string>();

    /// <summary>
    /// Static, so the "Impossible to get information" dialog appears at most once per process,
    /// across all instances.
    /// </summary>
    private static bool   bFirstShow = true;

    public bool CivilYear
    {
      get
      {
        return m_bIsCivilYear;
      }
      set
      {
        m_bIsCivilYear = value;
      }
    }

    /// <summary>
    /// A field name as written in the SAVE action (upper-cased by ExecuteSaftAction), paired with
    /// its text value on the record that was current when the action ran.
    /// </summary>
    private struct FieldToSave
    {
      public string strFieldName;
      public string strFieldValue;
    };
    private string m_strStartYear;
    public string STARTBOOKYEAR
    {
      get
      {
        return m_strStartYear;
      }
      set
      {
        m_strStartYear = value;
      }
    }
    private string m_strEndYear;
    public string ENDBOOKYEAR
    {
      get
      {
        return m_strEndYear;
      }
      set
      {
        m_strEndYear = value;
      }
    }
    private string m_strPeriod;
    private string m_strEndPeriod;

    public string STARTPERIOD
    {
      get
      {
        return m_strPeriod;
      }
      // Pads a one-character period to two characters, so "3" becomes "03". Assigning null throws
      // at the Length check.
      set {
        m_strPeriod = value;
        if (m_strPeriod.Length == 1)
          m_strPeriod = "0" + m_strPeriod;
      }
    }
    public string ENDPERIOD
    {
      get {
        return m_strEndPeriod;
      }
      // Same two-character padding as STARTPERIOD.
      set {
        m_strEndPeriod = value;
        if (m_strEndPeriod.Length == 1)
          m_strEndPeriod = "0" + m_strEndPeriod;
      }
    }

    internal List<string> ListThreadedRowID
    {
      get {
        return m_ThreadedRowID;
      }
      // Replaces the list object itself, so later FILL and CLEAR actions work on the list passed
      // in here.
      set {
        m_ThreadedRowID = value;
      }
    }

    /// <summary>
    /// Builds a quoted, comma-separated list for an SQL IN clause: record numbers 5 and 9 give
    /// "'5', '9'". An empty list gives "''", so the IN clause still has one item.
    /// </summary>
    public string getThreadedRowToString()
    {
      string strRet = "";

      for (int index = 0; index < m_ThreadedRowID.Count(); index++)
      {
        if (strRet != "")
        {
          strRet += ", ";
        }
        strRet += '\'' + m_ThreadedRowID[index] + '\'';
      }

      if (strRet == "")
        strRet = "''";
      return strRet;
    }
    /// <summary>
    /// Runs comma-separated actions of the form NAME(PARAM), with an optional IF condition.
    /// CLEAR(ROWID) and CLEAR(SAVEDFIELD) empty the stored lists. FILL(ROWID) adds the current
    /// record number. INIT(BALANCE) zeroes the totals. SAVE(F1;F2) IF cond stores field values from
    /// the current record. An entry without both parentheses is ignored, and so is an unknown
    /// action name.
    /// </summary>
    public void ExecuteSaftAction(string strSaftAction)
    {
      String[] listSaftActions = { "," };
      // The whole text is upper-cased before splitting, so field names, parameters and condition
      // literals are all compared in upper case. A comma anywhere, even inside a condition, starts
      // a new action.
      var splitted = strSaftAction.ToUpper().Split(listSaftActions, StringSplitOptions.RemoveEmptyEntries);

      for (int indexActions = 0; indexActions < splitted.Length; indexActions++)
      {
        int nPos = splitted[indexActions].IndexOf("(");
        if (nPos != -1)
        {
          string strActionName = splitted[indexActions].Substring(0, nPos).Trim();
          if (strActionName != null && strActionName != "")
          {

            int nEndPos = splitted[indexActions].IndexOf(")", nPos + 1);
            if (nEndPos != -1)
            {
              // Takes the text between the first "(" and the next ")". For "FILL(ROWID) IF X=1"
              // this is "ROWID".
              string strActionParam = splitted[indexActions].Substring(nPos + 1, nEndPos - nPos - 1);
              switch (strActionName.ToUpper())
              {
                case "CLEAR":
                  {
                    switch (strActionParam.ToUpper())
                    {
                      case "ROWID":
                        m_ThreadedRowID.Clear();
                        break; 
                      case "SAVEDFIELD":
                        m_FieldToSave.Clear();
                        break; 
                    }
                }
                break;
                case "FILL":
                  {
                    if (strActionParam.ToUpper() == "ROWID")
                    {
                      bool bValid = true;
                      // The search for IF starts at the closing parenthesis. The condition begins
                      // three characters after it, which skips "IF ". So "FILL(ROWID) IF AMOUNT>0"
                      // checks "AMOUNT>0" against the current record, with no table prefix.
                      int nCondIndex = splitted[indexActions].IndexOf("IF", nEndPos);
                      if (nCondIndex != -1)
                      {
                        var strCond = splitted[indexActions].Substring(nCondIndex+3);
                        if (strCond != null && strCond !="")
                        {
                          bValid = isValidCondition("", strCond);
                        }
                      }
                      if (bValid)
                        m_ThreadedRowID.Add(GetRecNo().ToString());
                    }
               
                }
                break;
                // Zeroing all four totals makes getDebitOrCredit call SumValue again on the next
                // opening or closing request.
                case "INIT":
                  if (strActionParam.ToUpper() == "BALANCE")
                  {
                    m_lCLOSINGCREDIT = 0;
                    m_lCLOSINGDEBIT = 0;
                    m_lOPENINGCREDIT = 0;
                    m_lOPENINGDEBIT = 0;
                  }
                  break;
                case "SAVE":
                  {
                    // SAVE only acts when " IF" is present. Without it, nothing is cleared and
                    // nothing is saved. The old list is cleared before the condition is checked,
                    // so a false condition leaves the list empty.
                    if (splitted[indexActions].ToUpper().IndexOf(" IF") != -1)
                    { 
                      m_FieldToSave.Clear();
                      string[] conditions = { " IF" };
                      var listConditions = splitted[indexActions].ToUpper().Split(conditions, StringSplitOptions.RemoveEmptyEntries);
                      // A single piece means nothing follows " IF", and the fields are saved
                      // without a check. Otherwise the second piece is evaluated as a condition on
                      // the current record.
                      if (listConditions.Length <= 1 || isValidCondition("", listConditions[1]))
                      {
                        //fill list of fields to save and their value
                        nPos = listConditions[0].IndexOf("(");
                        if (nPos != -1)
                        {
                          if (strActionName != null && strActionName != "")
                          {

                            int nEndIndex = listConditions[0].IndexOf(")", nPos + 1);
                            if (nEndIndex != -1)
                            {
                              string[] listFields = { ";" };
                              // Field names are separated by ';' because commas already split the
                              // actions. "SAVE(A;B) IF X=1" saves A and B.
                              var fields = listConditions[0].Substring(nPos + 1, nEndIndex - nPos - 1).ToUpper().Split(listFields, StringSplitOptions.RemoveEmptyEntries);
                              for (int indexField = 0; indexField < fields.Length; indexField++)
                              {
                                FieldToSave field = new FieldToSave();
                                field.strFieldName = fields[indexField];
                                // Each value is read from the current record through the default
                                // branch of GetFieldValueInTable, with an empty table name and no
                                // condition.
                                field.strFieldValue = GetFieldValueInTable("", fields[indexField], "", "");
                                m_FieldToSave.Add(field);
                              }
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

    public SoftwareInfo getSoftwareInfo()
    {
      return m_softInfo;
    }
    /// <summary>
    /// Replaces the stored SoftwareInfo. Until this has run, getSoftwareInfo returns null, and
    /// every path built from InstallPath (Resources\Org lookups, CheckREFPCN) fails.
    /// </summary>
    public bool InitSoftInformation()
    {
      m_softInfo = new SoftwareInfo();
      return m_softInfo.Init();
    }
    /// <summary>
    /// Returns a ObdaLin parameter, or null without a connection or when the lookup fails.
    /// strWhere may carry BOOKYEAR=, PERIOD= and INDICE= terms. A one-letter book year maps from
    /// 'A' to 10, so "BOOKYEAR='C'" selects book year 12. Names other than the special cases are
    /// passed to Param unchanged.
    /// </summary>
    public string GetParam(string strParam, string strCondition = "", string strWhere = "")
    {
      if (m_Wb != null)
      {
        int nZonanaIndex = -1;
        // The where text is split by ZALRINEXObject.getConditions, not by this class's own
        // getConditions. Only terms containing BOOKYEAR, PERIOD or INDICE followed by "=" are
        // read.
        List<string> listConditions = new ZALRINEXObject().getConditions(strWhere);
        string strPeriod = null;
        string strBookyear = null;
        if (listConditions != null)
        {
          for (int indexConditions = 0; indexConditions < listConditions.Count; indexConditions++)
          {
            // A term containing BOOKYEAR is never examined for PERIOD or INDICE, because those
            // checks sit in the else branches.
            int nPos = listConditions[indexConditions].ToUpper().IndexOf("BOOKYEAR");//because we can get information like : BOOKYEAR(A - 1).DATE
            if (nPos != -1)
            {
              nPos = listConditions[indexConditions].ToUpper().IndexOf("=", nPos);
              if (nPos != -1 && (nPos + 1) < listConditions[indexConditions].Length)
              {
                strBookyear = listConditions[indexConditions].Substring(nPos + 1).Trim();
                strBookyear = strBookyear.Replace("'", "");
                // Only a single upper-case letter is translated. Digits pass through unchanged, so
                // "BOOKYEAR=3" gives "3" and "BOOKYEAR=B" gives "11".
                if ((strBookyear.Length == 1 && (strBookyear[0] >= 'A' && strBookyear[0] <= 'Z')))
                {
                  int nValue = Convert.ToInt32(strBookyear[0] - 'A') + 10;
                  strBookyear = nValue.ToString();
                }
              }
            }
            else {

              // PERIOD can appear anywhere in the term. "PERIOD=1" gives "1" once the quotes are
              // stripped.
              nPos = listConditions[indexConditions].ToUpper().IndexOf("PERIOD");
              if (nPos != -1 && (nPos + 1) < listConditions[indexConditions].Length)
              {
                nPos = listConditions[indexConditions].ToUpper().IndexOf("=", nPos);
                if (nPos != -1 && (nPos + 1) < listConditions[indexConditions].Length)
                {
                  strPeriod = listConditions[indexConditions].Substring(nPos + 1).Trim();
                  strPeriod = strPeriod.Replace("'", "");
                }
              }
              else {
                nPos = listConditions[indexConditions].ToUpper().IndexOf("INDICE");
                if (nPos != -1)
                {
                  nPos = listConditions[indexConditions].ToUpper().IndexOf("=", nPos);
                  if (nPos != -1 && (nPos + 1) < listConditions[indexConditions].Length)
                  {
                    // INDICE selects an analytical section. A value that does not convert leaves
                    // nZonanaIndex at -1, which fails the range checks below.
                    string strIndice = listConditions[indexConditions].ToUpper().Substring(nPos + 1);
                    if (strIndice != null && strIndice != "")
                    {
                      strIndice = strIndice.Replace("'", "");
                      try
                      {
                        nZonanaIndex = Convert.ToInt32(strIndice.Trim());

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
        switch (strParam.ToUpper())
        {
          case "ZONANATYPE": //zonana_type
            {
              // Accepts indices from 0 up to and including SectionsCount.
              if (nZonanaIndex >= 0 && nZonanaIndex <= m_Wb.Analytical.SectionsCount)
              {
                return m_Wb.Analytical.SectionType((short)nZonanaIndex).ToString();
              }
            }
            break;
          // PERDATE is read as consecutive 8-character chunks, one per period, and the last four
          // characters of the chunk for the requested period are returned. For period 2,
          // characters 16 to 23 are read and 20 to 23 returned. When the string is not longer than
          // the end of that chunk, the last four characters of the whole string are returned
          // instead.
          case "PERDATE":
            if (strPeriod != null && strBookyear != null)
            {
              string strLine = m_Wb.Param["BOOKYEAR" + strBookyear + "." + strParam];
              if (strLine != null && strLine != "")
              {
                try
                {
                  int nPeriod = Convert.ToInt32(strPeriod);
                  if (nPeriod >= 0 && nPeriod <= 99)
                  {
                    // The strict comparison sends a string that ends exactly at this chunk to the
                    // else branch. That branch returns the same four characters.
                    if ((nPeriod + 1) * 8 < strLine.Length)
                    {
                      string strDateinterval = strLine.Substring(nPeriod * 8, 8);
                      if (strDateinterval.Length != 8)
                        break;
                      return strDateinterval.Substring(4, 4);
                    }
                    else
                    {
                      return strLine.Substring(strLine.Length - 4, 4);
                    }
                  }
                }
                catch
                {
                }
              }
            }
            break;
          // The first 8-character chunk is read as day, month and year, and is returned as
          // year/month/day. In civil-year mode only the year is kept, with /01/01 after it. A
          // string shorter than 8 characters gives null.
          case "SELECTIONSTARTDATE":
            {
              if (strBookyear != null)
              {
                string strLine = m_Wb.Param["BOOKYEAR" + strBookyear + ".PERDATE"];
                if (strLine != null && strLine != "")
                {
                  if (m_bIsCivilYear)
                  {
                    if (strLine.Length < 8)
                      break;
                    return strLine.Substring(4, 4) + "/01/01";
                  }
                  else
                  {
                    if (strLine.Length < 8)
                      break;
                    strLine = strLine.Substring(0, 8);
                    return strLine.Substring(4, 4) + "/" + strLine.Substring(2, 2) + "/" + strLine.Substring(0, 2);
                  }
                }
              }
            }
            break;
          // Mirrors SELECTIONSTARTDATE, using the last 8 characters of PERDATE. Civil-year mode
          // appends /12/31 to that chunk's year.
          case "SELECTIONENDDATE":
            {
              if (strBookyear != null)
              {
                string strLine = m_Wb.Param["BOOKYEAR" + strBookyear + ".PERDATE"];
                if (strLine != null && strLine != "")
                {

                  if (m_bIsCivilYear)
                  {
                    if (strLine.Length < 8)
                      break;
                    return strLine.Substring(4, 4) + "/12/31";
                  }
                  else
                  {
                    if (strLine.Length < 8)
                      break;
                    strLine = strLine.Substring(strLine.Length - 8, 8);
                    return strLine.Substring(4, 4) + "/" + strLine.Substring(2, 2) + "/" + strLine.Substring(0, 2);
                  }
                }
              }
            }
            break;
          // A failed serial lookup shows a message and returns "" rather than null, unlike the
          // other failures in this method.
          case "OBDALINSERIAL":
            {
              
              try
              {
                return m_Wb.GetObdaLinSerial();
                
              }
              catch
              {
                MessageBoxEx.Show("No serial num");
                return "";
              }
            }
          default:
            // "ZONANANAME3" reads section 3. A bare "ZONANANAME" falls back to the INDICE term in
            // strWhere. A suffix that does not convert ends in the catch and gives null.
            if (strParam.ToUpper().StartsWith("ZONANANAME"))
            {
              try
              {
                if (strParam.Length > 10)
                {
                  nZonanaIndex = Convert.ToInt32(strParam.Substring(10));

                }
                if (nZonanaIndex >= 0 && nZonanaIndex <= m_Wb.Analytical.SectionsCount)
                {
                  return m_Wb.Analytical.SectionName((short)nZonanaIndex).ToString();
                }

              }
              catch
              {
              }
            }
            else
            {
              // Any other name goes to the engine's Param collection in the caller's original
              // casing.
              return m_Wb.Param[strParam];
            }
            break;

        }
      }
      return null;
    }
    /// <summary>
    /// Resolves one field expression against the current record of the active query. Bracket tokens
    /// in strCondition are expanded first. The table name then picks the path: XMLPARAMETERS looks
    /// up strWhere in the loaded XML, PARAM joins GetParam values, and anything else evaluates the
    /// expression only if strCondition holds. Returns "" for a null table and null when the
    /// condition fails or nothing resolves.
    /// </summary>
    public string GetFieldValueInTable(string strTable, string strField, string strCondition, string strWhere, string cSharpType = "string", string SaftValue = "")
    {
      string strReturn = null;
      if (null == strTable)
      {
        return "";
      }
      // The list holds only the "[" opener, so the outer loop runs exactly once.
      List<string> listTableRID = new List<string>();
      if (strCondition != null && strCondition != "")
      {
        ZALRINEXObject zalrinex = new ZALRINEXObject();
        listTableRID.Add("[");
        for (int indexTables = 0; indexTables < listTableRID.Count(); indexTables++)
        {
          int index = strCondition.IndexOf(listTableRID[indexTables]);
          int endPos = -1;
          // Each [X] token in the condition is replaced before evaluation. [ROWID] becomes the
          // quoted list of collected record numbers. [T.F] becomes the quoted value of F in table
          // T. A field starting with AMOUNT is left unquoted as a number. A token with no dot, or
          // an empty token, is replaced by "".
          while (index != -1)
          {
            char endTag = listTableRID[indexTables][0];
            endPos = strCondition.IndexOf(']', index);
            if (endPos != -1)
            {
              string strTble = strCondition.Substring(index + 1, endPos - index - 1);
              string strVal = "";
              if (strTble != "")
              {
                if (strTble == "ROWID")
                {
                  strVal = getThreadedRowToString();
                }
                else
                {
                  int nDotPos = strTble.IndexOf('.');
                  if (nDotPos != -1)
                  {
                    string strTableToLook = strTble.Substring(0, nDotPos);
                    string strFieldToLook = strTble.Substring(nDotPos + 1);
                    if (strFieldToLook.ToUpper().IndexOf("AMOUNT") == 0)
                    {
                      bool bGetAbsoluteValue = false;
                      int nFuncPos = strFieldToLook.IndexOf("(");
                      if (nFuncPos != -1)
                      {
                        var strFunc = strFieldToLook.Substring(0, nFuncPos);
                        if (strFunc.ToUpper() == "ABS")
                        {
                          bGetAbsoluteValue = true;
                          int nFuncEndPos = strFieldToLook.IndexOf(")", nFuncPos);
                          if (nFuncEndPos != -1)
                            strFieldToLook = strFieldToLook.Substring(nFuncPos + 1, nFuncEndPos - nFuncPos - 1);
                        }
                      }
                      strVal = GetFieldValueInTable(strTableToLook, strFieldToLook, "", "", cSharpType);
                      try
                      {
                        // Parsed with the current culture and written back in en-CA form, so the
                        // number reads with a dot in the condition. A value that does not parse is
                        // left as read.
                        decimal value = Convert.ToDecimal(strVal);
                        if (bGetAbsoluteValue)
                        {
                          value = Math.Abs(value);
                        }
                        strVal = value.ToString(CultureInfo.GetCultureInfo("en-CA"));
                      }
                      catch
                      {

                      }
                    }
                    else
                    {
                      strVal = "'" + GetFieldValueInTable(strTableToLook, strFieldToLook, "", "", cSharpType) + "'";
                    }
                  }
                }
              }
              // String.Replace swaps every copy of the same token at once. The search then
              // restarts from the beginning of the updated condition.
              strCondition = strCondition.Replace(strCondition.Substring(index, endPos - index + 1), strVal);
            }
            // A "[" with no closing "]" ends the loop and stays in the condition as written.
            index = endPos != -1 ? strCondition.IndexOf(listTableRID[indexTables]) : -1;
          }
        }
      }
      string[] orOperands = null;
      switch (strTable.ToUpper())
      {
          
        // Only strWhere is used on this path; strField and the expanded condition are ignored.
        case "XMLPARAMETERS":
        {
          strReturn = m_ZALRINEXBalance.Find(strWhere);
        }
        break;
        case "PARAM":
        {
          // Splits on '+' and keeps each '+' as its own element, so "NAME + CITY" gives ["NAME ",
          // "+", " CITY"].
          string[] chracaters = SplitStringWithSeparator(strField, new char[] { '+' } );

         strReturn = "";
         for (int index = 0; index < chracaters.Length; index++)
         {
            string strParam = chracaters[index].Trim();
            if (strParam != "+")
            {
              string strValue = "";
              // SAFTVALUE is replaced by the caller's SaftValue argument. Every other piece is a
              // GetParam name.
              if (strParam.ToUpper() == "SAFTVALUE")
              {
                strValue = SaftValue;
              }
              else
              {
                strValue = GetParam(strParam, strCondition, strWhere);
              }
              // Values are joined with a single space after each '+'. A null value is skipped. A
              // first value that is null leaves a leading space in front of the next one: " CITY".
              if (strValue != null)
              {
                if (index > 0 && !string.IsNullOrEmpty(chracaters[index - 1]))
                {
                  if (chracaters[index - 1].Trim() == "+")
                  {
                    strReturn += " " + strValue;
                  }
                  else
                  {
                    strReturn = strValue;
                  }
                }
                else
                {
                  strReturn += strValue;
                }
              }
            }
         }
       }
        break;
        default:
        {
          // Both spellings of "or" become "|". Regex.Split with a capture group keeps "|" as its
          // own element, so "A or B" gives ["A", "|", "B"]. Mixed-case forms such as "Or" are not
          // converted.
          string strSeparatorAsOr = strField.Replace(" or ", " | ");
          strSeparatorAsOr = strSeparatorAsOr.Replace(" OR ", " | ");

          // REMOVESEPARATOR(...) is unwrapped only when the expression ends with ')'. Unwrapping
          // also upper-cases the whole expression. The flag makes the end of the method delete
          // every space in the result.
          bool bRemoveSeparator = (strSeparatorAsOr.ToUpper().IndexOf("REMOVESEPARATOR(") != -1);
          if (bRemoveSeparator && (strSeparatorAsOr.ElementAt(strSeparatorAsOr.Length - 1) == ')'))
          {
            strSeparatorAsOr = strSeparatorAsOr.ToUpper().Replace("REMOVESEPARATOR(", "");
            strSeparatorAsOr = strSeparatorAsOr.Substring(0, strSeparatorAsOr.Length - 1);
          }
          orOperands = System.Text.RegularExpressions.Regex.Split(strSeparatorAsOr, @"(\|)");


          // A false condition skips the whole loop, so the method returns null. An empty condition
          // counts as true.
          if (isValidCondition(strTable, strCondition))
          {
            string operatorExec = "";
            for (int index = 0; index < orOperands.Length; index++)
          {
            string strFieldToFind = orOperands[index];
            // An operand of the form "IF c THEN x ELSE y" is replaced by x when c holds and by y
            // otherwise. All three keywords must be present for the operand to be treated this
            // way.
            if (orOperands[index].ToUpper().StartsWith("IF ") && orOperands[index].ToUpper().IndexOf(" THEN ") != -1 && orOperands[index].ToUpper().IndexOf(" ELSE ") != -1)
            {
              string[] conditionsList = { "IF ", " THEN ", " ELSE " };
              var conditions = orOperands[index].Split(conditionsList, StringSplitOptions.RemoveEmptyEntries);
              if (conditions.Length > 1)
              {
                if (isValidCondition("", conditions[0]))
                {
                  strFieldToFind = conditions[1];
                }
                else
                {
                  if (conditions.Length == 3)
                  {
                    strFieldToFind = conditions[2];
                  }
                }
              }

            }
            // An operand that contains arithmetic is replaced in the array by its pieces, so "A*B"
            // turns into "A", "*", "B". The loop then reads operands and operators in order. "->"
            // is not split on its '-'.
            if (strFieldToFind.Length > 1)
            {
              String[] operatorList = SplitStringWithSeparator(strFieldToFind, new char[] { '*','+','-','/'});
              if (operatorList != null && operatorList.Length > 1)
              {
                var list = orOperands.ToList<string>();
                list.RemoveAt(index);
                list.InsertRange(index, operatorList);
                orOperands = list.ToArray();
                strFieldToFind = orOperands[index];
              }
            }

            string strOperator = strFieldToFind.ToUpper().Trim();
            // An operator is remembered for the next value. "|" stops the loop once a non-empty
            // result exists, so later alternatives act as fallbacks: "A or B" gives B only when A
            // is empty.
            if (strOperator == "|" || strOperator == "*" || strOperator == "+" || strOperator =="/" || strOperator =="-")
            {
              if (strOperator == "|")
              {
                if (strReturn != null && strReturn != "")
                {
                  break;
                }
              } 
              operatorExec = strOperator;
              continue;
            }

            // The ABS( and BETWEEN( markers are removed, together with every ')' in the operand,
            // and the operand is upper-cased. SELECT text and field names therefore reach the
            // engine in upper case.
            bool bAbsoluteValue = (strFieldToFind.ToUpper().IndexOf("ABS(") != -1);
            strFieldToFind = strFieldToFind.ToUpper().Replace("ABS(", "");
            strFieldToFind = strFieldToFind.ToUpper().Replace(")", "");

            bool bBetween = (strFieldToFind.ToUpper().IndexOf("BETWEEN(") != -1);
            strFieldToFind = strFieldToFind.ToUpper().Replace("BETWEEN(", "");
            strFieldToFind = strFieldToFind.ToUpper().Replace(")", "");
            string strSplitBetween = "";
            // For BETWEEN(FIELD,/) the text after the last comma is the delimiter. The value is
            // later cut to what lies between the first and the last copy of it: "A/B/C" gives "B".
            if (bBetween)
            {
              int nIndex = strFieldToFind.LastIndexOf(",");
              if (nIndex != -1)
              {
                strSplitBetween = strFieldToFind.Substring(nIndex + 1);
                strFieldToFind = strFieldToFind.Substring(0, nIndex);
              }
            }

            try
            {
              Object value = null;
              //gestion requete sql
              if (strFieldToFind.StartsWith("SELECT "))
              {
                // Bracket tokens in a SELECT are only expanded when the org resources marker is
                // present; otherwise the statement goes to GetSQLResult as written. The marker's
                // closing "]" is turned into a double quote before the opening part is rewritten
                // to the install folder's Resources\Org\ path, so "[ZALRINEX_ORG_RESOURCES_PATH\X.ORG]"
                // ends up as a quoted file path. Every other [name] then becomes the current
                // record's value in single quotes, or '' when the field is null.
                int nOrgResourcePathIndex = strFieldToFind.IndexOf("[" + "ZALRINEX_ORG_RESOURCES_PATH");
                if (nOrgResourcePathIndex != -1)
                {
                  int nFieldEndIndex = strFieldToFind.IndexOf("]", nOrgResourcePathIndex);
                  strFieldToFind = strFieldToFind.Substring(0, nFieldEndIndex) + "\"" + strFieldToFind.Substring(nFieldEndIndex + 1);
                  strFieldToFind = strFieldToFind.Replace("["+ "ZALRINEX_ORG_RESOURCES_PATH" +@"\", "\"" + m_softInfo.InstallPath + @"Resources\Org\");

                  int nFieldBegIndex = strFieldToFind.IndexOf("[");
                  while (nFieldBegIndex != -1)
                  {
                    nFieldEndIndex = strFieldToFind.IndexOf("]");
                    if (nFieldEndIndex != -1)
                    {
                      string strResult = strFieldToFind.Substring(nFieldBegIndex + 1, nFieldEndIndex - nFieldBegIndex - 1);
                      object field = m_Wb.Sql.GetFieldValue(strResult);
                      if (field != null)
                      {
                        string strSubValue = field.ToString().Trim();
                        strFieldToFind = strFieldToFind.Replace("[" + strResult + "]", "'" + strSubValue + "'");
                      }
                      else
                      {
                        strFieldToFind = strFieldToFind.Replace("[" + strResult + "]", "''");
                      }
                    }
                    nFieldBegIndex = strFieldToFind.IndexOf("[", nFieldBegIndex);
                  }
                }
                // A blank result or the text "ERROR" leaves value null, so the saved-field
                // fallback and later alternatives can still apply.
                string strResultToGet = GetSQLResult(strFieldToFind);
                if (!string.IsNullOrEmpty(strResultToGet) && !string.IsNullOrEmpty(strResultToGet.Trim()) && strResultToGet.ToUpper() != "ERROR")
                {
                  value = strResultToGet;
                }
              }
              else
              {
                string strCmpField = strFieldToFind.Trim();
                // A quoted operand is a literal: 'EUR' yields EUR and never reaches the engine.
                if (strCmpField.StartsWith("'") && strCmpField.EndsWith("'"))
                {
                  strFieldToFind = strCmpField;
                  strFieldToFind = strFieldToFind.Substring(1, strFieldToFind.Length - 2);
                  value = strFieldToFind;
                }
                else {
                  // A table prefix is added only when the field has none: table ACT and field
                  // AMOUNT become "ACT->AMOUNT". A field that already contains "->" is kept as
                  // written.
                  if (strTable != null && strTable != "")
                  {
                    if (strFieldToFind.IndexOf("->") == -1)
                      strFieldToFind = strTable + "->" + strFieldToFind.ToUpper().Trim();
                    else
                      strFieldToFind = strFieldToFind.ToUpper().Trim();
                  }
                  else
                  {
                    strFieldToFind = strFieldToFind.ToUpper().Trim();
                  }


                  value = m_Wb.Sql.GetFieldValue(strFieldToFind);
                  //if vat base = 0 on a document that is not a VAT document, the amount is not used as it should be computed with the vat percent
                  try
                  {
                    if (isSQLFolder() && strTable == "ACT" && strFieldToFind.Contains("VATBASE") && value != null && Convert.ToDouble(value) == 0 && m_Wb.Sql.GetFieldValue("ACT->DOCORDER") != "VAT")
                      value = null;
                  }
                  catch (Exception exception)
                  {
                  }
                }
              }

              if (value == null || value.ToString().Trim() == "")
              {
                // The saved name must equal the full lookup text. A saved "AMOUNT" therefore
                // matches only when no table prefix was added. With no match, Find returns a
                // default struct whose value is null, and value stays unchanged.
                string strFieldValue = m_FieldToSave.Find(fieldToCheck => fieldToCheck.strFieldName.ToUpper().CompareTo(strFieldToFind) == 0).strFieldValue;
                if (strFieldValue != null)
                {
                    value = strFieldValue;
                }
              }

              if (value != null)
              {
                string strValue = value.ToString().Trim();
                if (bAbsoluteValue)
                {
                  try
                  {
                    // Parsed and written in en-CA. A value that does not parse is kept without its
                    // sign removed.
                    decimal number = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                    number = Math.Abs(number);
                    strValue = number.ToString(CultureInfo.GetCultureInfo("en-CA"));
                  }
                  catch
                  {
                  }
                }
                if (bBetween)
                {
                  int nOffsetBegin = strValue.IndexOf(strSplitBetween.Trim());
                  if (nOffsetBegin != -1)
                  {
                    int nOffsetEnd = strValue.LastIndexOf(strSplitBetween.Trim());
                    if (nOffsetEnd != -1 && (nOffsetBegin + 1) < nOffsetEnd)
                    {
                      strValue = strValue.Substring(nOffsetBegin + 1, nOffsetEnd - nOffsetBegin - 1);
                    }
                  }
                }
                // For a field such as "ACT->ZONANA3", the text after ZONANA is the section index.
                // The section type then decides blanking: AD values made only of slashes and
                // spaces become empty, N values equal to zero become empty, and AT values are
                // kept.
                int indexZonana = strFieldToFind.ToUpper().IndexOf("ZONANA");
                if (indexZonana != -1 && strFieldToFind.Length > indexZonana + 6)
                {
                  switch (GetFieldValueInTable("PARAM", "ZONANATYPE", "", "INDICE='" + strFieldToFind.Substring(indexZonana + 6)+ "'"))
                  {
                    case "AT":
                      {

                      }
                      break;
                    case "AD":
                      if (strValue.Replace("/", "").Trim() == "")
                        strValue = "";
                      break;
                    case "N":
                      try
                      {
                        decimal number = Convert.ToDecimal(strValue);
                        if (number == decimal.Zero)
                          strValue = "";

                      } catch {

                      }
                      break;
                  }
                }
                // Applies the pending operator to the result so far and this value, both parsed in
                // en-CA. If either side fails to parse, the value is appended after a space
                // instead. A null result parses as zero, so a leading operand simply starts the
                // result.
                switch (operatorExec)
                {
                  case "*":
                    try
                    {

                      decimal op2 = Convert.ToDecimal(strReturn, CultureInfo.GetCultureInfo("en-CA"));
                      decimal op1 = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                      strReturn = (op1 * op2).ToString(CultureInfo.GetCultureInfo("en-CA"));
                    } catch (FormatException exception)
                    {
                      if (!string.IsNullOrEmpty(strReturn))
                      {
                        strReturn += " ";
                      } else
                      {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;;

                    }
                      catch
                    {
                      if (!string.IsNullOrEmpty(strReturn))
                      {
                        strReturn += " ";
                      }
                      else
                      {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;
                    }
                    break;
                  case "/":
                    try
                    {

                      decimal op2 = Convert.ToDecimal(strReturn, CultureInfo.GetCultureInfo("en-CA"));
                      decimal op1 = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                      // Divides the earlier result by the new value, so "A / B" with 10 and 4
                      // gives 2.5. A zero on either side gives "0" instead of throwing.
                      if (op2 != decimal.Zero && op1 != decimal.Zero)
                      {
                        strReturn = (op2 / op1).ToString(CultureInfo.GetCultureInfo("en-CA"));
                      } else {
                        strReturn = "0";
                      }
                    } catch (FormatException exception)
                    {
                      if (!string.IsNullOrEmpty(strReturn))
                      {
                        strReturn += " ";
                      } else
                      {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;;

                    }
                      catch
                    {
                      if (!string.IsNullOrEmpty(strReturn))
                      {
                        strReturn += " ";
                      }
                      else
                      {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;
                    }
                    break;
                  case "-":
                    try {
                      decimal op2 = Convert.ToDecimal(strReturn, CultureInfo.GetCultureInfo("en-CA"));
                      decimal op1 = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                      // The earlier result minus the new value: "A - B" with 10 and 3 gives 7.
                      strReturn = (op2 - op1).ToString(CultureInfo.GetCultureInfo("en-CA"));
                    } catch (FormatException exception) {
                      if (!string.IsNullOrEmpty(strReturn)) {
                        strReturn += " ";
                      } else
                      {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;;

                    }
                      catch
                    {
                      if (!string.IsNullOrEmpty(strReturn))
                      {
                        strReturn += " ";
                      }
                      else
                      {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;
                    }
                    break;
                  case "+":
                    try
                    {
                      // '+' adds numbers only when the caller passes a non-string type. With the
                      // default "string", "A + B" joins the two values with a space.
                      if (cSharpType.ToUpper() != "STRING")
                      {
                        decimal op2 = Convert.ToDecimal(strReturn, CultureInfo.GetCultureInfo("en-CA"));
                        decimal op1 = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
                        strReturn = (op1 + op2).ToString(CultureInfo.GetCultureInfo("en-CA"));
                      }
                      else
                      {
                        if (!string.IsNullOrEmpty(strReturn))
                          strReturn += " ";
                        else
                        {
                          if (strReturn == null)
                            strReturn = "";
                        }
                        strReturn += strValue;
                      }
                    }
                      catch (FormatException exception)
                    {
                      if (!string.IsNullOrEmpty(strReturn))
                      {
                        strReturn += " ";
                      }
                      else {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;;

                    }
                      catch {
                        if (!string.IsNullOrEmpty(strReturn))
                      {
                        strReturn += " ";
                      } else {
                        if (strReturn == null)
                        {
                          strReturn = "";
                        }
                      }
                      strReturn += strValue;
                    }
                    break;
                  default:
                    if (!string.IsNullOrEmpty(strReturn))
                  {
                    strReturn += " ";
                  }
                  else
                  {
                    if (strReturn == null)
                    {
                      strReturn = "";
                    }
                  }
                  strReturn += strValue;
                    break;
                }
                // The operator is used up only when a value was found. After a null value it stays
                // pending for the next operand.
                operatorExec = "";
              }
            }
            catch
            {

            }
          }
          }

            // Removes every space, including those inserted when values were joined.
            if (bRemoveSeparator && !string.IsNullOrEmpty(strReturn))
          {
            strReturn = strReturn.Replace(" ", "");
          }
         }
        break;
      }

      return strReturn;
    }

    /// <summary>
    /// Finds the earliest of "(", ")", " or " and " and " at or after nIndex, ignoring case, and
    /// reports which one it was through strFoundSep. When two matches start at the same position,
    /// the one listed first wins. Returns -1 when none occurs.
    /// </summary>
    private int getFirstOperandOrSeparator(string strCondition, ref string strFoundSep, int nIndex = 0)
    {
      string[] seps = { "(", ")", " or ", " and " };
      int nIndexFound = -1;
      for (int index = 0; index < seps.Length; index++)
      {
        int nResPos = strCondition.ToUpper().IndexOf(seps[index].ToUpper(), nIndex);
        if (nResPos != -1)
        {
          if (nIndexFound == -1)
          {
            nIndexFound = nResPos;
            strFoundSep = seps[index];
          }
          else if (nResPos < nIndexFound)
          {
            nIndexFound = nResPos;
            strFoundSep = seps[index];
          }
        }
      }
      return nIndexFound;
    }

    /// <summary>
    /// Splits a condition into operand and separator tokens. Parentheses are padded with spaces
    /// first, so " or " is still found next to them. "A=1 or (B=2)" gives ["A=1", " OR ", "(", "
    /// B=2 ", ")", " "]. Text that is only a single space is dropped. Null or empty input gives
    /// null.
    /// </summary>
    private List<string> getConditions(string strCondition)
    {
      List<string> listConditions = null;
      if (strCondition != null && strCondition != "")
      {
        listConditions = new List<string>();
        strCondition = strCondition.Replace("(", " ( ");
        strCondition = strCondition.Replace(")", " ) ");

        string strSep = "";
        int nIndexSeparatorFound = getFirstOperandOrSeparator(strCondition, ref strSep);
        while (nIndexSeparatorFound != -1)
        {
          string strCond = strCondition.Substring(0, nIndexSeparatorFound);
          if (strCond != "" && strCond != " ")
          {
            listConditions.Add(strCond);
          }

          if (strSep != "")
          {
            // The separator is stored as found in the array, upper-cased and with its surrounding
            // spaces, which is why isValidCondition matches " AND " and " OR ".
            listConditions.Add(strSep.ToUpper());
          }

          strCondition = strCondition.Substring(nIndexSeparatorFound + strSep.Length);
          strSep = "";

          nIndexSeparatorFound = getFirstOperandOrSeparator(strCondition, ref strSep);
        }

        if (strCondition != "")
        {
          listConditions.Add(strCondition);
        }
      }

      return listConditions;
    }
    /// <summary>
    /// Evaluates a condition against the current record. Each operand token is parsed into fields
    /// (left side, operator, right side), evaluated, and replaced in the list by "True" or "False".
    /// Separators stay as they are, and GetResultFromCondition folds the result. An empty or null
    /// condition is true.
    /// </summary>
    public bool isValidCondition(string strTable, string strCondition, int nFieldPos = -1)
    {
      if (strCondition != "")
      {
        List<string> listConditions = getConditions(strCondition);
       if (listConditions != null && listConditions.Count > 0)
        {
          for (int indexCond = 0; indexCond < listConditions.Count; indexCond++)
          {
            if (listConditions[indexCond].Trim() == "")
              listConditions[indexCond] = "";
            else
            {
              switch (listConditions[indexCond])
              {
                case "(":
                  break;
                case ")":
                  break;
                case " AND ":
                  break;
                case " OR ":
                  break;
                default:
                  {
                    string strField = "";
                    List<string> fields = new List<string>();
                    // Scans the term one character at a time. Operator characters close the field
                    // being built and are added as separate entries, so "AMOUNT>=10" gives
                    // ["AMOUNT", ">=", "10"].
                    for (int indexField = 0; indexField < listConditions[indexCond].Length; indexField++)
                    {
                      string oper = "";
                      bool bNot = false;
                      bool bEmpty = false;
                      bool bStart = false;

                      char c = listConditions[indexCond].ToUpper()[indexField];
                      switch (c)
                      {

                        case 'S':
                          // The STARTWITH(FIELD,'A','B') form reads the token two places ahead,
                          // which is inside the parentheses. The fields become [FIELD,
                          // STARTWITH..., A, B], and tokens are removed up to the ")". That ")"
                          // slot then receives the result. The keyword must be followed by at
                          // least one more character in its term.
                          if (((indexField + 9) < listConditions[indexCond].Length) && listConditions[indexCond].ToUpper().Substring(indexField, 9) == "STARTWITH" && indexCond + 3 < listConditions.Count)
                          {
                            int nCommaPos = listConditions[indexCond+2].IndexOf(',');
                            if (nCommaPos != -1)
                            {
                              fields.Add(listConditions[indexCond + 2].Substring(0, nCommaPos).Trim());
                              fields.Add(listConditions[indexCond].Trim());

                              int nSubCommaPos = listConditions[indexCond + 2].IndexOf(',', nCommaPos+1);
                              while (nSubCommaPos != -1)
                              {
                                var field = listConditions[indexCond + 2].Substring(nCommaPos + 1, (nSubCommaPos - (nCommaPos + 1)));
                                field = field.Trim();
                                field = field.Replace("'", "");
                                fields.Add(field);
                                nCommaPos = nSubCommaPos;
                                nSubCommaPos = listConditions[indexCond + 2].IndexOf(',', nCommaPos+1);
                              }

                              if (nCommaPos != -1)
                              {
                                var field = listConditions[indexCond + 2].Substring(nCommaPos + 1, listConditions[indexCond+2].Length - (nCommaPos + 1));
                                field = field.Trim();
                                field = field.Replace("'", "");
                                fields.Add(field);
                              }

                              while (listConditions[indexCond] != ")"  && indexCond < listConditions.Count)
                              {
                                listConditions.RemoveAt(indexCond);
                              }
                              bStart = true;
                            }
                          }
                          // START(FIELD,X) is rebuilt from the keyword, the "(" and the argument
                          // token, plus a following ")". The merged tokens are removed. The check
                          // later tests whether FIELD's value starts with X.
                          if (!bStart && ((indexField + 5) < listConditions[indexCond].Length) && listConditions[indexCond].ToUpper().Substring(indexField, 5) == "START" && indexCond + 2 < listConditions.Count)
                          {
                            string field = listConditions[indexCond] + listConditions[indexCond + 1] + listConditions[indexCond + 2];
                            if (indexCond + 3 < listConditions.Count && listConditions[indexCond + 3] == ")")
                            {
                              field += listConditions[indexCond + 3];
                              listConditions.RemoveAt(indexCond);
                            }

                            listConditions.RemoveAt(indexCond);
                            listConditions.RemoveAt(indexCond);
                            fields.Add(field);
                            bEmpty = true;
                          }
                          break;

                        case 'N':
                          // A NOT stops the scan and adds no fields. The token stays in the list,
                          // and GetResultFromCondition reads it as a negation.
                          if (((indexField + 2) < listConditions[indexCond].Length) && listConditions[indexCond].ToUpper().Substring(indexField, 3) == "NOT")
                          {

                            bNot = true;
                            if (strField.Trim() == "")
                              strField = "";
                          }
                          break;
              
                        case '<':
                        case '>':

                          bool bIsEqual = false;
                          if (indexField > 0)
                          {
                            // A '>' preceded by '-' is part of a "->" table prefix. It is added to
                            // the field name instead of being treated as an operator.
                            bIsEqual = (listConditions[indexCond].Substring(indexField - 1, 1) == "-");
                          }
                          if (!bIsEqual)
                          {
                            if ((indexField + 1) < listConditions[indexCond].Length)
                            {
                              // A following '=' or '>' makes a two-character operator: "<=", ">="
                              // or "<>". indexField skips its second character.
                              if (listConditions[indexCond].Substring(indexField + 1, 1) == "=")
                              {
                                oper = listConditions[indexCond].Substring(indexField, 2);
                                indexField++;
                              }
                              else if (listConditions[indexCond].Substring(indexField + 1, 1) == ">")
                              {
                                oper = listConditions[indexCond].Substring(indexField, 2);
                                indexField++;
                              }
                              else
                                oper = listConditions[indexCond].Substring(indexField, 1);
                            }
                            else
                              oper = listConditions[indexCond].Substring(indexField, 1);
                            fields.Add(strField);
                            if (oper != "")
                              fields.Add(oper);
                            strField = "";
                            continue;
                          }
                          break;
                        case '=':
                          oper = listConditions[indexCond].Substring(indexField, 1);
                          fields.Add(strField);
                          if (oper != "")
                            fields.Add(oper);
                          strField = "";
                          continue;
                        // Handles "X IN ([ROWID])". getConditions leaves "(", " [ROWID] " and ")"
                        // as separate tokens, so the list token is taken from two places ahead.
                        // The three tokens are then removed so they are not evaluated on their
                        // own.
                        case 'I':
                          //il faut avoir [not]xxxx in ( ...
                          if (((indexField + 2) < listConditions[indexCond].Length) && listConditions[indexCond].Substring(indexField+1, 1) == "N" && (listConditions[indexCond].Substring(indexField + 2, 1)== " " || listConditions[indexCond].Substring(indexField + 2, 1) == "("))
                          {
                            oper = listConditions[indexCond].Substring(indexField, 2);
                            indexField++;
                            fields.Add(strField.Trim());
                            if (oper != "")
                              fields.Add(oper);

                            if (indexCond + 2 < listConditions.Count)
                            {

                              int nAdd = listConditions[indexCond + 1].Trim().CompareTo("(")==0 ?1:0;
                              fields.Add(listConditions[indexCond + 1+nAdd].Trim()); //--- ajoute le [
                              listConditions.RemoveAt(indexCond + 1);  //---supprime le [
                              if (nAdd!=0)
                              {
                                listConditions.RemoveAt(indexCond + 1);  //--- supprime la ")"
                                listConditions.RemoveAt(indexCond + 1);  //--- supprime le ']'
                              }
                            }

                            strField = "";
                            indexField+=2;
                            continue;
                          }
                          break;
                        // "EMPTY REF" in one term gives ["EMPTY", " REF"]. The two-field case then
                        // tests whether REF's value is empty. The keyword needs at least one more
                        // character after it.
                        case 'E':
                          if (((indexField + 5) <listConditions[indexCond].Length) && listConditions[indexCond].Substring(indexField, 5).ToUpper() == "EMPTY")
                          {

                            oper = listConditions[indexCond].Substring(indexField, 5);
                            indexField+=4;
                           

                            if (strField.Trim() != "")
                              fields.Add(strField.Trim());

                            if (oper != "")
                              fields.Add(oper);
                            strField = "";
                            continue;
                          }
                          break;
                      }

                      // NOT, STARTWITH and START end the character scan of this term early.
                      if ((bNot || bStart))
                      {
                        break;
                      }
                      if (bEmpty)
                      {
                        bEmpty = false;
                        break;
                      }
                      strField += listConditions[indexCond][indexField];
                    }

                    if (strField != "")
                    {
                      fields.Add(strField);
                    }

                    // The first field, or the second after EMPTY, is resolved. ROWID gives the
                    // current record number. START(...) gives the value of the field inside it.
                    // Anything else is looked up in this table. When a lookup returns null, the
                    // field's own text is used, so a bare "True" evaluates to true.
                    if (fields.Count > 0)
                    {
                      bool bResult = false;
                      bool isEmptyCondition = (fields[0].Trim().CompareTo("EMPTY") == 0);
                      string strFieldResulToValidate = fields[isEmptyCondition==true?1:0].Trim();

                      if (strFieldResulToValidate != null && strFieldResulToValidate != "")
                      {
                        strFieldResulToValidate = strFieldResulToValidate.Replace("[", "");
                        strFieldResulToValidate = strFieldResulToValidate.Replace("]", "");
                      }
                      string strValue = null;
                    
                      if (strFieldResulToValidate.ToUpper() == "ROWID")
                      {
                        int currentRecNo = GetRecNo();

                        strValue = currentRecNo.ToString();
                      }
                      else if (strFieldResulToValidate.ToUpper().StartsWith("START") && !strFieldResulToValidate.ToUpper().StartsWith("STARTWITH"))
                      {
                        int nBeginFilter = strFieldResulToValidate.IndexOf("(");
                        if (nBeginFilter != -1)
                        {
                          int nEndFilter = strFieldResulToValidate.LastIndexOf(",");
                          if (nEndFilter != -1 && nBeginFilter +1 < nEndFilter)
                          {
                            strValue = GetFieldValueInTable(strTable, strFieldResulToValidate.Substring(nBeginFilter + 1, nEndFilter - nBeginFilter - 1), "", "");
                          }
                        }
                      }
                      else {
                        strValue = GetFieldValueInTable(strTable, strFieldResulToValidate, "", "");
                      }
                      if (strValue == null)
                      {
                        strValue = fields[0].Trim();
                      }
                      // True when the value starts with any of the listed prefixes. The quotes
                      // were already removed while parsing.
                      if (fields.Count > 2 && fields[1].ToUpper() == "STARTWITH")
                      {
                        try {
                          for (int indexWith = 2; indexWith < fields.Count; indexWith++)
                          {
                            if (strValue.StartsWith(fields[indexWith]))
                            {
                              bResult=true;
                              break;
                            }
                          }
                        } catch
                       {
                       }
                    } else
                      switch (fields.Count)
                      {
                        // A single field is true for a bare DEBIT or CREDIT, checks a prefix for
                        // START(F,X), and otherwise must parse as a boolean. Text that does not
                        // parse is false.
                        case 1:
                          {
                            try
                            {
                              if (fields[0].ToUpper().CompareTo("DEBIT") == 0 || fields[0].ToUpper().CompareTo("CREDIT") == 0)
                              {
                                bResult = fields[0].ToUpper().CompareTo("DEBIT") == 0 || fields[0].ToUpper().CompareTo("CREDIT") == 0;
                              }
                              else if (fields[0].ToUpper().StartsWith("START"))
                              {
                                int nBeginFilter = fields[0].IndexOf("(");
                                if (nBeginFilter != -1)
                                {
                                  int nEndFilter = fields[0].LastIndexOf(")");
                                  if (nEndFilter != -1)
                                  {
                                    string strCondToCheck = fields[0].Substring(nBeginFilter + 1, nEndFilter - nBeginFilter - 1);
                                    nEndFilter = strCondToCheck.LastIndexOf(",");
                                    if (nEndFilter != -1)
                                    {
                                      string strSubvalue = strCondToCheck.Substring(nEndFilter + 1);
                                      strValue = strValue.Replace("'","");
                                      bResult = strValue.Trim().StartsWith(strSubvalue.Trim());
                                    }
                                  }
                                }
                              }
                              else
                                bResult = Convert.ToBoolean(fields[0]);
                            }
                            catch
                            {
                              bResult = fields[0].ToUpper().CompareTo("DEBIT") == 0 || fields[0].ToUpper().CompareTo("CREDIT") == 0;
                            }
                          }
                          break;
                        case 2:
                          {
                            //empty
                            try
                            {
                              if (isEmptyCondition)
                              {
                                bResult = strValue == "" || strValue == null;
                              }
                            }
                            catch
                            {
                            }
                          }
                          break;
                        case 3:
                          {
                            switch (fields[1].ToUpper())
                            {
                              // With a quoted right side, the two sides are compared as trimmed
                              // text. Otherwise T and F mean True and False. Other values are
                              // compared as numbers after commas become dots, so "1,50" equals
                              // 1.5. When parsing fails, the comparison falls back to text.
                              case "=":
                                {
                                  if (fields[2].IndexOf("'") != -1)
                                  {
                                    bResult = strValue.Replace("'","").Trim().CompareTo(fields[2].Replace("'", "").Trim()) == 0;
                                  }
                                  else
                                  {
                                    try
                                    {
                                      if (strValue=="T")
                                      {
                                        strValue = "True";
                                        bResult = strValue.CompareTo(fields[2].Replace("'", "").Trim()) == 0;
                                      } else
                                      if (strValue == "F")
                                      {
                                        strValue = "False";
                                        bResult = strValue.CompareTo(fields[2].Replace("'", "").Trim()) == 0;
                                      } else
                                      {
                                        strValue = strValue.Replace(",", ".");
                                        fields[2] = fields[2].Replace(",", ".");
                                        bResult = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) == Convert.ToDouble(fields[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                       }
                                     }
                                    catch
                                    {

                                      if (strValue == "T")
                                      {
                                        strValue = "True";
                                      }
                                      else
                                    if (strValue == "F")
                                      {
                                        strValue = "False";
                                      }
                                      bResult = strValue.CompareTo(fields[2].Replace("'", "").Trim()) == 0;
                                    }
                                  }
                                  break;
                                }
                              case "<":
                                {
                                  try
                                  {
                                    strValue = strValue.Replace(",", ".");
                                    fields[2] = fields[2].Replace(",", ".");
                                    // The ordering tests are numeric only. A side that does not
                                    // parse leaves the result false.
                                    bResult = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) < Convert.ToDouble(fields[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                  }
                                  catch
                                  {
                                  }

                                }
                                break;
                              case ">":
                                {
                                  try
                                  {
                                    strValue = strValue.Replace(",", ".");
                                    fields[2] = fields[2].Replace(",", ".");
                                    bResult = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) > Convert.ToDouble(fields[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                  }
                                  catch
                                  {
                                  }

                                }
                                break;
                              case "<=":
                                {
                                  try
                                  {
                                    strValue = strValue.Replace(",", ".");
                                    fields[2] = fields[2].Replace(",", ".");
                                    bResult = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) <= Convert.ToDouble(fields[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                  }
                                  catch
                                  {
                                  }

                                }
                                break;
                              case ">=":
                                {
                                  try
                                  {
                                    strValue = strValue.Replace(",", ".");
                                    fields[2] = fields[2].Replace(",", ".");
                                    bResult = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) >= Convert.ToDouble(fields[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                  }
                                  catch
                                  {
                                  }

                                }
                                break;
                              case "<>":
                                {
                                  // A quoted right side is compared as text. Otherwise numbers are
                                  // compared, with a text comparison when parsing fails.
                                  if (fields[2].IndexOf("'") != -1)
                                  {
                                    bResult = (strValue.Replace("'","").Trim().CompareTo(fields[2].Replace("'", "").Trim()) != 0);
                                  }
                                  else
                                    try
                                    {
                                      strValue = strValue.Replace(",", ".");
                                      fields[2] = fields[2].Replace(",", ".");
                                      bResult = Convert.ToDouble(strValue, CultureInfo.GetCultureInfo("en-CA")) != Convert.ToDouble(fields[2].Replace("'", "").Trim(), CultureInfo.GetCultureInfo("en-CA"));
                                    }
                                    catch
                                    {
                                      bResult = (strValue.Replace("'","").Trim().CompareTo(fields[2].Replace("'", "").Trim()) != 0);
                                    }
                                }
                                break;
                              case "IN":
                                {
                                  try
                                  {
                                    // [ROWID] tests whether the value is among the record numbers
                                    // collected by FILL(ROWID). Any other right side is true when
                                    // the value occurs anywhere in its text. An empty value is
                                    // false.
                                    if (fields[2].ToUpper()  == "[ROWID]")
                                    {

                                      bResult = ListThreadedRowID.Find(strrowid => strrowid.ToUpper().CompareTo(strValue) == 0) != null;
                                    }
                                    else
                                      bResult = (strValue != "" && fields[2].IndexOf(strValue) != -1);
                                  }
                                  catch
                                  {
                                  }
                                }
                                break;
                            }
                          }
                          break;
                      }
                      // The evaluated term is replaced by "True" or "False" in place, so the fold
                      // sees only literals and separators.
                      listConditions[indexCond] = bResult.ToString();
                    }
                  }
                  break;
              }
            }
          }

          // Blank tokens are removed, so the fold never has to skip gaps. Starting at -1 makes the
          // first increment land on index 0.
          int indexStart = -1;
          //first remove empty lines
          if (listConditions != null)
          {
            for (int indexCond = 0; indexCond < listConditions.Count; indexCond++)
            {
              if (listConditions[indexCond].Trim() == "")
              {
                listConditions.RemoveAt(indexCond);
                indexCond--;
              }
            }
          }
          return GetResultFromCondition(listConditions, ref indexStart);
        }
      }
      return true;
    }

    /// <summary>
    /// Folds the list of literals and separators from left to right, with no precedence between AND
    /// and OR. nIndex is passed by ref, so a nested call advances the caller's position. Example:
    /// True OR False AND False gives (True|False)&amp;False, which is False.
    /// </summary>
    private bool GetResultFromCondition(List<string> listConditions, ref int nIndex)
    {
      bool bCondReturn = false;
      nIndex++;
      while (nIndex < listConditions.Count)
      {
        if (listConditions[nIndex] == "")
          nIndex++;
        else
          switch (listConditions[nIndex].ToUpper().Trim())
          {
            case "OR":
              if (nIndex + 1 < listConditions.Count)
              {
                try
                {
                  // bool.Parse throws on anything but a literal. The catch then evaluates the next
                  // group recursively and merges its result.
                  bool.Parse(listConditions[nIndex + 1]);
                  bool value = Convert.ToBoolean(listConditions[nIndex + 1]);
                  bCondReturn |= value;
                  nIndex++;
                }
                catch 
                {
                  bCondReturn |= GetResultFromCondition(listConditions, ref nIndex);
                }
              }
              break;
            case "NOT":
              if (nIndex + 1 < listConditions.Count)
              {
                try
                {
                  // Skips a "(" before a literal, and a ")" after it, so "NOT (True)" is read as
                  // one negated literal.
                  if (listConditions[nIndex + 1] == "(")
                    nIndex++;
                  string strCond = listConditions[nIndex + 1];
                  strCond = strCond.ToUpper();
                  if (strCond == "TRUE" || strCond=="FALSE")
                  {
                    bool bValue = Convert.ToBoolean(listConditions[nIndex + 1]);
                    bCondReturn |= !bValue;
                    nIndex++;
                    if (listConditions[nIndex + 1] == ")")
                      nIndex++;
                  }
                  else
                  {
                    bCondReturn |= !GetResultFromCondition(listConditions, ref nIndex);
                  }
                }
                catch (FormatException exception)
                {
                  bCondReturn |= !GetResultFromCondition(listConditions, ref nIndex);
                }
              }
              break;
            case "AND":
              if (nIndex + 1 < listConditions.Count)
              {
                try
                {
                  bool.Parse(listConditions[nIndex + 1]);
                  bool value = Convert.ToBoolean(listConditions[nIndex + 1]);
                  bCondReturn &= value;
                  nIndex++;
                }
                catch 
                {
                  bCondReturn &= GetResultFromCondition(listConditions, ref nIndex);
                }
              }
              break;
            // A group opened at this level returns as soon as its result is merged, unless it
            // opens the condition: then the terms after it are folded in too.
            case "(":
              if (nIndex == 0)
              {
                bCondReturn |= GetResultFromCondition(listConditions, ref nIndex);
                break;
              }
              bCondReturn |= GetResultFromCondition(listConditions, ref nIndex);
              return bCondReturn;
            // A ")" reached here is skipped. A group ends either at the default branch, when a
            // literal is directly followed by ")", or at the end of the list.
            case ")":
              if (nIndex >= listConditions.Count())
              {
                return bCondReturn;
              }
              break;
            default:
              try
              {
                bool.Parse(listConditions[nIndex]);
                bool value = Convert.ToBoolean(listConditions[nIndex]);
                if (nIndex + 1 < listConditions.Count)
                {
                  // A literal resets the running result and then absorbs the operator and operand
                  // after it. If the next token is ")", that literal alone is returned as the
                  // group's value.
                  bCondReturn = value;
                  string strCond = "";
                  switch (listConditions[nIndex + 1].ToUpper().Trim())
                  {
                    case "OR":
                      nIndex++;
                      strCond = listConditions[nIndex + 1];
                      strCond = strCond.ToUpper();
                      if (strCond == "TRUE" || strCond == "FALSE")
                      {
                        bool bValue = Convert.ToBoolean(strCond);
                        bCondReturn |= bValue;
                        nIndex++;
                      }
                      else
                      {
                        bCondReturn |= GetResultFromCondition(listConditions, ref nIndex);
                      }
                      break;
                    case "AND":
                      nIndex++;
                      strCond = listConditions[nIndex + 1];
                      strCond = strCond.ToUpper();
                      if (strCond == "TRUE" || strCond == "FALSE")
                      {
                        bool bValue = Convert.ToBoolean(strCond);
                        bCondReturn &= bValue;
                        nIndex++;
                      }
                      else
                      {
                        bCondReturn &= GetResultFromCondition(listConditions, ref nIndex);
                      }
                      break;
                    case ")":
                      return value;
                  }
                }
                else
                {
                  bCondReturn = value;
                }
              }
              catch 
              {
                bCondReturn |= GetResultFromCondition(listConditions, ref nIndex);
              }
              break;
          }
        nIndex++;
      }
      return bCondReturn;
    }

    /// <summary>
    /// Only the exact name ZONANA is counted, as the number of analytical sections. Every other
    /// field gives 0.
    /// </summary>
    public int GetNumberOfFieldInTable(string strField, string strTable)
    {
      if (strField == "ZONANA")
      {
        return m_Wb.Analytical.SectionsCount;
      }
      return 0;
    }
    /// <summary>
    /// Creates a named query on an alias and returns the engine's result. SumValue and CheckREFPCN
    /// use that result as the record count to loop over. Before the call, filter terms that compare
    /// with '' are rewritten as EMPTY tests. Returns -1 without a connection.
    /// </summary>
    public int AddQuery(string strAliasName, string strQueryName, string strQueryIndexName, string strQueryFilterExpr, int nQueryRecNum, string strQueryBegScope, string strQueryEndScope, string strQueryComment)
    {
      if (m_Wb != null)
      {
        DateTime dt = DateTime.Now;
        if (null != strQueryFilterExpr && strQueryFilterExpr != "")
        {
          // The capture groups keep " OR " and " AND " as their own pieces, so the filter can be
          // rebuilt in order. The rebuilt filter is upper-case, and it replaces the caller's text
          // only when some term contained ''.
          string[] similarals = Regex.Split(strQueryFilterExpr.ToUpper(), @"( OR )|( AND )");
          if (similarals != null)
          {
            bool bFoundEmpty = false;
            String strQueryFilter = "";
            for (int index = 0; index < similarals.Length; index++)
            {
              if (similarals[index].IndexOf("''") != -1)
              {
                string strCondition = similarals[index].Trim();
                int nStrPos = strCondition.IndexOfAny(new char[] { ' ', '=', '<', '>' });
                if (nStrPos != -1)
                {
                  int nParenthesisPos = strCondition.IndexOf("(");
                  while (nParenthesisPos != -1 && nParenthesisPos < nStrPos)
                  {
                    int nNextParenthesisPos = strCondition.IndexOf("(", nParenthesisPos +1);
                    if (nNextParenthesisPos == -1)
                      break;
                    nParenthesisPos = nNextParenthesisPos;
                  }

                  int nFilterLen = strQueryFilter.Length;
                  // "REF=''" gives "EMPTY(REF)". "REF<>''" gives "NOT EMPTY(REF)". "(REF='')"
                  // gives "(EMPTY(REF))": text up to the last "(" before the operator is kept, and
                  // a closing ")" is added back.
                  strQueryFilter += strCondition.Substring(0, nParenthesisPos + 1) + "EMPTY(" + strCondition.Substring(nParenthesisPos + 1, nStrPos - nParenthesisPos - 1) + ")";
                  if (strCondition.IndexOf("<>") != -1)
                  {
                    strQueryFilter = strQueryFilter.Insert(nFilterLen, "NOT ");
                  }
                  if (strCondition.EndsWith("'')"))
                  {
                    if (!strQueryFilter.EndsWith("))"))
                      strQueryFilter += ")";
                  }
                }
                bFoundEmpty = true;
              }
              else
              {
                strQueryFilter += similarals[index];
              }
            }
            if (bFoundEmpty)
            {
              strQueryFilterExpr = strQueryFilter;
            }
          }
        }
        // In SQL folders a CODEVAT query without an index is given CODEUSR1.
        if (isSQLFolder() && strAliasName == "CODEVAT" &&  string.IsNullOrEmpty(strQueryIndexName))
        {
          strQueryIndexName = "CODEUSR1";
        }
        // Null text arguments are sent to the engine as "".
        int value = m_Wb.Sql.AddQuery( strAliasName, strQueryName, strQueryIndexName == null ? "" : strQueryIndexName, strQueryFilterExpr == null ? "" : strQueryFilterExpr, nQueryRecNum, strQueryBegScope == null ? "" : strQueryBegScope, strQueryEndScope == null ? "" : strQueryEndScope, strQueryComment == null ? "":strQueryComment);
        Log.LogTime("Time to AddQuery "+ strAliasName + "\t" + strQueryName + "\t" + (strQueryIndexName == null ? "" : strQueryIndexName) + "\t" + (strQueryFilterExpr == null ? "" : strQueryFilterExpr) + "\t" + nQueryRecNum.ToString() + "\t" + (strQueryBegScope == null ? "" : strQueryBegScope) + "\t" + (strQueryEndScope == null ? "" : strQueryEndScope) + "\t" + (DateTime.Now - dt).ToString());
        return value;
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
    public void MoveAbsolutePos(int nRecno)
    {
      if (m_Wb != null)
      {
        // -1 is GetRecNo's result without a connection, so it is ignored instead of being passed
        // on as a position.
        if (nRecno != -1)
        {
          m_Wb.Sql.MoveAbsolutePos(nRecno);
        }
      }

    }
    public string getQueryFieldValue(string strFieldName)
    {
      if (m_Wb != null)
      {
        object value = m_Wb.Sql.GetFieldValue(strFieldName);
        return value == null ? null : value.ToString();
      }
      return null;
    }
    public void ActivateQuery(string strAlias, string strQueryAlias)
    {
      if (m_Wb != null)
      {
        savedAlias = strAlias;
        m_Wb.Sql.ActivateQuery(strAlias, strQueryAlias);
        Log.LogTime("ActivateQuery " + strAlias + " QueryAlias "+ strQueryAlias);
      }
    }
    public void CloseQuery(string strAlias)
    {
      if (m_Wb != null)
      {
        m_Wb.Sql.CloseAlias(strAlias);
        Log.LogTime("CloseQuery " + strAlias);
      }
    }
    /// <summary>
    /// The empty alias is passed to the engine unchanged. Other members call this without an alias
    /// to get the current record of the active query.
    /// </summary>
    public int GetRecNo(string strAlias = "")
    {
      if (m_Wb != null)
      {
        return m_Wb.Sql.GetRecNo(strAlias);
      }
      return -1;
    }

    /// <summary>
    /// Writes the result of SELECT strSelect FROM [strTable] to FileResult. A where clause is set
    /// both as an engine filter and as SQL text. The filter is cleared after the run. Returns -1
    /// without a connection.
    /// </summary>
    public Int16 ExecuteSQL(string strTable, string strSelect, string strWhere, string FileResult)
    {
      if (m_Wb != null)
      {
        m_Wb.Sql.Initialize();
        // The engine has no CSV output (ExecuteSqlQuery): bound late, it fails as on a server without it.
        ((dynamic)m_Wb.Sql).OutputFileFormat = FileType.csvfile;
        m_Wb.Sql.OutputFileName = FileResult;
        bool bFilter = false;
        // A clause that starts with ORDER BY gets no filter and no "where". A null clause adds
        // nothing to the SQL.
        if (null != strWhere && strWhere != "" && strWhere.Trim().ToUpper().IndexOf("ORDER BY") != 0)
        {
          m_Wb.Sql.SetFilter(strTable, strWhere);
          strWhere = " where " + strWhere;
        }

        short retVal = ((dynamic)m_Wb.Sql).ExecuteSqlQuery("SELECT " + strSelect + " FROM ["+ strTable +"]" + strWhere, ref bFilter);
        m_Wb.Sql.ClearCurrentFilter();
        return retVal;
      }
      return -1;
    }
    /// <summary>
    /// Returns the opening or closing balance as a string on the requested side, or "". The two
    /// totals are summed once per side, and the net is debit plus the negative credit. DEBIT wants
    /// a net of zero or more, and any other condition wants a negative net. Example: debit 100 and
    /// credit -30 give 70 for "OPENING DEBIT" and "" for "OPENING CREDIT".
    /// </summary>
    public string getDebitOrCredit(string strAliasName, string strFieldToSum, string strCondition, string strQueryIndex, string strIndexFrom, string strIndexTo)
    {
      if (strCondition != null && strCondition != "")
      {
        bool bAbsoluteValue = false;
        // An ABS(FIELD) argument is unwrapped to FIELD for summing. The returned net is then made
        // positive, so a credit net of -30 is returned as 30.
        int nIndex = strFieldToSum.IndexOf("(");
        if (nIndex != -1)
        {
          String strFunc = strFieldToSum.Substring(0, nIndex);
          if (strFunc.ToUpper() == "ABS")
          {
            bAbsoluteValue = true;
            int nEndIndex = strFieldToSum.IndexOf(")", nIndex);
            if (nEndIndex != -1)
            {
              strFieldToSum = strFieldToSum.Substring(nIndex + 1, nEndIndex - nIndex - 1);
            }
          }
        }
        // Summing runs only while both totals for the side are still zero. The results are kept
        // across calls until INIT(BALANCE) zeroes them.
        if (m_lOPENINGDEBIT == 0 && m_lOPENINGCREDIT == 0 && strCondition.ToUpper().IndexOf("OPENING")!= -1)
        {
          SumValue(strAliasName, strFieldToSum, strCondition, strQueryIndex, strIndexFrom, strIndexTo);
        }

        if (m_lCLOSINGDEBIT == 0 && m_lCLOSINGCREDIT == 0 && strCondition.ToUpper().IndexOf("CLOSING") != -1)
        {
          SumValue(strAliasName, strFieldToSum, strCondition, strQueryIndex, strIndexFrom, strIndexTo);
        }


        if (strCondition.ToUpper().IndexOf("DEBIT") != -1)
        {
          if (strCondition.ToUpper().IndexOf("OPENING") != -1 && m_lOPENINGDEBIT + m_lOPENINGCREDIT >= decimal.Zero)
            return (bAbsoluteValue? Math.Abs(m_lOPENINGDEBIT + m_lOPENINGCREDIT): (m_lOPENINGDEBIT + m_lOPENINGCREDIT)).ToString(CultureInfo.GetCultureInfo("en-CA"));
          if (strCondition.ToUpper().IndexOf("CLOSING") != -1 && m_lCLOSINGDEBIT + m_lCLOSINGCREDIT >= decimal.Zero)
            return (bAbsoluteValue ? Math.Abs(m_lCLOSINGDEBIT + m_lCLOSINGCREDIT) : (m_lCLOSINGDEBIT + m_lCLOSINGCREDIT)).ToString(CultureInfo.GetCultureInfo("en-CA"));
        }
        else
        {
          if (strCondition.ToUpper().IndexOf("OPENING") != -1 && m_lOPENINGDEBIT + m_lOPENINGCREDIT < decimal.Zero)
            return (bAbsoluteValue ? Math.Abs(m_lOPENINGDEBIT + m_lOPENINGCREDIT) : (m_lOPENINGDEBIT + m_lOPENINGCREDIT)).ToString(CultureInfo.GetCultureInfo("en-CA"));
          if (strCondition.ToUpper().IndexOf("CLOSING") != -1 && m_lCLOSINGDEBIT + m_lCLOSINGCREDIT < decimal.Zero)
            return (bAbsoluteValue ? Math.Abs(m_lCLOSINGDEBIT + m_lCLOSINGCREDIT) : (m_lCLOSINGDEBIT + m_lCLOSINGCREDIT)).ToString(CultureInfo.GetCultureInfo("en-CA"));
        }
      }
      return "";
    }

    /// <summary>
    /// Opens a temporary query named SUM_alias_field over the given index range and walks all its
    /// records. Each value is added to a credit or debit total by its sign, and to the closing or
    /// opening pair by whether the condition mentions CLOSING. Values that do not parse are
    /// skipped. The query that was active before is not activated again here.
    /// </summary>
    private void SumValue(string strAliasName, string strFieldToSum, string strCondition, string strQueryIndex, string strIndexFrom, string strIndexTo)
    {
      if (m_Wb != null)
      {
        string strAliasQuery = "SUM_" + strAliasName + "_" + strFieldToSum;


        int nQueryRecNum = AddQuery(strAliasName, strAliasQuery,
                strQueryIndex, "",
                0, strIndexFrom, strIndexTo, "");

        ActivateQuery(strAliasName, strAliasQuery);
        MoveTop();
        for (int indexRec = 0; indexRec < nQueryRecNum; indexRec++)
        {
          // Read with an empty table, so the field name must already carry any "->" prefix it
          // needs.
          string strValue = GetFieldValueInTable("", strFieldToSum, "", "");

          if (strValue != null && strValue.Trim() != "")
          {
            try
            {
              strValue = strValue.Trim();
              decimal number = Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo("en-CA"));
              if (number < 0)
              {
                if (strCondition.ToUpper().IndexOf("CLOSING") != -1)
                {
                  m_lCLOSINGCREDIT += number;
                }
                else
                {
                  m_lOPENINGCREDIT += number;
                }
              }
              else
              {
                if (strCondition.ToUpper().IndexOf("CLOSING") != -1)
                {
                  m_lCLOSINGDEBIT += number;
                }
                else
                {
                  m_lOPENINGDEBIT += number;
                }
              }
            }
            catch
            {
            }
          }
          MoveNext();
        }

        CloseQuery(strAliasQuery);
      }
    }
    /// <summary>
    /// Runs the SQL and returns the engine's LastQueryRecCount as text. A COM error shows the
    /// installation dialog once per process. Both handled errors return "".
    /// </summary>
    public string GetSQLCount(string strSQL)
    {
      if (m_Wb != null)
      {
        try
        {
          m_Wb.Sql.Initialize();
          bool bStatic = false;
          m_Wb.Sql.WbSqlFunction(strSQL,bStatic);
          int nCount = m_Wb.Sql.LastQueryRecCount;
          return nCount.ToString();
        }
        catch (COMException exception)
        {
          if (bFirstShow)
          {
            FAIA.Form1.ShowMessageDlg(m_ParentForm, "Impossible to get information from obdalin.\r\nCheck your installation (" + exception.Message + ")", "", MessageBoxButtons.OK);
            bFirstShow = false;
          }
        }
        catch (OverflowException exception)
        {
          Console.WriteLine(exception.Message);
        }
      }
      return "";
    }

    /// <summary>
    /// Returns the engine's function result as text, or "" after a COM error (with the same
    /// one-time dialog) or without a connection.
    /// </summary>
    public string GetSQLResult(string strSQL)
    {
      if (m_Wb != null)
      {
        try
        {
          m_Wb.Sql.Initialize();
          return m_Wb.Sql.WbSqlFunction(strSQL).ToString();
        }
        catch (COMException exception)
        {
          if (bFirstShow)
          {
            FAIA.Form1.ShowMessageDlg(m_ParentForm, "Impossible to get information from obdalin.\r\nCheck your installation (" + exception.Message + ")", "", MessageBoxButtons.OK);
            bFirstShow = false;
          }
        }
        catch (OverflowException exception)
        {
          Console.WriteLine(exception.Message);
        }
      }
      return "";
    }
    /// <summary>
    /// Stores the temp path with a trailing backslash, creates the engine and initialises its
    /// database with a new BrideVio. Any code other than 0 is logged and returns false. An
    /// InvalidCastException tells the user to update, and every other exception returns false
    /// without a message.
    /// </summary>
    public bool Init(string strTempPath = "")
    {
      m_strTempPath = strTempPath;

      if (!m_strTempPath.EndsWith(@"\"))
      {
        m_strTempPath += @"\";
      }
      try
      {
        m_Wb = new SolnoMex.ObdalinObject64();
        brideVio = new BrideVio();
        int iRet = m_Wb.initFolderDataBase(brideVio);
        if (iRet != 0)
        {
          Log.LogTime("impossible to init " + iRet);
        }
        return (iRet == 0);
      }
      catch (InvalidCastException e)
      {
        Log.LogTime(e.Message);
        MessageBoxEx.Show("Impossible to connect to FensaRia\r\nPlease update your ObdaLin Version");
        return false;
      }
      catch (System.Exception ex)
      {
        return false;
      }
      catch
      {
        return false;
      }
    }
    private string m_strTempPath;

    /// <summary>
    /// Connect to obdalin ressource
    /// </summary>
    public virtual bool Login(string strName, string strPWD)
    {
      if (m_Wb != null)
      {
        // The engine returns 0 on success. Any other code is logged and gives false.
        int iRes = (int)m_Wb.Login(strName, strPWD, "F");
        if (iRes != 0)
        {
          Log.LogTime("impossible to login error "+iRes);
        }
        return (iRes == 0);
      }
      return false;
    }

    /// <summary>
    /// The engine's company collection is indexed from 1. Names are returned sorted.
    /// </summary>
    public List<string> getAccountingFolderList()
    {
      List<string> listRet = new List<string>();
      for (Int16 index = 1; index <= m_Wb.Companies.Count; index++)
      {
        listRet.Add(m_Wb.Companies.Item(index).Name);
      }
      if (listRet.Count > 1)
        listRet.Sort();
      return listRet;
    }
    /// <summary>
    /// Returns -1 for an empty name or when the engine throws; otherwise it returns the engine's
    /// own result code.
    /// </summary>
    public virtual Int16 openFolder(string strFolderName)
    {
      if (null != strFolderName && strFolderName != "")
      {
        try
        {
          return (Int16)m_Wb.OpenDossier(strFolderName);
        }
        catch 
        {
        }
      }
      return -1;
    }
    /// <summary>
    /// Unlike openFolder, a missing name or connection gives 0.
    /// </summary>
    public Int16 openBookYear(string strBookYear)
    {
      if (null != strBookYear && strBookYear != "" && m_Wb != null)
      {
        return (Int16)m_Wb.OpenBookYear(strBookYear);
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
        return m_Wb.LastErrorMessage();
      }
      return null;
    }
    /// <summary>
    /// Collects the distinct calendar years touched by the book years: the year of the first
    /// 8-character PERDATE chunk and the year of the last chunk, in the order found. If
    /// BOOKYEARCOUNT cannot be read, up to 99 book years are tried, and the loop stops at the first
    /// null PERDATE.
    /// </summary>
    public List<string> getCivilYear()
    {
      List<string> listRet = new List<string>();
      int nMaxBookYears = 99;
      try
      {
        nMaxBookYears = Convert.ToInt32(m_Wb.Param["BOOKYEARCOUNT"]);
      }
      catch
      {
      }
      for (int nBookYear = 0; nBookYear < nMaxBookYears; nBookYear++)
      {
        string strYears = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".PERDATE"];
        if (null == strYears)
          break;
        if (strYears != "" && strYears.Length >= 8)
        {
          string strStartYear = strYears.Substring(4, 4);
          int nMaxIndice = strYears.Length / 8;
          // The last complete chunk is found by integer division. A 100-character PERDATE holds 12
          // chunks, and the one at offset 88 is used.
          string strEndYear = strYears.Substring((nMaxIndice - 1) * 8, 8);
          if (strEndYear != null && strEndYear != "")
          {
            strEndYear = strEndYear.Substring(4, 4);
          }
          if (listRet.FindIndex(strYear => strYear.CompareTo(strStartYear) == 0) == -1)
          {
            listRet.Add(strStartYear);
          }
          if (strEndYear != null && strEndYear != "")
          {
            if (listRet.FindIndex(strYear => strYear.CompareTo(strEndYear) == 0) == -1)
              listRet.Add(strEndYear);
          }
        }
      }
      return listRet;
    }
    public string getCountryForCurrenCompany()
    {
      string strCountryISOAlpha3Code = null;
      if (m_Wb != null)
      {
        // SocCountry is read from the open folder's parameters and trimmed.
        strCountryISOAlpha3Code = m_Wb.Param["SocCountry"];
      }
      return strCountryISOAlpha3Code.Trim();
    }

    /// <summary>
    /// Returns the short labels in book-year order. Blank labels are skipped, and the loop stops at
    /// the first null label.
    /// </summary>
    public List<string> getFinancialList()
    {
      List<string> listRet = new List<string>();
      int nMaxBookYears = 99;
      try
      {
        nMaxBookYears = Convert.ToInt32(m_Wb.Param["BOOKYEARCOUNT"]);
      }
      catch
      {
      }
      for (int nBookYear = 0; nBookYear < nMaxBookYears; nBookYear++)
      {
        string strLibelle = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".SHORTLABEL"];
        if (null == strLibelle)
          break;
        if (strLibelle != "")
        {
          listRet.Add(strLibelle);
        }
      }
      return listRet;
    }
    /// <summary>
    /// Comma-separated account numbers from CheckREFPCN. strAccount lists accounts whose own number
    /// is not found in the reference file. strREFPCNInvalid lists accounts whose REFPCN is not
    /// found there.
    /// </summary>
    public struct InvalidREFPCN
    {
      public string strAccount;
      public string strREFPCNInvalid;
    };
    /// <summary>
    /// Checks accounts against a reference chart. SQL folders hand the work to
    /// SqlSafT.checkReferencePCN. Other folders run two ACF queries, one on accounts with an empty
    /// REFPCN and one on accounts with a filled REFPCN, and count matches in an ACF_LUX_*.org file
    /// with SQL. Any exception ends the check, and whatever was collected so far is returned.
    /// </summary>
    public InvalidREFPCN CheckREFPCN(SafTXML _saftXML, string strBookYearNum, string strBookYear)
    {
      long t1 = Environment.TickCount;
      InvalidREFPCN ret = new InvalidREFPCN();
      ret.strAccount = "";
      ret.strREFPCNInvalid = "";
      try
      {

        if (m_Wb != null)
        {

          SqlSafT wbSaft = new SqlSafT();
          wbSaft.init(m_Wb.Param.PathName, m_softInfo.InstallPath+ @"Resources\Org");
          if (wbSaft.isSQL())
          {
              string strYear;
              // Without a year, it is read from period 1 of the numbered book year. Both checks
              // run only when that year is four characters long.
              if (string.IsNullOrEmpty(strBookYear))
                strYear = GetParam("PERDATE", "", "BOOKYEAR=" + strBookYearNum + " and PERIOD=1");
              else
                strYear = strBookYear;
              if (!string.IsNullOrEmpty(strYear) && strYear.Length == 4)
              {
                  var test = wbSaft.checkReferencePCN(strYear);
                  ret.strAccount = test.Item1;
                  ret.strREFPCNInvalid = test.Item2;
              }
          } else {
            string strRootFile = m_softInfo.InstallPath + @"Resources\Org\" + "ACF_LUX_2010.org"; //by default
            // Files are sorted by name and then reversed. The first file whose four characters
            // after ACF_LUX_ are not above the book year is chosen, which is the latest such file.
            // If none qualifies, the first file in sorted order is used.
            var list = Directory.GetFiles(m_softInfo.InstallPath + @"Resources\Org\", @"ACF_LUX_*.org");
            if (list.Length != 0)
            {
              Array.Sort(list, delegate (string x, string y) {
                return string.Compare(x, y);
              });
              strRootFile = list[0];
              Array.Reverse(list);
              string strYear;
              if (string.IsNullOrEmpty(strBookYear))
                strYear = GetParam("PERDATE", "", "BOOKYEAR=" + strBookYearNum + " and PERIOD=1");
              else
                strYear = strBookYear;
              if (!string.IsNullOrEmpty(strYear) && strYear.Length == 4)
              {
                foreach (string strFile in list)
                {
                  string strVerifYear = Path.GetFileName(strFile).ToUpper();
                  strVerifYear = strVerifYear.Replace("ACF_LUX_", "");
                  try
                  {
                    if (!string.IsNullOrEmpty(strVerifYear) && strVerifYear.Length >= 4)
                    {
                      strVerifYear = strVerifYear.Substring(0,4);
                      if (Convert.ToInt32(strYear) >= Convert.ToInt32(strVerifYear))
                      {
                        strRootFile = strFile;
                        break;
                      }
                    }
                  }
                  catch (Exception strFileException)
                  {

                  }

                }
              }
            }
            // Both queries use the GLNUMBER1 index with the same scope values and differ only in
            // the REFPCN filter, which AddQuery rewrites into an EMPTY test.
            int nCountCompteRef = AddQuery("ACF", "ACF_REFPCN", "GLNUMBER1", "REFPCN=''", 0, "3", "3", "");
            //verify ACF.REFPCN is empty
            if (nCountCompteRef != 0)
            {

              ActivateQuery("ACF", "ACF_REFPCN");
              MoveTop();
              for (int index = 0; index < nCountCompteRef; index++)
              {
                string accountName = GetFieldValueInTable("ACF", "NUMBER", "", "");
                if (accountName != "")
                {
                  int nRecNum = GetRecNo();

                  // The converted ISINBY condition is evaluated on the current account record.
                  // Only accounts that pass it are checked.
                  if ((isValidCondition("", _saftXML.ConvertWhere("ISINBY[BookyearNum]=True", "", SafTXML.CONVERTTYPE.WHERE, true))))
                  {
                    int nCountRef = 0;
                    // The number is also tried without its trailing zeros: "610000" is matched as
                    // "610000" or "61".
                    string strLocalAccount = accountName.TrimEnd('0');
                    string strValue = GetSQLCount("SELECT NUMBER FROM \"" + strRootFile + "\" WHERE NUMBER='" + accountName + "' OR NUMBER='"+ strLocalAccount +"'");
                    if (null != strValue && strValue != "")
                    {
                      try
                      {
                        nCountRef = Convert.ToInt32(strValue);
                      }
                      catch
                      {
                      }
                    }
                    if (nCountRef == 0)
                    {
                      if (ret.strAccount != "")
                        ret.strAccount += ", ";
                      ret.strAccount += accountName;
                    }
                  }

                  // The condition check and the SQL count call into the engine between records.
                  // Re-activating the query and returning to the saved record number lets MoveNext
                  // continue from this account.
                  ActivateQuery("ACF", "ACF_REFPCN");
                  MoveAbsolutePos(nRecNum);
                }
                MoveNext();
              }
            }
            CloseQuery("ACF-REFPCN");

            //verify known ACF.REFPCN
            nCountCompteRef = AddQuery("ACF", "ACF_REFPCN", "GLNUMBER1", "REFPCN<>''", 0, "3", "3", "");
            if (nCountCompteRef != 0)
            {

              ActivateQuery("ACF", "ACF_REFPCN");
              MoveTop();
              for (int index = 0; index < nCountCompteRef; index++)
              {
                string accountName = GetFieldValueInTable("ACF", "NUMBER", "", "");
                string REFPCN = GetFieldValueInTable("ACF", "REFPCN", "", "");

                if (!string.IsNullOrEmpty(REFPCN) && !string.IsNullOrEmpty(accountName))
                {
                  int nRecNum = GetRecNo();

                  if ((isValidCondition("", _saftXML.ConvertWhere("ISINBY[BookyearNum]=True", "", SafTXML.CONVERTTYPE.WHERE, true))))
                  {
                    int nCountRef = 0;
                    string strValue = GetSQLCount("SELECT {static} NUMBER FROM \"" + strRootFile + "\" WHERE NUMBER='" + REFPCN + "'");
                    if (null != strValue && strValue != "")
                    {
                      try
                      {
                        nCountRef = Convert.ToInt32(strValue);
                      }
                      catch
                      {
                      }
                    }
                    if (nCountRef == 0)
                    {
                      if (ret.strREFPCNInvalid != "")
                        ret.strREFPCNInvalid += ", ";
                      ret.strREFPCNInvalid += accountName;
                    }
                  }
                  ActivateQuery("ACF", "ACF_REFPCN");
                  MoveAbsolutePos(nRecNum);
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
      // The elapsed milliseconds of the whole check go to the console.
      t1 = Environment.TickCount - t1;
      Console.WriteLine("Time refpcn {0}", t1);
      return ret;
    }
    public void SetSaftOpenBookYearPath(string strPath)
    {
      try {
        // Bound late: an engine without SaftOpenBookYearPath (020 has none) ends in the catch.
        ((dynamic)m_Wb).SaftOpenBookYearPath(strPath);
      } catch
      {
      }
      return;
    }
    /// <summary>
    /// Despite the name, looks up a book year by short label. The loop does not stop at a match, so
    /// the last book year with that label wins. If nothing matches, every field is null. It also
    /// refreshes ACTIVEBOOKYEARPATH, ISANA and ISASSET for analytical or asset folders.
    /// </summary>
    public BookYear getBookYearFromCivilYear(string strShortLabel)
    {
      BookYear ret = new BookYear();

      if (m_Wb.Param["ISANA"] == "1" || m_Wb.Param["ISASSET"] == "1")
      {

        strACTIVEBOOKYEARPATH = m_Wb.Param.PathName;
        if (strACTIVEBOOKYEARPATH != "")
        {
          if (strACTIVEBOOKYEARPATH.ElementAt(strACTIVEBOOKYEARPATH.Length - 1) != '\\')
          {
            strACTIVEBOOKYEARPATH += @"\";
          }
          strACTIVEBOOKYEARPATH += m_Wb.Param.ShortName;
          bISASSET = m_Wb.Param["ISASSET"].Trim() == "1";
          bISANA = m_Wb.Param["ISANA"].Trim() == "1";
        }
      }
      int nMaxBookYears = 0;


      string strCount = m_Wb.Param["BOOKYEARCOUNT"];
      if (strCount != null && strCount != "")
      {
        try
        {
          nMaxBookYears = Convert.ToInt32(strCount);
        }
        catch {
        }
      }
      for (int nBookYear = 0; nBookYear < nMaxBookYears; nBookYear++)
      {
        string strLibelle = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".SHORTLABEL"];


        string strYears = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".PERDATE"];

        string strClosingDate = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + "STATUS"];

        if (null != strLibelle && strLibelle.CompareTo(strShortLabel) == 0 )
        {
          if (null != strYears && strYears != "")
          {
            ret.SHORTLABEL = strLibelle;
            string strChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // The book year's one-based index picks its character: book year 11 gives "B".
            ret.BOOKYEAR = strChar.Substring(nBookYear + 1, 1);
            try
            {

              // A missing STATUS makes ToUpper throw. The catch then leaves both paths unset,
              // while the label and book year are already filled.
              if (m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
              {
                ret.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".NAMEARCH"];
                ret.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".PATHARCH"];
              }
              else
              {
                ret.BOOKYEARPATH = m_Wb.Param.PathName;
                ret.BACKUPFOLDERNAME = "";
              }
            }
            catch
            {
            }
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Finds the book years that overlap a calendar year, using DDMMYYYY chunks in PERDATE. A chunk
    /// "0101"+year marks a start, with PERIOD set to the chunk index. A chunk "3112"+year marks an
    /// end, with PERIOD set to its index; failing that, the last "0112"+year chunk is used with
    /// PERIOD 99. One book year can therefore be added twice, once as start and once as end.
    /// </summary>
    public List<BookYear> getBookYearListFromCivilYear(string strYear)
    {
      List<BookYear> listRet = new List<BookYear>();
      int nMaxBookYears = 99;
      try
      {
        nMaxBookYears = Convert.ToInt32(m_Wb.Param["BOOKYEARCOUNT"]);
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
            ACTIVEBOOKYEARPATH += @"\";
          }
          ACTIVEBOOKYEARPATH += m_Wb.Param.ShortName;
          bISASSET = m_Wb.Param["ISASSET"].Trim() == "1";
          bISANA = m_Wb.Param["ISANA"].Trim() == "1";
        }
      }
      //take year which contains startdate or ends with enddate
      string strStartYear = "0101" + strYear;
      string strEndYear = "3112" + strYear;
      string strEndYearWithoutDay = "0112" + strYear;
      bool bStarteedToLook = false;
      for (int nBookYear = 0; nBookYear < nMaxBookYears; nBookYear++)
      {
        string strYears = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".PERDATE"];
        if (strYears != null && strYears != "")
        {

          int nIndex = strYears.Length;
          bool bIsFullYear = true;
          int nStartIndex = strYears.IndexOf(strStartYear);
          int nEndIndex = strYears.IndexOf(strEndYear);
          if (nEndIndex == -1)
          {
            nEndIndex = strYears.LastIndexOf(strEndYearWithoutDay);
            bIsFullYear = false;
          }

          if (nStartIndex != -1)
          {
            bStarteedToLook = true;
            string strLibelle = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".SHORTLABEL"];
            if (strLibelle == null || strLibelle == "")
            {
              // A book year without a short label stops the whole scan, not just this entry.
              break;
            }

            BookYear newDate = new BookYear();
            newDate.SHORTLABEL = strLibelle;
            string strChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            newDate.BOOKYEAR = strChar.Substring(nBookYear + 1, 1);
            int nPeriod = 0;
            try
            {
              if (nStartIndex != 0)
                nPeriod = System.Convert.ToInt32(nStartIndex / 8);
              newDate.PERIOD = nPeriod.ToString();

              if (m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
              {
                newDate.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".NAMEARCH"];
                newDate.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".PATHARCH"];
              }
              else
              {
                newDate.BACKUPFOLDERNAME = "";
                newDate.BOOKYEARPATH = m_Wb.Param.PathName;
              }
              listRet.Add(newDate);

            }
            catch
            {
            }
          }
          if (nEndIndex != -1)
          {
            string strLibelle = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".SHORTLABEL"];
            if (strLibelle == null || strLibelle == "")
            {
              break;
            }

            BookYear newDate = new BookYear();
            newDate.SHORTLABEL = strLibelle;
            string strChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            newDate.BOOKYEAR = strChar.Substring(nBookYear + 1, 1);
            int nPeriod = 0;
            try
            {
              if (!bIsFullYear)
              {
                nPeriod = 99;
              }
              else
                nPeriod = System.Convert.ToInt32(nEndIndex / 8);
              newDate.PERIOD = nPeriod.ToString();

              if (m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
              {
                newDate.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".NAMEARCH"];
                newDate.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".PATHARCH"];
              }
              else
              {
                newDate.BACKUPFOLDERNAME = "";
                newDate.BOOKYEARPATH = m_Wb.Param.PathName;
              }
              listRet.Add(newDate);

            }
            catch
            {
            }

          }
          else if (bStarteedToLook)
          {
            // After a start has been found, a book year with neither marker is added when the year
            // text first appears at a chunk's year position (offset 4 within the 8 characters).
            // Such entries have no PERIOD. A year not found at all gives -1, which is never 4.
            if ((strYears.IndexOf(strYear) % 8) == 4)
            {
              //add year if it is between two book year
              string strLibelle = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".SHORTLABEL"];
              if (strLibelle != null && strLibelle != "")
              {
                BookYear newDate = new BookYear();
                newDate.SHORTLABEL = strLibelle;
                string strChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                newDate.BOOKYEAR = strChar.Substring(nBookYear + 1, 1);
                if (m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".STATUS"].ToUpper().CompareTo("CLOSED") == 0)
                {
                  newDate.BACKUPFOLDERNAME = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".NAMEARCH"];
                  newDate.BOOKYEARPATH = m_Wb.Param["BOOKYEAR" + (nBookYear + 1).ToString() + ".PATHARCH"];
                }
                else
                {
                  newDate.BACKUPFOLDERNAME = "";
                  newDate.BOOKYEARPATH = m_Wb.Param.PathName;
                }
                listRet.Add(newDate);
              }
            }
          }
        }
      }
      return listRet;
    }
    /// <summary>
    /// Maps the current book year number to one character, the inverse of getSigIndiceOfBookYear.
    /// Numbers above 35 make Substring throw.
    /// </summary>
    public string getBookYear()
    {
      if (m_Wb != null)
      {
        string strChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        return strChar.Substring(m_Wb.Param.CurrentBookYearNumber, 1);
      }
      return "";
    }
    public Int16 getBookYearCount()
    {
      if (m_Wb != null)
      {
        return (Int16)m_Wb.Bookyear.Count;
      }
      return 0;
    }

    public Int16 getCurrentBookYearAsNumber()
    {
      if (m_Wb != null)
      {
        return (Int16)m_Wb.Param.CurrentBookYearNumber;
      }
      return 0;
    }
    /// <summary>
    /// The number of a one-character book year as text, the inverse of getBookYear: "3" gives "3",
    /// "B" gives "11". Anything else gives "".
    /// </summary>
    public string getSigIndiceOfBookYear(string strBookYear)
    {
      string strChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
      if (strBookYear == null || strBookYear.Trim().Length != 1 || strChar.IndexOf(strBookYear.Trim().ToUpper()) == -1)
        return "";
      return strChar.IndexOf(strBookYear.Trim().ToUpper()).ToString();
    }
    public string getSigIndiceOfCurrentYear()
    {
      return getSigIndiceOfBookYear(getBookYear());
    }
    /// <summary>
    /// Used only for SQL folders. Requires Init (for brideVio) and LoadParamXML (for the account
    /// types) to have run first.
    /// </summary>
    public void initWBCSQLObject(List<SafTType> saftTypes)
    {
      if (isSQLFolder())
      {
        sqlSafT = new SqlSafT();
        sqlSafT.initObdaLinDatabase(brideVio);
        sqlSafT.initSaftAccountType(m_ZALRINEXBalance.AccountTypeSaft);

        sqlSafT.initSaftType(saftTypes);
      }
    }
    //set zalrinex to the folders path, will read xml params
    public void LoadParamXML(string strZALRINEXPath, string strFAIAApplicationPath, string strCountryCode)
    {
      // Each call replaces the previous parameters; XMLPARAMETERS lookups and initWBCSQLObject
      // read the newest set.
      m_ZALRINEXBalance = new ZALRINEXBalanceInternalXML();
      m_ZALRINEXBalance.ReadParamXML(strZALRINEXPath, strFAIAApplicationPath, strCountryCode);
    }

    /// <summary>
    /// Splits text at any separator character and keeps each separator as its own element. "-&gt;"
    /// is never split. "A-&gt;B*C" gives ["A-&gt;B", "*", "C"], and "+A" gives ["", "+", "A"]. Text
    /// without separators comes back as a single element.
    /// </summary>
    private string[] SplitStringWithSeparator(string strToSplit, char[] Separator)
    {
      List<string> tempList = new List<string>();
      int nIndex = 0;
      int nCurrPos = 0;
      do
      {
        nIndex = strToSplit.IndexOfAny(Separator, nIndex);
        if (nIndex != -1)
        {
          if (strToSplit.Substring(nIndex, 1) == "-" && (nIndex + 1) < strToSplit.Length && (strToSplit.Substring(nIndex, 2) == "->"))
          {
            nIndex = nIndex + 1;
            // continue in a do-while jumps straight to the loop condition. nCurrPos therefore
            // stays at the start of the current piece, and the arrow becomes part of it.
            continue;
          }
          tempList.Add(strToSplit.Substring(nCurrPos, nIndex - nCurrPos));
          tempList.Add(strToSplit.Substring(nIndex, 1));
          nIndex++;
        }
        else
        {
          if (nCurrPos == 0)
          {
            tempList.Add(strToSplit);
          }
          else
          {
            tempList.Add(strToSplit.Substring(nCurrPos));
          }
        }
        // After the last piece nIndex is -1, which ends the loop. A trailing separator sets nIndex
        // to the length, which ends it too.
        nCurrPos = nIndex;

      }
      while (nIndex != -1 && nIndex < strToSplit.Length);
      return tempList.ToArray();
    }
    /// <summary>
    /// Reads ObdalinPath under the last subkey of the ObdaLin key, in the order GetSubKeyNames
    /// returns them, which is not sorted here. The 64-bit view is checked first, then Wow6432Node,
    /// with c:\Obdalin as the fallback.
    /// </summary>
    public string GetZALRINEXApplicationPath()
    {
      string strPath = @"c:\Obdalin";
      RegistryKey rk = null;
      string strRegistryLocal = @"Software\Obdalin\Obdalin";
      try
      {
        rk = Registry.LocalMachine.OpenSubKey(strRegistryLocal);
      }
      catch
      {
      }
      if (rk == null)
      {
        try
        {
          strRegistryLocal = @"Software\Wow6432Node\Obdalin\Obdalin";
          rk = Registry.LocalMachine.OpenSubKey(strRegistryLocal);
        }
        catch
        {
        }
      }
      // A key without subkeys keeps the c:\Obdalin default. A missing ObdalinPath value under the
      // chosen subkey also gives that default.
      if (rk != null && rk.SubKeyCount > 0)
      {
        string[] strKeys = rk.GetSubKeyNames();
        if (strKeys != null)
        {
          string strLast = strKeys[strKeys.Length - 1];
          if (strLast != null && strLast != "")
          {
            string strRegistry = @"HKEY_LOCAL_MACHINE\" + strRegistryLocal + @"\" + strLast;

            string strPathFromReg = (string)Microsoft.Win32.Registry.GetValue(strRegistry, "ObdalinPath", @"c:\Obdalin");
            if (strPathFromReg != null && strPathFromReg != "")
            {
              strPath = strPathFromReg;
            }
          }
        }
      }
      return strPath;
    }
    /// <summary>
    /// A folder counts as SQL when folder.data exists in its path. Any exception, or no connection,
    /// gives false. AddQuery, GetFieldValueInTable, CheckREFPCN and initWBCSQLObject all branch on
    /// this result.
    /// </summary>
    public bool isSQLFolder()
    {
      try
      {
        if (m_Wb != null)
        {
          return System.IO.File.Exists(Path.Combine(m_Wb.Param.PathName, "folder.data"));
        }
      }
      catch
      {
      }
      return false;
    }
  }
}
