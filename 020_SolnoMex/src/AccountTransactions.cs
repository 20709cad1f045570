/*
 * Holds shared settings (database, parameters, period range, book year, filters and flags) and
 * hands them to the AccountTransaction objects it creates through Item and WichAccount. It also
 * rebuilds a per-book-year table of period totals. The PeriodRange setter turns a two-item "x,y"
 * range into two-digit period numbers, so Param, SocParam and TheBookyearNum must be set before
 * it. PrecCalcACT deletes the totals table, recreates it through BlnCreateFile and indexes it. It
 * then walks the accounts from an ACF query and sums the ACT amounts of each period into ACTTOT
 * rows.
 */
using Microsoft.Vbe.Interop.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using static SolnoMex.ObdalinObject64;
using SolnoMex.Tools;

namespace SolnoMex
{
    /// <summary>
    /// The Guid fixes the COM class id that clients use, and ComVisible exposes the public members
    /// to COM callers.
    /// </summary>
    [System.Runtime.InteropServices.Guid("0531ad55-ccff-487a-8083-93a27fee6855")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class AccountTransactions :
    #region IAccountTransactions implementation
    IAccountTransactions
                        #endregion
    {
        #region Private properties
        /// <summary>
        /// The Type and Genre setters also copy their values into m_Fields, so the field
        /// definitions follow these values.
        /// </summary>
        private int m_Type;
        private int m_Genre;
        private int m_nSortOrder = 0;
        private Fields m_Fields;
        private bool m_bIsAccessToAllAccounts = false;
        /// <summary>
        /// After a set, holds either the normalized "NN,NN" form or "1000" when no Param is set or
        /// validation fails.
        /// </summary>
        private string m_strThePeriodRange;
        private int m_nTheBookyearNum;
        private DBClass_ADS m_CurrentDB = null;
        private Param m_Param = null;
        private SocParam m_SocParam = null;
        private bool m_nCalcSum = false;
        private bool m_bnWithMatched = false;
        private Microsoft.Office.Interop.Excel.Application m_ExcelApp = null;
        private Options m_Options = null;
        private string m_nCategoryFilter = "";
        #endregion Private properties

        /// <summary>
        /// m_CurrentDB and SocParam are still null at this point, so Fields starts with nulls;
        /// LoadFieldDefs later assigns the real objects.
        /// </summary>
        public AccountTransactions()
        {
            //recover the DB object
            FieldS = new Fields();
            FieldS.CurrentDB = m_CurrentDB;
            FieldS.CurrentSocParam = this.SocParam;
        }


        #region implementation
        public int SortOrder
        {
            get { return m_nSortOrder; }
            set { m_nSortOrder = value; }
        }
        public int Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Relies on m_Fields being non-null; the constructor creates one, so this only
                // fails if FieldS was set to null.
                m_Fields.pType = value;
            }
        }
        public int Genre
        {
            get { return m_Genre; }
            set
            {
                m_Genre = value;
                m_Fields.pGenre = value;
            }
        }
    
        public bool IsAccessToAllAccounts
        {
            get { return m_bIsAccessToAllAccounts; }
            set { m_bIsAccessToAllAccounts = value; }
        }
    
        public Fields FieldS
        {
            get { return m_Fields; }
            set { m_Fields = value; }
        }
    
        internal DBClass_ADS CurrentDB
        {
            get { return m_CurrentDB; }
            set { m_CurrentDB = value; }
        }
    
        public Param Param
        {
            get { return m_Param; }
            set { m_Param = value; }
        }
    
        internal SocParam SocParam
        {
            get { return m_SocParam; }
            set { m_SocParam = value; }
        }
    
        public bool CalcSum
        {
            get { return m_nCalcSum; }
            set { m_nCalcSum = value; }
        }
    
        public string PeriodRange
        {
            get { return m_strThePeriodRange; }
            set
            {
                // The raw value is stored first and then overwritten by "1000" or by the
                // normalized range below.
                m_strThePeriodRange = value;
                Periods hPeriod = new Periods();
                string[] nPeriod = new string[2];
                int i;
                string cPeriod1 = "";
                string cPeriod2 = "";
                bool lPotential = false;

                // Without Param nothing can be checked, so the range falls back to "1000" and an
                // error is logged.
                if (m_Param == null)
                {
                    m_strThePeriodRange = "1000";
                    ObdalinObject64.Log.Error = "No param object";
                    return;
                }
                if (!(Tools.Tools.ValidatePeriod(value, m_Param)))
                {
                    m_strThePeriodRange = "1000";
                    return;
                }

                //*** Retreive period sequance x,y ***
                int xnothing = 0;
                // A first character that is not a digit marks a named period, which Param
                // translates for TheBookyearNum; lPotential records that a translation happened.
                if (!int.TryParse(value.Substring(0, 1), out xnothing) && value.Substring(0, 1) != "0")
                {
                    cPeriod1 = m_Param.TranformPeriodToVal(Tools.Tools.GetItemFromList(value, 1), TheBookyearNum);
                    lPotential = true;
                }
                else
                    cPeriod1 = Tools.Tools.GetItemFromList(value, 1);

                if (!int.TryParse(Tools.Tools.GetItemFromList(value, 2).Substring(0, 1), out xnothing) && Tools.Tools.GetItemFromList(value, 2).Substring(0, 1) != "0")
                {
                    cPeriod2 = m_Param.TranformPeriodToVal(Tools.Tools.GetItemFromList(value, 2), TheBookyearNum);
                    lPotential = true;
                }
                else
                    cPeriod2 = Tools.Tools.GetItemFromList(value, 2);

                if (lPotential == true)
                {
                    // If both translations come back blank, the items become "Error", which fails
                    // int.Parse in the numeric branch below and ends up as 00.
                    if (cPeriod1.Trim() == "" && cPeriod2.Trim() == "")
                    {
                        value = "Error,Error";
                    }
                    else
                    {
                        value = cPeriod1 + "," + cPeriod2;
                    }

                }
                //*** end retreive period sequence x,y ***

                hPeriod.SocParam = this.SocParam;
                // hPeriod.Count is used in the literal branch; this line throws if SocParam is
                // null.
                hPeriod.BookYearNum = this.SocParam.SigIndiceOfYear();


                // Items shorter than 8 characters are period numbers, for example "3,12" gives
                // "03,12"; an item that int.Parse rejects stays 0 through the empty catch and
                // becomes "00".
                if (Tools.Tools.GetItemFromList(value, 1).Length < 8) //number
                {
                    int nChiffresPeriode = 0;
                    string strPeriode = Tools.Tools.GetItemFromList(value, 1);
                    try
                    {
                        nChiffresPeriode = int.Parse(strPeriode);
                    }
                    catch
                    {
                    }
                    nPeriod[0] = nChiffresPeriode.ToString("00");
                    nChiffresPeriode = 0;
                    strPeriode = Tools.Tools.GetItemFromList(value, 2);
                    try
                    {
                        nChiffresPeriode = int.Parse(strPeriode);
                    }
                    catch
                    {
                    }
                    nPeriod[1] = nChiffresPeriode.ToString("00");
                }
                else //literral
                {
                    // Longer items are looked up in the PerLib text of the book year, which is
                    // TheBookyearNum or the current one when it is 0. The offset divided by 8
                    // gives the period index, so a match at offset 24 gives "03". A missing label
                    // gives -1 / 8 = 0, which is "00".
                    for (i = 0; i <= 1; i++)
                    {
                        string nCurrentBookyearNum
                            = (this.TheBookyearNum == 0 ? this.SocParam.CurrentBookYearNum : this.TheBookyearNum).ToString();

                        int pos = m_SocParam.PerLib(nCurrentBookyearNum).IndexOf(Tools.Tools.GetItemFromList(value, 1 + i)) / 8;
                        nPeriod[i] = pos.ToString("00");

                        // An end index one below hPeriod.Count becomes "99". The test reads
                        // nPeriod[1] in both passes; on the first pass that entry is still null,
                        // which Convert.ToInt32 turns into 0.
                        if (System.Convert.ToInt32(nPeriod[1]) + 1 == hPeriod.Count)
                        {
                            nPeriod[i] = "99";
                        }
                    }
                }
                m_strThePeriodRange = nPeriod[0] + "," + nPeriod[1];
            }
        }
        /// <summary>
        /// Only the part before the first comma is checked, so "5,abc" is judged by "5" alone.
        /// </summary>
        public bool ValidatePeriod(string strPeriod)
        {
            if (!(strPeriod.IndexOf(',') == -1))
            {
                strPeriod = strPeriod.Substring(0, strPeriod.IndexOf(','));
            }

            if (strPeriod == "")
            {
                return false;
            }
            try
            {
                // A numeric item must index an existing, named period of the TheBookyearNum book
                // year in Param.
                int nPeriod = System.Convert.ToInt32(strPeriod);
                strPeriod = this.Param.BookYears.GetBookYearWithBookYearNum(TheBookyearNum).Periods.ElementAt(nPeriod).Name;
                if (strPeriod == "")
                {
                    return false;
                }
            }
            catch
            {
                // The catch handles both non-numeric text and an index that ElementAt rejects. "0"
                // and "00" pass as they are; any other text must not make AdjustPeriode return
                // "Error".
                if (strPeriod != "00" && strPeriod != "0")
                {
                    strPeriod = this.Param.AdjustPeriode(strPeriod);
                    if (strPeriod == "Error")
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public int TheBookyearNum
        {
            get { return m_nTheBookyearNum; }
            set { m_nTheBookyearNum = value; }
        }
        public bool WithMatched
        {
            get { return m_bnWithMatched; }
            set { m_bnWithMatched = value; }
        }
        public Microsoft.Office.Interop.Excel.Application ExcelApp
        {
            get { return m_ExcelApp; }
            set { m_ExcelApp = value; }
        }
        public Options Options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }
        public string YearTransaction
        {
            // Write-only: it turns a book year name into its number and is silently ignored while
            // SocParam is null.
            set {
                if (this.SocParam != null)
                {
                    TheBookyearNum = this.SocParam.GetBookyearNumFromName(value);
                }
            }
        }
        public string CategoryFilter 
        { 
            get { return m_nCategoryFilter; }
            set { m_nCategoryFilter = value; } 
        }
        public string GetThePathofExisintFile
        {
            // Builds the totals file name the same way as PrecCalcACT, but with
            // SigIndiceOfYear(0). Example: short name "ABC" and index 5 give "ABC_TOTPER05"; index
            // 12 gives "ABC_TOTPER012", because the "0" is literal. Without SocParam the name is
            // empty and only ".DBF" is tested.
            get
            {
                string strPath = "";
                string strTotalFileName = "";
                if (m_SocParam != null) {
                    strPath = m_SocParam.SigIndiceOfYear(0).ToString();
                    strTotalFileName
                        = m_SocParam.PathName + "\\" + m_SocParam.SocShortName.Trim() + "_TOTPER0" + strPath;
                }

                if (CurrentDB.tableExists(strTotalFileName + ".DBF"))
                {
                    return strTotalFileName + ".DBF";
                }
                return "";
            }
        }
        /// <summary>
        /// Must run after CurrentDB and SocParam are set, because the constructor could only pass
        /// nulls to Fields.
        /// </summary>
        public void LoadFieldDefs()
        {
            //it needs the db object and the socparam object in order to fullfil its construction ...
            m_Fields.CurrentDB = CurrentDB;
            m_Fields.CurrentSocParam = this.SocParam;
            m_Fields.LoadFieldDefs();
        }
        /// <summary>
        /// Copies every shared setting onto a new item. A range containing a comma, such as
        /// "400000,499999", goes to Range; any other text, such as "400000", goes to Number and
        /// Range stays "".
        /// </summary>
        public AccountTransaction Item(string range)
        {
            //Item range and Item(range)
            AccountTransaction newAccountTransaction = new AccountTransaction();

            newAccountTransaction.Type = m_Type;
            newAccountTransaction.SocParam = m_SocParam;
            newAccountTransaction.Db = m_CurrentDB;
            newAccountTransaction.FieldS = FieldS;
            newAccountTransaction.TheBookyearNum = TheBookyearNum;
            newAccountTransaction.ThePeriodRange = m_strThePeriodRange;
            newAccountTransaction.Param = m_Param;
            newAccountTransaction.WithMatched = WithMatched;
            newAccountTransaction.Range = "";
            newAccountTransaction.ExcelApp = m_ExcelApp;
            newAccountTransaction.Options = m_Options;
            newAccountTransaction.CategoryFilter = CategoryFilter;
            newAccountTransaction.SortOrder = SortOrder;
            newAccountTransaction.nCalcSum = m_nCalcSum;
            newAccountTransaction.IsAccessToAllAccounts = IsAccessToAllAccounts;

            if (!(range.IndexOf(",") == -1))
            {
                newAccountTransaction.Range = range;
            }
            else
            {
                newAccountTransaction.Number = range;
            }
            return newAccountTransaction;
        }
        public string GetPathOfactFile
        {
            // Unlike the totals file, this uses SocParam.Name and adds a backslash only when
            // PathName lacks one. It returns "" without SocParam.
            get
            {
                string nFileName = "";
                if (m_SocParam != null)
                {
                    nFileName = m_SocParam.PathName;
                    if (!(nFileName.EndsWith("\\")))
                    {
                        nFileName += "\\";
                    }
                    nFileName = nFileName + m_SocParam.Name.Trim() + "_ACT.DBF";
                }
                return nFileName;
            }
        }
        public bool IsFileTotPerExist
        {
            // Checks the disk directly with File.Exists rather than through CurrentDB, and returns
            // false when SocParam is null.
            get
            {
                if (m_SocParam != null)
                {
                    string strPath;
                    string strTotFile = m_SocParam.SigIndiceOfYear().ToString();

                    // Uses SocShortName and the significant index, like
                    // GetThePathofExisintFile.
                    strPath = m_SocParam.PathName + "\\" + m_SocParam.SocShortName.Trim() + "_TOTPER0" + strTotFile;
                    if (System.IO.File.Exists(strPath + ".DBF"))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Builds a lighter item that carries only type, database, SocParam and the access flag.
        /// DetermineCompte is assigned last, after the objects it may need are in place.
        /// </summary>
        public AccountTransaction WichAccount(string Account, int Type)
        {
            AccountTransaction newAccountTransaction = new AccountTransaction();
            newAccountTransaction.Type = Type;
            newAccountTransaction.Db = this.CurrentDB;
            newAccountTransaction.SocParam = this.SocParam;
            newAccountTransaction.IsAccessToAllAccounts = IsAccessToAllAccounts;

            newAccountTransaction.DetermineCompte = Account;

            return newAccountTransaction;
        }
        #endregion

        /// <summary>
        /// Create a new file
        /// </summary>
        /// <param name="the_path"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        private bool BlnCreateFile(string the_path, string dbName)
        {
            // Both objects are needed, the database to create the table and SocParam to choose the
            // amount column; a missing one is logged and gives false.
            if (m_CurrentDB == null)
            {
                ObdalinObject64.Log.Error = "No currentDB object";
                return false;
            }
            if (m_SocParam == null)
            {
                ObdalinObject64.Log.Error = "No socParam object";
                return false;
            }
            if (!(the_path.EndsWith("\\")))
            {
                the_path += "\\";
            }

            // Row layout: ACCTYPE of 1 character, ACCOUNT of 8, PERIOD of 2, and an amount of 17
            // digits with 3 decimals, named AMOUNTEUR or AMOUNT by the euro flag.
            DBClass_ADS.FileStructure oStruct = new DBClass_ADS.FileStructure();
            oStruct.Path = the_path;
            oStruct.Name = dbName;
            oStruct.Alias = "ACTTOT";//mais pas pertinent.
            oStruct.sx_CreateField("ACCTYPE", "C", 1, 0);
            oStruct.sx_CreateField("ACCOUNT", "C", 8, 0);
            oStruct.sx_CreateField("PERIOD", "C", 2, 0);
            if (m_SocParam.IsBookYearInEuro())
            {
                oStruct.sx_CreateField("AMOUNTEUR", "N", 17, 3);
            }
            else
            {
                oStruct.sx_CreateField("AMOUNT", "N", 17, 3);
            }

            if (!(m_CurrentDB.CreateNewTable(oStruct)))
            {
                return false;
            }
            else
            {
                // Any earlier ACTTOT alias is closed so the new file can be opened exclusively
                // under that name; the result tells whether that open worked, and the table stays
                // open on success.
                m_CurrentDB.FileClose("ACTTOT");
                if (m_CurrentDB.OpenFileExternal("ACTTOT", the_path + dbName + ".dbf", "EXCLUSIVE", true, true))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Calculation of the totper file. 
        /// the typechoice determine what this methode has to do
        /// if the typechoice is not 0 then it calculate the totper file else it only deletes the existing one
        /// </summary>
        /// <param name="TypeChoice"></param>
        /// <param name="CallbackObject"></param>
        /// <returns></returns>
        public bool PrecCalcACT(byte TypeChoice, TextBox CallbackObject = null)
        {
            bool lValue;                // We place this variable to save the result the add
            string nCursor, nPeriod;    //Parameter for the query
            string strRealCompte = "";  // variable used to save and process account
            string strAmountwhatever = "AMOUNT";    //dans le but dans une autre methode de permettre une autre valeur que amount
            decimal dAmountA;

            dAmountA = 0;
            if (m_SocParam == null)
            {
                ObdalinObject64.Log.Error = "No socparam object";
                return false;
            }
            if (m_CurrentDB == null)
            {
                ObdalinObject64.Log.Error = "No currentDB object";
                return false;
            }

            // The file name matches GetThePathofExisintFile and IsFileTotPerExist, so those
            // properties find what this method writes.
            string bookyearNum = m_SocParam.SigIndiceOfYear().ToString();
            string totPerFullFileName = 
                      m_SocParam.PathName + "\\"
                    + m_SocParam.SocShortName.Trim() + "_TOTPER0"
                    + bookyearNum;
            IntPtr HideRecno = new IntPtr(0);   //Fixe param of the createindex
            string CurYear;
            int CircularCount;
            try
            {
                // The old table and its index are always removed first, so TypeChoice 0 only
                // deletes and returns true.
                if (m_CurrentDB.tableExists(totPerFullFileName + ".DBF"))
                {
                    m_CurrentDB.CloseAlias("ACTTOT");
                    m_CurrentDB.tableDelete(totPerFullFileName + ".DBF");
                    m_CurrentDB.indexDelete(totPerFullFileName + ".CDX");
                }
                if (TypeChoice == 0)
                {
                    return true;
                }
                if (!(BlnCreateFile(m_SocParam.PathName, m_SocParam.SocShortName.Trim() + "_TOTPER0" + bookyearNum)))
                {
                    return false;
                }
                // BlnCreateFile left the file open under ACTTOT; it is closed so it can be
                // reopened below with its own mode.
                m_CurrentDB.CloseAlias("ACTTOT");

                // The amount column is chosen by IsBookYearInEuro, as in BlnCreateFile, so the
                // writes reach the created column.
                if (m_SocParam.IsBookYearInEuro())
                {
                    strAmountwhatever = "AMOUNTEUR";
                }
                else
                {
                    strAmountwhatever = "AMOUNT";
                }

                m_CurrentDB.ActivateAlias("ACT");

                // Exclusive access is used only while the index is built. The key is ACCTYPE plus
                // ACCOUNT, and deleted rows get space(9), the 1 + 8 characters of those two
                // fields.
                if (!(m_CurrentDB.FileOpenExternal("ACTTOT", totPerFullFileName + ".DBF", "EXCLUSIVE", "", false)))
                {
                    return false;
                }
                DBClass_ADS.IndexStructure oIndexStruct = new DBClass_ADS.IndexStructure("ACTTOT","GL",totPerFullFileName + ".CDX","iif (.not. deleted(),acctype+account,space(9))",DBClass_ADS.IndexStructure.IndexType.idxNone);
                m_CurrentDB.CreateNewIndexes(oIndexStruct, HideRecno);
                m_CurrentDB.CloseAlias("ACTTOT");
                // Reopened shared with the new CDX, which is how the writes below run.
                if (!(m_CurrentDB.FileOpenExternal("ACTTOT", totPerFullFileName + ".DBF", "SHARED", totPerFullFileName + ".CDX", false)))
                {
                    return false;
                }

                //creating the account file (per account) to do a circular query on it. 
                m_CurrentDB.AddQuery("ACF", "BROWACF", "GLNUMBER" + bookyearNum, "", 0, "3", "3", "NO COMMENT");
                m_CurrentDB.ActivateQuery("BROWACF");
                m_CurrentDB.MoveTop();
                CurYear = Tools.Tools.ValYear(m_SocParam.CurrentBookYearNum);
                // With 12 periods per year, CircularCount is 13: i runs from 0 to 12, then i = 13
                // becomes 99, and the loop stops because 100 is above 13.
                CircularCount = m_SocParam.NbrPerByYear() + 1;
                List<object>? fieldList;
                while (!(m_CurrentDB.SelectionEof()))    //circular query die hard
                {
                    // The account is padded to 8 characters, matching the ACCOUNT column and the
                    // key prefix in nCursor.
                    strRealCompte = Tools.Tools.UnTrim(m_CurrentDB.sx_GetString("NUMBER"), 8);
                    if (CallbackObject != null)
                    {
                        CallbackObject.Text = strRealCompte;
                    }
                    for (int i = 0; i <= CircularCount; i++)
                    {
                        //i = 99 => end of the loop. In that case, it's a balans account, so we have only on field to calcul
                        if (i == CircularCount) i = 99;

                        nPeriod = Tools.Tools.AdjustPer(i.ToString());
                        // The cursor is the account, then the year, then the two-digit period, and
                        // serves as both bounds of the ACTRES query on the GL index.
                        nCursor = strRealCompte + CurYear + nPeriod;
                        m_CurrentDB.AddQuery("ACT", "ACTRES", "GL", "", 0, nCursor, nCursor, "NO COMMENT");
                        m_CurrentDB.ActivateQuery("ACTRES");
                        m_CurrentDB.MoveTop();
                        dAmountA = 0;
                        while (!(m_CurrentDB.SelectionEof()))
                        {
                            try
                            {
                                // A value that cannot be read or converted is skipped, so the
                                // period total just leaves it out.
                                dAmountA = dAmountA + System.Convert.ToDecimal(m_CurrentDB.sx_GetDouble(strAmountwhatever));
                            }
                            catch (Exception)
                            {
                            }
                            m_CurrentDB.MoveNext();
                        }
                        // Periods that total zero write no row, so ACTTOT holds only non-zero
                        // sums.
                        if (dAmountA != 0)  
                        {
                            m_CurrentDB.ActivateAlias("ACTTOT");
                            if (m_CurrentDB.RecordAdd("ACTTOT"))
                            {
                                // The list alternates field names and values. ACCTYPE is always
                                // "3", and the amount is written as text into the column chosen
                                // above.
                                fieldList = new List<object> {
                                        "ACCTYPE", "3",
                                        "PERIOD", nPeriod,
                                        strAmountwhatever, dAmountA.ToString(),
                                        "ACCOUNT", strRealCompte
                                    };

                                lValue = m_CurrentDB.PutFieldValue(fieldList.ToArray());
                            }
                        }
                    }
                    // The inner loop switched to ACTRES and ACTTOT, so ACF must be reactivated
                    // before moving to the next account.
                    m_CurrentDB.ActivateAlias("ACF");
                    m_CurrentDB.MoveNext();
                }
                m_CurrentDB.FlushAndUnLock("ACTTOT");
                return true;
            }
            catch (Exception)
            {
                // Any exception gives false, and the rows written so far stay in ACTTOT.
                return false;
            }
        }
    }
}
