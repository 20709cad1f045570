/*
 * Builds the list of company codes (dossiers) a user may open and checks whether a dossier also
 * exists as a local copy. It also stores and applies Excel sheet options. Dossiers walks the USERS
 * alias of its database object. From the SYSTEM rows it maps each path to its company code, and
 * from the user's own rows and alternate-name rows it collects codes. For each listed code it asks
 * IsLocalDossierExist whether a separate local copy exists under MainPath, adding an extra entry
 * if so. Options keeps three sheet flags and a language, saves them to and reads them from the
 * current user's registry, and clears and reformats the active Excel sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;

using static SolnoMex.ObdalinObject64;
using SolnoMex.Tools;
using System.Runtime.InteropServices;


namespace SolnoMex
{
    public partial class Dossier
    {
        /// <summary>
        /// This part of the partial Dossier class adds only a public parameterless constructor.
        /// </summary>
        public Dossier()
        {
        }
    }

    [Guid("61304c5f-3982-4769-85d9-d23a8d876dc5"),
    ComVisible(true)]
    public partial class Dossiers : IDossiers
    {
        /// <summary>
        /// While this holds 1, GetCompanyListSorted skips the database entirely and returns a fixed
        /// one-entry list; any other value makes it read the USERS alias.
        /// </summary>
        public long LoginSucceeded
        {
            get { return m_nLoginSucceeded; }
            set { m_nLoginSucceeded = value; }
        }

        /// <summary>
        /// When true, GetCompanyListSorted also lists codes ending in a dash plus a four-digit year
        /// above 1900, which it otherwise treats as archived bookyears and leaves out.
        /// </summary>
        private bool m_bShowArchivedBookyears = false;

        public bool ShowArchivedBookyears
        {
            get { return m_bShowArchivedBookyears; }
            set { m_bShowArchivedBookyears = value; }
        }

        /// <summary>
        /// IsLocalDossierExist appends "data\" straight onto this value, so it needs a trailing
        /// backslash to form a valid folder path.
        /// </summary>
        public string MainPath
        {
            get { return m_strMainPath; }
            set { m_strMainPath = value; }
        }

        /// <summary>
        /// Init dereferences m_User and m_currentDB without null checks, so both must be assigned
        /// before it runs; GetCompanyListSorted returns null instead when either is missing.
        /// </summary>
        public User m_User = null;           // Users object
        internal DBClass_ADS m_currentDB = null;    // Database object
        private string m_strMainPath = null;        // Main Path
        private long m_nLoginSucceeded = 1;      // login succeeded if value 1, otherwise connection with alias USERS

        public Dossiers()
        {
        }

        /// <summary>
        /// Pads the user name to the fixed 15-character width that USERS-&gt;NAME values are
        /// compared in, then loads the user cursor before the path cursor.
        /// </summary>
        public void Init()
        {
            // overlap user name with ' ' until 15 characters
            string strUsername = Tools.Tools.InsertCharInString(m_User.Name, ' ', 15);

            // open (activate) alias 'USER'
            m_currentDB.LoadUserCursor(strUsername, false);
            m_currentDB.LoadPathCursor(false);
        }

        /// <summary>
        /// Scans every USERS record in one pass and collects CODESOC values from rows whose NAME
        /// equals the padded user or alternate name, plus a local-copy entry where one exists. It
        /// then removes forbidden and adjacent-duplicate codes and returns them sorted. Returns
        /// null when no database or user is set, when the USERS alias or user name is missing, or
        /// when nothing survives filtering.
        /// </summary>
        public string[] GetCompanyListSorted()
        {
            string[] tabCompanies = null;
            string[] tabArchivedCompanies = null;
            long i = 0;
            long j = 0;
            string strUser, strMainPath, strCodesoc, strDate;

            Dictionary<string, string> mainPathCodesoc = new Dictionary<string, string>();

            string strUserNameAlternate;
            string strCodesocModifAccess;   // Pour gestion acces partage
            bool bIsArchived = false;       // to check if dossier isn't archived

            // The login flag short-circuits everything else: no database access happens while it
            // equals 1.
            if (m_nLoginSucceeded == 1)
            {
                tabCompanies = new string[1];
                tabCompanies[0] = "PARFILUX";
                return tabCompanies;
            }

            if (m_currentDB == null || m_User == null) return null;

            // retrieve name of user from user class
            strUser = m_User.Name;

            // move cursor to 'USER' Alias
            if (m_currentDB.IsAlias("USERS") == false || strUser.Trim() == "") return null;
            m_currentDB.ActivateAlias("USERS");

            // overlap user name with ' ' until 15 characters
            strUserNameAlternate = Tools.Tools.InsertCharInString(Tools.Tools.GetItemFromList(m_User.GetAlternateUsernameAndDossier(Tools.Tools.InsertCharInString(strUser, ' ', 15), false), 1), ' ', 15);
            // A blank alternate name is replaced by a padded run of '=' characters, so NAME is not
            // compared against a blank.
            if (strUserNameAlternate.Trim() == "")
            {
                // set to initial alternate username, for Ovh network record
                strUserNameAlternate = Tools.Tools.InsertCharInString("", '=', 15);
            }

            // Non-SYSTEM users get a "$code$" list used after the scan to hide the USERS and
            // GROUPS codes; for SYSTEM the empty string contains no "$...$", so nothing is hidden.
            if (Tools.Tools.InsertCharInString(strUser, ' ', 15) != Tools.Tools.InsertCharInString("SYSTEM", ' ', 15))
            {
                strCodesocModifAccess = "$USERS$GROUPS$";
            }
            else
            {
                strCodesocModifAccess = "";
            }
            // to store codesoc in each company

            // move selection to topline
            m_currentDB.MoveTop();

            // string to contain current username from db and '' (computer perspective)
            string strUserInDb = Tools.Tools.InsertCharInString(strUser, ' ', 15);

            // loop in user table records
            while (!m_currentDB.SelectionEof())
            {
                // fetching the main path of each company and set in dictionary
                if (m_currentDB.GetFieldValue("USERS->NAME").ToString().Trim() == "SYSTEM")
                {
                    // SYSTEM rows are matched on the trimmed name, unlike the user rows below,
                    // which must equal the 15-character padded form exactly.
                    strCodesoc = m_currentDB.GetFieldValue("USERS->CODESOC").ToString().Trim().ToUpper();
                    strMainPath = m_currentDB.GetFieldValue("USERS->PATH").ToString().Trim();
                    // Only the first path seen for a code is kept. Because the map grows during
                    // the same pass, a user row only finds SYSTEM rows that come before it.
                    if (!mainPathCodesoc.ContainsKey(strMainPath))
                    {
                        mainPathCodesoc.Add(strMainPath, strCodesoc);
                    }
                    if (strMainPath[strMainPath.Length - 1] != '\\')
                    {
                        strMainPath = strMainPath + "\\";
                    }
                }

                // adding in table($USER and $ALTERNUSERNAME)
                if (m_currentDB.GetFieldValue("USERS->NAME").ToString() == strUserInDb ||
                    m_currentDB.GetFieldValue("USERS->NAME").ToString() == strUserNameAlternate)
                {
                    // The archive test runs on the CODESOC field of the current row, e.g.
                    // "ABC-2019": the last '-' is at 3, length 8, 8-3=5, 2019>1900, so it counts
                    // as archived.
                    strDate = m_currentDB.GetFieldValue("CODESOC").ToString().Trim();
                    bIsArchived = false;
                    int nDot = strDate.LastIndexOf('-');
                    if(nDot != -1)
                    {
                        // determine bookyear dossier or not
                        try
                        {
                            // The && chain stops before Convert when the length check fails; a
                            // non-numeric suffix such as "ABC-20XY" throws FormatException, which
                            // leaves the code unarchived.
                            bIsArchived = (strDate.Length - nDot == 5) && (Convert.ToInt64(strDate.Substring(nDot + 1)) > 1900) && (nDot != 0);
                        }
                        catch (FormatException)
                        {
                        }
                    }
                    if (bIsArchived == false || m_bShowArchivedBookyears)
                    {
                        // resize array
                        if (tabCompanies == null)
                        {
                            tabCompanies = new string[1];
                        }
                        else
                        {
                            // The array grows by one slot per accepted row, and the raw, untrimmed
                            // CODESOC goes into the new last slot.
                            tabCompanies = (string[])Tools.Tools.ResizeArray(tabCompanies, (tabCompanies.Length + 1));
                        }

                        // add some information to the table
                        tabCompanies[tabCompanies.Length - 1] = m_currentDB.GetFieldValue("CODESOC").ToString();

                        // getting codesoc from file user
                        strCodesoc = m_currentDB.GetFieldValue("USERS->CODESOC").ToString().Trim().ToUpper();

                        // A local-copy entry is added only when some earlier SYSTEM row mapped a
                        // path to this code; that path and the trimmed code are handed to
                        // IsLocalDossierExist.
                        if (mainPathCodesoc.ContainsValue(strCodesoc))
                        {
                            // if local databse is exist
                            if (IsLocalDossierExist(Tools.Tools.findFirstKeyByValue(mainPathCodesoc, strCodesoc), m_currentDB.GetFieldValue("USERS->CODESOC").ToString().Trim()))
                            {
                                i += 1;
                                tabCompanies = (string[])Tools.Tools.ResizeArray(tabCompanies, (tabCompanies.Length + 1));
                                // add some information to the table
                                tabCompanies[tabCompanies.Length - 1] = m_currentDB.GetFieldValue("USERS->CODESOC").ToString().Trim().ToUpper() + " " + ConstVariables.LOCAL_DOSSIER_CAPTION;
                            }
                        }
                        // increment counter
                        i += 1;
                    }
                }
                // return to base
                m_currentDB.MoveNext();
            }
            // we sort the table
            j = 0;
            // strDate is reused as the previous-entry marker for the duplicate check; the first
            // entry visited is compared against this start value.
            strDate = "@@@@@@@@@@@@@@@@";
            // we will copy the first file
            if (tabCompanies != null)
            {
 
                // Walks the collected codes from last to first and skips an entry when it equals
                // the one visited just before it or appears as "$code$" in the forbidden list.
                // Only adjacent repeats are dropped, since sorting happens afterwards.
                for (i = tabCompanies.Length - 1; i >= 0; i--)
                {
                    // if it is a duplicate element 
                    // show forborden dossiers
                    if ((tabCompanies[i] == strDate || (strCodesocModifAccess.IndexOf("$" + tabCompanies[i] + "$") != -1)))
                    {
                        //  o nametreba atsezebris informacia
                    }
                    else
                    {
                        // unless etwas in 1´the Table
                        if (tabArchivedCompanies == null)
                        {
                            tabArchivedCompanies = new string[1];
                        }
                        else
                        {
                            tabArchivedCompanies = (string[])Tools.Tools.ResizeArray(tabArchivedCompanies, (tabArchivedCompanies.Length + 1));
                        }
                        // j counts the kept entries and always equals the index of the newly added
                        // last slot.
                        tabArchivedCompanies[j] = tabCompanies[i];
                        j = j + 1;
                    }
                    // The marker is updated for every entry, kept or skipped, so the comparison is
                    // always with the immediate neighbour in the original order.
                    strDate = tabCompanies[i];
                }
                // If the 1´the contains at least one element save sort
                if (tabArchivedCompanies != null)
                {
                    // Sorting uses the default string comparer, which is culture-sensitive.
                    Array.Sort(tabArchivedCompanies);
                }
            }
            else
            {
                // Reached only when no USERS row matched the user or alternate name; the method
                // then returns null.
                Log.Error= "No information found for user : " + strUser;
            }
            return tabArchivedCompanies;

        }

        /// <summary>
        /// Check Local DB exist or not
        /// true->Exist; false->Not Exist
        /// </summary>
        /// <param name="PathInUsersFile">String, from User fileDataBase ADS</param>
        /// <param name="MyShortName">String, CodeSoc</param>
        /// <returns>bool</returns>
        public bool IsLocalDossierExist(string PathInUsersFile, string MyShortName)
        {
            bool retVal;
            long NbFiles = 0;
            int nPos = 0;
            string strComputerName = "";
            string TestNonLocal = null;
            string s = "";

            if (PathInUsersFile == null || MyShortName == null)
            {
                Log.Error= "No PathInUsersFile or MyShortName";
                return false;
            }

            // When the USERS path is already the default local folder MainPath\data\code\, the
            // method falls through to return false, because no separate local copy can exist.
            if (PathInUsersFile.ToUpper().Trim() != (MainPath + "data\\" + MyShortName + "\\").ToUpper().Trim())
            {
                // add "\" at the END of PathInUsersFile, check if exist
                if (!PathInUsersFile.EndsWith("\\"))
                {
                    PathInUsersFile = PathInUsersFile + "\\";
                }

                // check if PathInUsersFile is DFS or Non DFS path
                if (PathInUsersFile.Substring(0, 2) == Char.ConvertFromUtf32(92))
                {
                    // in User-> CodeSoc path is Non-DFS path

                    TestNonLocal = PathInUsersFile.Substring(0, 3);
                    nPos = TestNonLocal.IndexOf(Char.ConvertFromUtf32(92));
                    if (nPos != -1)
                    {
                        strComputerName = TestNonLocal.Substring(0, (nPos - 1));
                    }
                }

                //local DB Path
                string sLocalDataBase = m_strMainPath + "data\\" + MyShortName + "\\";
                // if ini file is exist in local DB Path
                if (System.IO.File.Exists($"{sLocalDataBase}{MyShortName}_param.dbf"))
                {
                    // if path is not local, return true
                    if (strComputerName != Tools.Tools.GetComputerName() && strComputerName != "")
                    {
                        return true;
                    }
                    // otherwise, compare its path with default path in User-> CodeSoc
                    // calculate current items each folder
                    NbFiles = System.IO.Directory.GetFiles(sLocalDataBase).Length;

                    // Create Temp file , return path+fileName
                    string strTempFile = System.IO.Path.GetTempFileName();
                    // Only the unique name of the temporary file is kept. The file itself is
                    // deleted at once so that name can be reused as a probe file in the local
                    // folder.
                    s = System.IO.Path.GetFileName(strTempFile);
                    System.IO.File.Delete(strTempFile);

                    try
                    {
                        // The probe is created in the local folder and then looked up under the
                        // USERS path. If it is visible there, both paths are one folder and the
                        // result is false; otherwise the local copy is separate and the result is
                        // true.
                        System.IO.FileStream tempStream = System.IO.File.Create($"{sLocalDataBase}{s}");
                        tempStream.Close();

                        // if same, they are actual in the table users
                        retVal = !(System.IO.File.Exists($"{PathInUsersFile}{s}"));
                        // The probe is deleted even on success; if this delete throws, the catch
                        // blocks below still turn the result into false.
                        System.IO.File.Delete($"{sLocalDataBase}{s}");
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // A failure to create, check or delete the probe (for example, no write
                        // access to the local folder) counts as no separate local dossier.
                        retVal = false;// empty file
                    }
                    catch (System.Exception)
                    {
                        retVal = false;// empty file
                    }

                    return retVal;
                }
            }
            return false;
        }
    }

    [Guid("c0c6c6dc-891e-45b1-a35c-95986e4395e1"),
    ComVisible(true)]
    public class Options : IOptions
    {
        /// <summary>
        /// Settings live under a per-user key, so each Windows user keeps their own Excel options.
        /// </summary>
        const string userRoot = "HKEY_CURRENT_USER";
        const string subkey = "Software\\VB and VBA Program Settings\\ObdalinForOffice\\Excel";
        const string keyName = userRoot + "\\" + subkey;

        public bool NewSheet
        {
            get { return m_bNewSheet; }
            set { m_bNewSheet = value; }
        }
        public bool ClearSheet
        {
            get { return m_bClearSheet; }
            set { m_bClearSheet = value; }
        }

        public bool WithTitle
        {
            get { return m_bWithTitle; }
            set { m_bWithTitle = value; }
        }

        /// <summary>
        /// The defaults match the fallbacks LoadDefault uses: no new sheet, clear the sheet,
        /// include titles.
        /// </summary>
        private bool m_bNewSheet = false;
        private bool m_bClearSheet = true;
        private bool m_bWithTitle = true;
        private string m_strLang = "EN";

        public Options()
        {

        }

        /// <summary>
        /// The language is read and written through two overloads of one method rather than through
        /// a property.
        /// </summary>
        public string Lang()
        {
            return m_strLang;
        }

        public void Lang(string strLang)
        {
            m_strLang = strLang;
        }

        /// <summary>
        /// Flags are stored as the strings "1" or "0", which IsTrue reads back; the language is
        /// stored as its raw text.
        /// </summary>
        public void Save()
        {
            // As you work in VB.net application (like visual studio), registrykey will be stored in HKEY_CURRENT_USER\Software\VB and VBA Program Settings\app name\section name
            Microsoft.Win32.Registry.SetValue(keyName, "WithTitle", WithTitle ? "1" : "0");
            Microsoft.Win32.Registry.SetValue(keyName, "IsNewSheet", NewSheet ? "1" : "0");
            Microsoft.Win32.Registry.SetValue(keyName, "SheetRemove", ClearSheet ? "1" : "0");
            Microsoft.Win32.Registry.SetValue(keyName, "Langue", m_strLang);
        }

        /// <summary>
        /// Accepts "1" or "True" in any case after trimming, e.g. " true " is true while "yes" and
        /// "0" are false; Convert.ToString turns null into "", which gives false.
        /// </summary>
        private static bool IsTrue(Object oValue)
        {
            string strValue = Convert.ToString(oValue).Trim();
            return strValue == "1" || strValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only the three sheet flags are read back here; the language keeps whatever value the
        /// object already holds.
        /// </summary>
        public void LoadDefault()
        {
            Object oTemp;

            // Registry.GetValue returns the supplied default when the value name is missing but
            // null when the key itself does not exist, so both paths land on the same default.
            oTemp = Microsoft.Win32.Registry.GetValue(keyName, "IsNewSheet", "0");
            if (oTemp == null)
            {
                NewSheet = false;
            }
            else
            {
               
                NewSheet = IsTrue(oTemp);
            }

            oTemp = Microsoft.Win32.Registry.GetValue(keyName, "SheetRemove", "1");
            if (oTemp == null)
            {
                ClearSheet = true;
            }
            else
            {
                
                ClearSheet = IsTrue(oTemp);
            }

            oTemp = Microsoft.Win32.Registry.GetValue(keyName, "WithTitle", "1");
            if (oTemp == null)
            {
                WithTitle = true;
            }
            else
            {
                
                WithTitle = IsTrue(oTemp);
            }
        }

        /// <summary>
        /// Clears contents and comments from every cell of the active sheet, paints them solid
        /// white with thin grey borders, and scrolls back to A1. Alerts, screen updating and
        /// recalculation are paused during this work.
        /// </summary>
        public void EraseContentAndFormatSheet(Microsoft.Office.Interop.Excel.Application ExcelApp)
        {
            Microsoft.Office.Interop.Excel.Range objUserCell;
            Microsoft.Office.Interop.Excel.Window objWin;
            string sSelect;
            Microsoft.Office.Interop.Excel.Worksheet objSheet;
            Microsoft.Office.Interop.Excel.Range objCells;
            Microsoft.Office.Interop.Excel.Range objZone;
            Microsoft.Office.Interop.Excel.Interior objInt;

            // Turning these off before touching every cell avoids prompts, redrawing and
            // recalculation during the bulk change.
            ExcelApp.DisplayAlerts = false;
            ExcelApp.ScreenUpdating = false;
            ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual;

            //Mem Position User
            objUserCell = ExcelApp.ActiveCell;
            objWin = ExcelApp.ActiveWindow;
            // The active cell's A1-style address is captured before the whole sheet gets selected.
            sSelect = objUserCell.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);

            objSheet = (Microsoft.Office.Interop.Excel.Worksheet)objWin.ActiveSheet;

            objCells = objSheet.Cells;
            // Selecting all cells makes ExcelApp.Selection the whole-sheet range, and every
            // following clear and format call works on that range.
            objCells.Select();
            objZone = (Microsoft.Office.Interop.Excel.Range)ExcelApp.Selection;

            // Only contents and comments are cleared; the interior and border settings that follow
            // overwrite the existing fill and borders.
            objZone.ClearContents();
            objZone.ClearComments();

            objSheet.Columns.UseStandardHeight = true;

            objInt = objZone.Interior;
            objInt.ColorIndex = 2; //White
            objInt.Pattern = Microsoft.Office.Interop.Excel.Constants.xlSolid;
            objInt.PatternColorIndex = Microsoft.Office.Interop.Excel.Constants.xlAutomatic;
            objSheet.Cells.Borders.ColorIndex = 15; //Grey
            objSheet.Cells.Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
            objSheet.Cells.Borders.Weight = Microsoft.Office.Interop.Excel.XlBorderWeight.xlThin;

            // Scrolls the active window back to the top-left corner.
            objWin.ScrollRow = 1;
            objWin.ScrollColumn = 1;

            //Restore Select
            objZone.Select();
            // All three settings are switched back on unconditionally, whatever they were before
            // the call; calculation becomes automatic even if it had been manual.
            ExcelApp.DisplayAlerts = true;
            ExcelApp.ScreenUpdating = true;
            ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationAutomatic;

            //Release COM Object 
            if (Marshal.IsComObject(objUserCell)) Marshal.ReleaseComObject(objUserCell);
            // Each runtime-callable wrapper obtained above is released so its COM reference to
            // Excel does not linger until garbage collection, and the variable is cleared after
            // each release.
            objUserCell = null;
            if (Marshal.IsComObject(objInt)) Marshal.ReleaseComObject(objInt);
            objInt = null;
            if (Marshal.IsComObject(objZone)) Marshal.ReleaseComObject(objZone);
            objZone = null;
            if (Marshal.IsComObject(objSheet)) Marshal.ReleaseComObject(objSheet);
            objSheet = null;
            if (Marshal.IsComObject(objCells)) Marshal.ReleaseComObject(objCells);
            objCells = null;
            if (Marshal.IsComObject(objWin)) Marshal.ReleaseComObject(objWin);
            objWin = null;
        }
    }
}
