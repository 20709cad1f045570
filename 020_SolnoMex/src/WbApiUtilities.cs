/*
 * Backs a COM-visible helper for a query editor that reads dossier data from Excel: it builds a
 * selection tree of tables, fields, variables and SQL functions, describes a picked tree node, and
 * stores, reloads and deletes query text in the WBSQL table. The caller must first assign
 * CurrentDB, CurrentDBWBSQL and CurrentSocParam, and set the static ZALRINEXLanguage, which MsgT
 * uses to pick French, Dutch or English labels. FillTreeView rebuilds the tree and caches its
 * root, and GetFieldCommentForTreeView only searches that cached root, so the tree must be built
 * before any description is asked for. The save, load, seek and delete methods share one WBSQL
 * database object, on which each creates and activates a named query before it moves through the
 * records. Statements longer than 255 characters are split across several records that share the
 * same IDSTR, and are joined back together when read.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Vbe.Interop;
using SolnoMex;
using SolnoMex.Tools;

// C Sharp Code to access OBDALIN data from Microsoft EXCEL
// --------------------------------------------------------

namespace SolnoMex
{
    /// <summary>
    /// Exposed to COM under a fixed GUID and implementing IWbApiUtilities. Each instance holds its
    /// own database handles, dossier and tree cache, while the language setting is static and
    /// shared by every instance in the process.
    /// </summary>
    [Guid("658EB6C1-37B7-46DC-8E74-B1F1A0D8C7F2")]
    [ComVisible(true)]
    public class WbApiUtilities : IWbApiUtilities
    {
        /// <summary>
        /// Shared language code read by MsgT. It stays null until assigned, and null, like any
        /// value other than "N" or "E", gives the French texts.
        /// </summary>
        private static string m_strZALRINEXLanguage;
        /// <summary>
        /// Dossier used by FillTreeView for its flags, paths, currency and book-year values.
        /// FillTreeView reads it without a null check, so it must be assigned before the tree is
        /// built.
        /// </summary>
        private SolnoMex.SocParam m_currentSocParam = null;
        /// <summary>
        /// Main ADS database. FillTreeView uses it through the CurrentDB property without a null
        /// check, while GetFieldCommentForTreeView and GetFieldDescription test this field and log
        /// "No database object" or "No current DB" when it is null.
        /// </summary>
        private SolnoMex.Tools.DBClass_ADS m_CurrentDB = null;
        /// <summary>
        /// Separate ADS database holding the stored queries. Each WBSQL method tests it for null
        /// first, writes "No DB oject" or "No current DB" to ObdalinObject64.Log.Error, and returns
        /// false or "" without touching any record.
        /// </summary>
        private SolnoMex.Tools.DBClass_ADS m_CurrentDBWBSQL = null;
        /// <summary>
        /// Root of the last tree built by FillTreeView. It stays null until that getter runs, and
        /// GetFieldCommentForTreeView returns "" while it is null.
        /// </summary>
        private TreeViewOject _listTreeViewObject = null;

        #region Properties

        /// <summary>
        /// Does nothing. All state is supplied afterwards through the properties, and a public
        /// parameterless constructor is what lets COM clients create the object.
        /// </summary>
        public WbApiUtilities()
        {
        }

        /// <summary>
        /// Returns or sets the language used in ZALRINEX. (need to be "E","N" or "F")
        /// </summary>
        public static string ZALRINEXLanguage
        {
            get { return WbApiUtilities.m_strZALRINEXLanguage; }
            // Stored without validation. MsgT returns Dutch for "N", English for "E" and French
            // for anything else, including "F", lower-case letters and null.
            set { WbApiUtilities.m_strZALRINEXLanguage = value; }
        }

        /// <summary>
        /// Returns or sets the SocParam object that represents a current dossier
        /// </summary>
        internal SolnoMex.SocParam CurrentSocParam
        {
            get { return m_currentSocParam; }
            set { m_currentSocParam = value; }
        }

        /// <summary>
        /// Returns or sets the current database object used in ZALRINEX(ADS format)
        /// </summary>
        internal SolnoMex.Tools.DBClass_ADS CurrentDB
        {
            // Must be set before FillTreeView is read, because the getter calls ActivateAlias,
            // GetFieldsCount and AddQuery on this object directly.
            get { return m_CurrentDB; }
            set { m_CurrentDB = value; }
        }

        /// <summary>
        /// Returns or sets the database object used for 'WBSQL' table(ADS format)
        /// </summary>
        internal SolnoMex.Tools.DBClass_ADS CurrentDBWBSQL
        {
            // Used by every stored-query method. Those methods report failure instead of throwing
            // when it is unset.
            get { return m_CurrentDBWBSQL; }
            set { m_CurrentDBWBSQL = value; }
        }

        /// <summary>
        /// Returns the treeview object to use for a graphic data selection
        /// </summary>
        public TreeViewOject FillTreeView
        {
            // Every read rebuilds the whole tree from the current database and dossier and
            // replaces the cached root. Reading it twice therefore does the database work twice,
            // and GetFieldCommentForTreeView afterwards searches the newest tree. As a side
            // effect, the active alias of CurrentDB is switched several times and ends on the
            // alias that was current just before the ACF query was made.
            get
            {
                // Replaces any earlier tree at once, so an exception partway through leaves a
                // partially filled tree cached for GetFieldCommentForTreeView.
                _listTreeViewObject = new TreeViewOject();
                // One Fields object serves every dictionary-based table below. pType and pGenre
                // carry over from one block to the next, so each block only sets what differs
                // before it calls LoadFieldDefs, and reordering the blocks can change which
                // definitions get loaded.
                Fields oMyFields = new Fields();
                int i = 0;
                int nbfieldparam = 0;
                long nbfield = 0;

                // Three roots with the keys TABLE, STRING and FUNCTIONS. The key is what getChild
                // looks up, and the MsgT text is what the user sees and what
                // GetFieldCommentForTreeView matches against.
                _listTreeViewObject.AddChild("", "", "TABLE", MsgT(80), "book1", "");
                _listTreeViewObject.AddChild("", "", "STRING", MsgT(90), "book1", "");
                _listTreeViewObject.AddChild("", "", "FUNCTIONS", MsgT(100), "book1", "");

                // All table nodes hang under the TABLE root, and each table node receives its
                // field nodes through TreeViewObject1 right after it is created.
                TreeViewOject treeViewObject = _listTreeViewObject.getChild("TABLE");

                // ACF fields are read straight from the open ADS table structure rather than from
                // the Fields dictionary. GetFieldDescription describes the currently selected
                // file, so ActivateAlias must run before the loop.
                treeViewObject.AddChild("TABLE", "4", "ACF", MsgT(110), "table1", "");
                TreeViewOject TreeViewObject1 = treeViewObject.getChild("ACF");
                // Makes ACF the selected file, which GetFieldsCount and GetFieldDescription both
                // depend on.
                CurrentDB.ActivateAlias("ACF");
                nbfield = CurrentDB.GetFieldsCount();
                // ADS field indexes are 1-based here. For example, a table with three fields
                // yields nodes keyed ACF1, ACF2 and ACF3, whose texts come from
                // GetFieldDescription(1) through GetFieldDescription(3).
                for (i = 1; i <= nbfield; i++)
                    TreeViewObject1.AddChild("ACF", "4", "ACF" + i.ToString(), GetFieldDescription(i), "field1", "");

                treeViewObject.AddChild("TABLE", "4", "CSC", MsgT(120), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("CSC");
                CurrentDB.ActivateAlias("CSC");
                nbfield = CurrentDB.GetFieldsCount();
                // Counting from zero and adding one produces the same keys and field indexes as
                // the 1-based ACF loop, for example CSC1 built from field 1.
                for (i = 0; i < nbfield; i++)
                    TreeViewObject1.AddChild("CSC", "4", "CSC" + (i + 1).ToString(), GetFieldDescription(i + 1), "field1", "");

                treeViewObject.AddChild("TABLE", "4", "CSF", MsgT(130), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("CSF");
                // Switches the selected file before counting, so the count and the descriptions
                // below belong to CSF and not to CSC.
                CurrentDB.ActivateAlias("CSF");
                nbfield = CurrentDB.GetFieldsCount();
                for (i = 0; i < nbfield; i++)
                    TreeViewObject1.AddChild("CSF", "4", "CSF" + (i + 1).ToString(), GetFieldDescription(i + 1), "field1", "");

                treeViewObject.AddChild("TABLE", "4", "ACT", MsgT(140), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("ACT");
                CurrentDB.ActivateAlias("ACT");
                nbfield = CurrentDB.GetFieldsCount();
                // Starting at i = 0 with i + 1 means the first node added is ACT1, built from
                // field 1.
                for (i = 0; i < nbfield; i++)
                    TreeViewObject1.AddChild("ACT", "4", "ACT" + (i + 1).ToString(), GetFieldDescription(i + 1), "field1", "");

                // From DBK on, field lists come from the Fields dictionary instead of the ADS
                // structure. The database and dossier are given once here, and pType together with
                // pGenre then decides which set of definitions each LoadFieldDefs call loads.
                treeViewObject.AddChild("TABLE", "4", "DBK", MsgT(150), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("DBK");
                oMyFields.CurrentDB = CurrentDB;
                oMyFields.CurrentSocParam = CurrentSocParam;
                oMyFields.pType = 107;
                oMyFields.pGenre = 1;
                oMyFields.LoadFieldDefs();
                for (i = 1; i <= oMyFields.Count; i++)
                    TreeViewObject1.AddChild("DBK", "4", "DBK" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                treeViewObject.AddChild("TABLE", "4", "TAB", MsgT(160), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("TAB");
                // Only pType changes. pGenre is still 1 from the DBK block.
                oMyFields.pType = 105;
                oMyFields.LoadFieldDefs();
                for (i = 1; i <= oMyFields.Count; i++)
                    TreeViewObject1.AddChild("TAB", "4", "TAB" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                // Analytical tables are listed only for dossiers flagged IsAnalytical. Otherwise
                // ANF, ANT and DICANA are absent from the tree.
                if (CurrentSocParam.IsAnalytical == true)
                {
                    treeViewObject.AddChild("TABLE", "4", "ANF", MsgT(170), "table1", "");
                    TreeViewObject1 = treeViewObject.getChild("ANF");
                    oMyFields.pType = 99;
                    oMyFields.LoadFieldDefs();
                    for (i = 1; i <= oMyFields.Count; i++)
                        TreeViewObject1.AddChild("ANF", "4", "ANF" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                    treeViewObject.AddChild("TABLE", "4", "ANT", MsgT(180), "table1", "");
                    TreeViewObject1 = treeViewObject.getChild("ANT");
                    // ANT is the one table loaded with pGenre 2, and that value stays on oMyFields
                    // until it is set back to 1.
                    oMyFields.pType = 3;
                    oMyFields.pGenre = 2;
                    oMyFields.LoadFieldDefs();
                    for (i = 1; i <= oMyFields.Count; i++)
                        TreeViewObject1.AddChild("ANT", "4", "ANT" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");
                    // DICANA is added only when its file exists next to the dossier. For example,
                    // PathName "P" and Name "S" check for "P\S_DICANA.DBF".
                    if (CurrentDB.tableExists(CurrentSocParam.PathName + "\\" + CurrentSocParam.Name + "_DICANA.DBF"))
                    {
                        treeViewObject.AddChild("TABLE", "4", "DICANA", MsgT(500), "table1", "");
                        TreeViewObject1 = treeViewObject.getChild("DICANA");
                        oMyFields.pType = 98;
                        // Set back to 1 because the ANT block just before it left pGenre at 2.
                        oMyFields.pGenre = 1;
                        oMyFields.LoadFieldDefs();
                        for (i = 1; i <= oMyFields.Count; i++)
                            TreeViewObject1.AddChild("DICANA", "4", "DICANA" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");
                    }
                }

                // Runs whether or not the analytical block ran, so later blocks start from the
                // same pGenre in every dossier.
                oMyFields.pGenre = 1;
                // Invoicing tables ART, IHD and ILD appear only for dossiers flagged IsInvoice.
                if (CurrentSocParam.IsInvoice == true)
                {
                    treeViewObject.AddChild("TABLE", "4", "ART", MsgT(190), "table1", "");
                    TreeViewObject1 = treeViewObject.getChild("ART");
                    // pGenre here is 1, because it is reset after the analytical block, which
                    // may have left it at 2.
                    oMyFields.pType = 201;
                    oMyFields.LoadFieldDefs();
                    for (i = 1; i <= oMyFields.Count; i++)
                        TreeViewObject1.AddChild("ART", "4", "ART" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                    treeViewObject.AddChild("TABLE", "4", "IHD", MsgT(200), "table1", "");
                    TreeViewObject1 = treeViewObject.getChild("IHD");
                    oMyFields.pType = 204;
                    oMyFields.LoadFieldDefs();
                    for (i = 1; i <= oMyFields.Count; i++)
                        TreeViewObject1.AddChild("IHD", "4", "IHD" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                    treeViewObject.AddChild("TABLE", "4", "ILD", MsgT(210), "table1", "");
                    TreeViewObject1 = treeViewObject.getChild("ILD");
                    oMyFields.pType = 205;
                    oMyFields.LoadFieldDefs();
                    for (i = 1; i <= oMyFields.Count; i++)
                        TreeViewObject1.AddChild("ILD", "4", "ILD" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");
                }

                // The asset tables are listed only for dossiers flagged IsAsset. They also use
                // pGenre 1, set before the invoicing block.
                if (CurrentSocParam.IsAsset == true)
                {
                    treeViewObject.AddChild("TABLE", "4", "ASF", MsgT(220), "table1", "");
                    TreeViewObject1 = treeViewObject.getChild("ASF");
                    oMyFields.pType = 199;
                    oMyFields.LoadFieldDefs();
                    for (i = 1; i <= oMyFields.Count; i++)
                        TreeViewObject1.AddChild("ASF", "4", "ASF" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                    treeViewObject.AddChild("TABLE", "4", "AST", MsgT(230), "table1", "");
                    TreeViewObject1 = treeViewObject.getChild("AST");
                    oMyFields.pType = 200;
                    oMyFields.LoadFieldDefs();
                    for (i = 1; i <= oMyFields.Count; i++)
                        TreeViewObject1.AddChild("AST", "4", "AST" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");
                }

                // PAR goes back to reading the ADS structure, like ACF, so the PARAM alias is
                // activated before counting and describing its fields.
                treeViewObject.AddChild("TABLE", "4", "PAR", MsgT(240), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("PAR");
                CurrentDB.ActivateAlias("PARAM");
                nbfieldparam = CurrentDB.GetFieldsCount();
                for (i = 1; i <= nbfieldparam; i++)
                    TreeViewObject1.AddChild("PAR", "4", "PAR" + i.ToString(), GetFieldDescription(i), "field1", "");

                // pGenre is set explicitly here, so COD and the dictionary tables after it do not
                // depend on which optional blocks ran.
                treeViewObject.AddChild("TABLE", "4", "COD", MsgT(250), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("COD");
                oMyFields.pType = 101;
                oMyFields.pGenre = 1;
                oMyFields.LoadFieldDefs();
                for (i = 1; i <= oMyFields.Count; i++)
                    TreeViewObject1.AddChild("COD", "4", "COD" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                treeViewObject.AddChild("TABLE", "4", "VAT", MsgT(260), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("VAT");
                oMyFields.pType = 202;
                oMyFields.LoadFieldDefs();
                for (i = 1; i <= oMyFields.Count; i++)
                    TreeViewObject1.AddChild("VAT", "4", "VAT" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                treeViewObject.AddChild("TABLE", "4", "CUR", MsgT(270), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("CUR");
                oMyFields.pType = 106;
                oMyFields.LoadFieldDefs();
                for (i = 1; i <= oMyFields.Count; i++)
                    TreeViewObject1.AddChild("CUR", "4", "CUR" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                treeViewObject.AddChild("TABLE", "4", "COU", MsgT(280), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("COU");
                oMyFields.pType = 102;
                oMyFields.LoadFieldDefs();
                for (i = 1; i <= oMyFields.Count; i++)
                    TreeViewObject1.AddChild("COU", "4", "COU" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                // The key prefix LBOOK is five letters long, and GetFieldCommentForTreeView later
                // takes only the first three characters of a field key, "LBO", to recognise these
                // fields.
                treeViewObject.AddChild("TABLE", "4", "LBOOK", MsgT(490), "table1", "");
                TreeViewObject1 = treeViewObject.getChild("LBOOK");
                oMyFields.pType = 108;
                oMyFields.LoadFieldDefs();
                for (i = 1; i <= oMyFields.Count; i++)
                    TreeViewObject1.AddChild("LBOOK", "4", "LBOOK" + i.ToString(), oMyFields.Item(i).Name + "(" + oMyFields.Item(i).GetFieldType.Substring(0, 1) + "," + oMyFields.Item(i).Width + (oMyFields.Item(i).Decimals == "0" ? ")" : "," + oMyFields.Item(i).Decimals + ")"), "field1", "");

                // Values for the STRING branch are computed into locals first, so they can be
                // shown as "Name=value" node texts.
                string savAlias = "";
                string yearCurrency = "";
                string reportaccount = "";
                string reportbookyear = "";
                string indiceBookYear = "";
                string currentBookYearNum = "";

                
                // Saved because the ACF query below changes the active selection, and the alias is
                // restored once the account lookup is done.
                savAlias = CurrentDB.GetCurrentAlias();
                currentBookYearNum = CurrentSocParam.CurrentBookYearNum.ToString();
                // The value from SigIndiceOfYear(0) is shown as BOOKINDICE and is also appended to
                // "GLCENTRAL" for the ACF query. For example, "3" gives "GLCENTRAL3".
                indiceBookYear = CurrentSocParam.SigIndiceOfYear(0).ToString();
                yearCurrency = CurrentSocParam.SocCurrency(CurrentSocParam.CurrentBookYearNum.ToString());
                // Rendered as "1" or "0" so it can be shown as text in the ISFULLBOOK node.
                reportbookyear = CurrentSocParam.IsFullBookYearReport ? "1" : "0";
                // Creates and activates a query on ACF, then goes to its top and seeks "REP67".
                // When the seek fails, reportaccount stays "" and the node reads
                // "CentralReportAccount=".
                CurrentDB.AddQuery("ACF", "BROWSEACF", "GLCENTRAL" + indiceBookYear, "", 0, "", "", "NO_COMMENT");
                CurrentDB.ActivateQuery("BROWSEACF");
                CurrentDB.MoveTop();
                if (CurrentDB.SeekKey("REP67"))
                {
                    // Trimmed so that padding in the stored NUMBER value does not end up in the
                    // node text.
                    reportaccount = CurrentDB.sx_GetString("ACF->NUMBER").Trim();
                }
                // Puts back the alias that was active before the query.
                CurrentDB.ActivateAlias(savAlias);

                treeViewObject = _listTreeViewObject.getChild("STRING");

                // Each STRING node's text is a ready-made "Name=value" line. Its key is what
                // GetFieldCommentForTreeView switches on to find a description.
                treeViewObject.AddChild("STRING", "4", "CPTCENTRAL", "CentralReportAccount=" + reportaccount, "field1", "");
                treeViewObject.AddChild("STRING", "4", "BOOKNUM", "CurrentBookyearNumber=" + currentBookYearNum, "field1", "");
                treeViewObject.AddChild("STRING", "4", "BOOKINDICE", "CurrentBookyearIndice=" + indiceBookYear, "field1", "");
                treeViewObject.AddChild("STRING", "4", "ISFULLBOOK", "IsFullBookyearReport=" + reportbookyear, "field1", "");
                // The previous book year is CurrentBookYearNum - 1. For example, with the current
                // year number 5, SocCurrency("4") is asked, and the node shows "40.3399" when it
                // returns "BEF" and "1" otherwise.
                treeViewObject.AddChild("STRING", "4", "ISFULLBOOK", "PreviousBookyearCurrencyRate=" +
                    (CurrentSocParam.SocCurrency((CurrentSocParam.CurrentBookYearNum - 1).ToString())=="BEF"?"40.3399":"1"), "field1", "");
                treeViewObject.AddChild("STRING", "4", "CURRENTBOOKYEARCURRENCY", "CurrentBookyearCurrency=" + yearCurrency, "field1", "");
                // Shows the literal "CellValue(...)". Its explanation lives in the CELLVALUEEXCEL
                // case of GetFieldCommentForTreeView.
                treeViewObject.AddChild("STRING", "4", "CELLVALUEEXCEL", "CellValue(...)", "field1", "");


                // Function entries only list SQL function signatures for picking. Their keys equal
                // the function names so the description switch can find them.
                treeViewObject = _listTreeViewObject.getChild("FUNCTIONS");
                treeViewObject.AddChild("FUNCTIONS", "4", "STRINGS", MsgT(290), "funct1", "");
                // Each group node is fetched right after it is added so its function entries go
                // beneath it.
                TreeViewObject1 = treeViewObject.getChild("STRINGS");

                TreeViewObject1.AddChild("STRINGS", "4", "ASCII", "ASCII(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "CHAR", "CHAR(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "CHAR_LENGTH", "CHAR_LENGTH(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "LCASE", "LCASE(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "LEFT", "LEFT(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "LOCATE", "LOCATE(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "LTRIM", "LTRIM(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "RIGHT", "RIGHT(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "RTRIM", "RTRIM(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "UCASE", "UCASE(str)", "field1", "");
                TreeViewObject1.AddChild("STRINGS", "4", "SUBSTRING", "SUBSTRING(str,pos,len)", "field1", "");

                treeViewObject.AddChild("FUNCTIONS", "4", "MATH", MsgT(300), "funct1", "");
                TreeViewObject1 = treeViewObject.getChild("MATH");

                TreeViewObject1.AddChild("MATH", "4", "ABS", "ABS(num)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "COS", "COS(float)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "SIN", "SIN(float)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "MOD", "MOD(int1,int2)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "FLOOR", "FLOOR(num)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "LOG", "LOG(float)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "LOG10", "LOG10(float)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "POWER", "POWER(num,int)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "SIGN", "SIGN(num)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "SQRT", "SQRT(float)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "EXP", "EXP(float)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "ROUND", "ROUND(num,int)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "TAN", "TAN(float)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "TRUNCATE", "TRUNCATE(num,int)", "field1", "");

                treeViewObject.AddChild("FUNCTIONS", "4", "DATE", MsgT(310), "funct1", "");
                TreeViewObject1 = treeViewObject.getChild("DATE");

                TreeViewObject1.AddChild("MATH", "4", "CURDATE", "CURDATE()", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "CURTIME", "CURTIME()", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "DAYNAME", "DAYNAME(date)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "DAYOFMONTH", "DAYOFMONTH(date)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "DAYOFWEEK", "DAYOFWEEK(date)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "DAYOFYEAR", "DAYOFYEAR(date)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "HOUR", "HOUR(time)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "MINUTE", "MINUTE(time)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "MONTH", "MONTH(time)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "MONTHNAME", "MONTHNAME(date)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "QUARTER", "QUARTER(date)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "SECOND", "SECOND(time)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "WEEK", "WEEK(date)", "field1", "");
                TreeViewObject1.AddChild("MATH", "4", "YEAR", "YEAR(date)", "field1", "");




                // Returns the same object just stored in _listTreeViewObject, so later description
                // lookups run against what the caller received.
                return _listTreeViewObject;
            }
        }

        /// <summary>
        /// Save a query in a WBSQL file
        /// </summary>
        /// <param name="Id_query">Id of the query</param>
        /// <param name="ID_statement">Query</param>
        public bool SaveNewQuery(string Id_query, string ID_statement)
        {
            // Without the WBSQL database nothing can be saved. The error is logged and false is
            // returned.
            if (m_CurrentDBWBSQL == null)
            {
                ObdalinObject64.Log.Error = "No DB oject";
                return false;
            }


            // Expects a query named BROWSESQL to already exist on the WBSQL object. This method
            // activates it but does not create it.
            m_CurrentDBWBSQL.ActivateQuery("BROWSESQL");
            m_CurrentDBWBSQL.MoveTop();
            // The id is passed through Tools.UnTrim with length 100 before seeking, the same form
            // used as range bounds in the other WBSQL methods. An id that is already present makes
            // the save return false, so a new query never overwrites an existing one.
            if (m_CurrentDBWBSQL.SeekKey(SolnoMex.Tools.Tools.UnTrim(Id_query, 100)) == true)
                return false;
            else
            {
                // Writes the statement as consecutive records sharing one IDSTR. For example, a
                // 600-character statement becomes records of 255, 255 and 90 characters. The loop
                // stops once the remainder trims to empty, so an empty or blank statement stores
                // nothing and still returns true, and a trailing run of spaces after a 255 cut is
                // not stored.
                while (ID_statement.Trim() != "")
                {
                    // If RecordAdd fails, false is returned, and records already written for
                    // earlier chunks stay in the table.
                    if (m_CurrentDBWBSQL.RecordAdd("SQL") == true)
                    {
                        string strtemp = ID_statement;
                        if (ID_statement.Length > 255)
                            strtemp = ID_statement.Substring(0, 255);
                        // IDSTR is written with the id as given, not in the UnTrim form used for
                        // seeking.
                        m_CurrentDBWBSQL.PutFieldValue("SQL", "IDSTR", Id_query, "QUERYSTR", strtemp);
                        if (ID_statement.Length > 255)
                            ID_statement = ID_statement.Substring(255);
                        else
                            ID_statement = "";
                    }
                    else
                        return false;
                }
                // Reached only after every chunk has been added.
                return true;
            }


        }

        /// <summary>
        /// Save a query in a WBSQL file
        /// </summary>
        /// <param name="Id_query">Ident for the query (Primary key)</param>
        /// <param name="ID_statement">Query</param>
        public bool SaveExistingQuery(string Id_query, string ID_statement)
        {
            // Same guard as SaveNewQuery: no WBSQL database means no change and a false result.
            if (m_CurrentDBWBSQL == null)
            {
                ObdalinObject64.Log.Error = "No DB oject";
                return false;
            }

            // The from and to bounds are both the padded id, so the BROWSEMOD selection holds only
            // that query's records. If there are none, the method returns false rather than
            // creating the query.
            m_CurrentDBWBSQL.AddQuery("SQL", "BROWSEMOD", "ID", "", 0,
                SolnoMex.Tools.Tools.UnTrim(Id_query, 100), SolnoMex.Tools.Tools.UnTrim(Id_query, 100), "");
            m_CurrentDBWBSQL.ActivateQuery("BROWSEMOD");
            m_CurrentDBWBSQL.MoveTop();
            if (m_CurrentDBWBSQL.SelectionRecCount == 0)
                return false;
            // Old chunks are removed before the new ones are written. If a later RecordAdd fails,
            // the old text is already gone and only part of the new text is stored.
            if (DeleteQuery(Id_query) == false)
                return false;
            // Same 255-character chunking as SaveNewQuery. For example, 300 characters give a
            // 255-character record followed by a 45-character one.
            while (ID_statement.Trim() != "")
            {
                if (m_CurrentDBWBSQL.RecordAdd("SQL") == true)
                {
                    string strtemp = ID_statement;
                    if (ID_statement.Length > 255)
                        strtemp = ID_statement.Substring(0, 255);
                    m_CurrentDBWBSQL.PutFieldValue("SQL", "IDSTR", Id_query, "QUERYSTR", strtemp);
                    if (ID_statement.Length > 255)
                        ID_statement = ID_statement.Substring(255);
                    else
                        ID_statement = "";
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Return the content of a query in a WBSQL file
        /// </summary>
        /// <param name="Id_query">Query ident</param>
        public string SeekSelectedQuery(string Id_query)
        {
            // Returns "" when the WBSQL database is unset, which the caller cannot tell apart from
            // an unknown id or an empty query.
            if (m_CurrentDBWBSQL == null)
            {
                ObdalinObject64.Log.Error = "No DB oject";
                return "";
            }

            // Selects only the records of this id, using the padded id as both range bounds.
            m_CurrentDBWBSQL.AddQuery("SQL", "BROWSEID", "ID", "", 0,
                SolnoMex.Tools.Tools.UnTrim(Id_query, 100), SolnoMex.Tools.Tools.UnTrim(Id_query, 100), "");
            m_CurrentDBWBSQL.ActivateQuery("BROWSEID");
            m_CurrentDBWBSQL.MoveTop();
            string strtemp = "";
            // Joins the QUERYSTR values in the order the BROWSEID selection returns them. For
            // example, three stored chunks come back as one string with the first chunk leading.
            while (m_CurrentDBWBSQL.SelectionEof() == false)
            {
                strtemp += m_CurrentDBWBSQL.sx_GetString("SQL->QUERYSTR");
                m_CurrentDBWBSQL.MoveNext();
            }
            return strtemp;
        }

        /// <summary>
        /// Delete a query in a WBSQL file
        /// </summary>
        /// <param name="Id_query">Ident of the query(Primary key)</param>
        public bool DeleteQuery(string Id_query)
        {
            // No WBSQL database means nothing is deleted and the result is false.
            if (m_CurrentDBWBSQL == null)
            {
                ObdalinObject64.Log.Error = "No DB oject";
                return false;
            }


            // Restricts the BROWSEDEL selection to the records of the given id before deleting.
            m_CurrentDBWBSQL.AddQuery("SQL", "BROWSEDEL", "ID", "", 0,
                SolnoMex.Tools.Tools.UnTrim(Id_query, 100), SolnoMex.Tools.Tools.UnTrim(Id_query, 100), "");
            m_CurrentDBWBSQL.ActivateQuery("BROWSEDEL");
            m_CurrentDBWBSQL.MoveTop();
            // Deletes record by record until the selection ends. The first failed RecordDelete
            // stops the loop with false, leaving any records not yet reached in place. An id with
            // no records returns true.
            while (m_CurrentDBWBSQL.SelectionEof() == false)
            {
                if (m_CurrentDBWBSQL.RecordDelete("SQL") == true)
                    m_CurrentDBWBSQL.MoveNext();
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the comment of the selected field in a treeview
        /// </summary>
        /// <param name="the_selected">The field</param>
        /// <param name="parentName">t_TreeNode of the field</param>
        public string GetFieldCommentForTreeView(string the_selected, string[] parentName)
        {
            // The result is a description string for the node whose text is the_selected.
            // parentName holds the displayed texts of its ancestors, and the path is resolved
            // through the cached tree into a key, then into a description.
            string ret_value = "";
            string Key_ = the_selected;
            string fieldref = "";
            string GroupKeyName = "";

            // FillTreeView must have been read first. Without a cached tree, or without a path,
            // there is nothing to search.
            if (_listTreeViewObject == null)
                return "";
            if (parentName == null)
                return "";
            if (parentName != null)
            {
                TreeViewOject my_tv = null;

                // Walks parentName from its last entry toward its start. Each entry is matched by
                // text among the children of the node found in the previous step, and the first
                // step searches the root level.
                for (int i = parentName.Length - 1; i != 0; i--)
                {
                    string my_obj = parentName.ElementAt(i);

                    if (my_obj != null)
                    {
                        // Strips every "+", "-" and tab and trims the result, so a displayed entry
                        // such as "\t+Files" is matched as "Files".
                        my_obj = my_obj.Replace("+", "");
                        my_obj = my_obj.Replace("-", "");
                        my_obj = my_obj.Replace("\t", "");
                        my_obj = my_obj.Trim();
                        TreeViewOject my_found = null;
                        if (my_tv == null)
                            my_found = this._listTreeViewObject.getChildWithText(my_obj);
                        else
                            my_found = my_tv.getChildWithText(my_obj);
                        // A path entry with no matching child abandons the whole lookup, which
                        // then ends with an empty fieldref and an empty result.
                        if (my_found == null)
                        {
                            Key_ = "";
                            my_tv = null;
                            break;
                        }
                        my_tv = my_found;
                    }
                }

                if (my_tv != null)
                {
                    Key_ = my_tv.Key;
                    // The selected node is matched by its full text among the children of the last
                    // resolved ancestor.
                    my_tv = my_tv.getChildWithText(the_selected);
                    if (my_tv != null)
                    {
                        ret_value = my_tv.Text;
                        // Keeps only the text before the first "(". For example, "AMOUNT(N,15,2)"
                        // gives "AMOUNT" and "SUBSTRING(str,pos,len)" gives "SUBSTRING", while a
                        // text without "(", such as "CentralReportAccount=..." , is kept whole.
                        int pos = ret_value.IndexOf("(");
                        if (pos != -1)
                            ret_value = ret_value.Substring(0, pos);
                        if (my_tv.Key != null && my_tv.Key != "")
                        {
                            // A key ending in a digit is treated as a field key, and its first
                            // three characters name the table. For example, "ACF12" gives "ACF"
                            // and "LBOOK3" gives "LBO". A key ending in a letter, such as
                            // "CPTCENTRAL" or "ABS", throws FormatException in Convert.ToInt32 and
                            // is used whole.
                            try
                            {
                                int i = Convert.ToInt32(my_tv.Key.Substring(my_tv.Key.Length - 1));
                                fieldref = my_tv.Key.Substring(0, 3);
                            }
                            catch (System.FormatException)
                            {
                                fieldref = my_tv.Key;
                            }
                        }
                    }
                }

                Fields myFields = new Fields();
                myFields.pGenre = 1;

                // Upper-cased so the lookup does not depend on the case of the key. Table prefixes
                // fetch the field's description from CurrentDB through GetFieldDescription with
                // the table alias and the field name from ret_value, and the other keys get fixed
                // texts. A key matching no case returns "".
                switch (fieldref.ToUpper())
                {
                    case "ACF":
                        myFields.pType = 0;
                        myFields.pGenre = 1;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("ACF", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "ACT":
                        myFields.pType = 0;
                        myFields.pGenre = 2;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("ACT", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    // Several prefixes map to a different alias name: LBO to LOGBOOK, TAB to
                    // TABLE, COD to ZIPCODE, VAT to CODEVAT, CUR to CURRENCY, COU to COUNTRY, ILD
                    // to LDC and IHD to HDC.
                    case "LBO":
                        myFields.pType = 108;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("LOGBOOK", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "CSF":
                        myFields.pType = 2;
                        myFields.pGenre = 1;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("CSF", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "CSC":
                        myFields.pType = 1;
                        myFields.pGenre = 1;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("CSF", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "DBK":
                        myFields.pType = 107;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("DBK", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "TAB":
                        myFields.pType = 105;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("TABLE", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "ANF":
                        myFields.pType = 99;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("ANF", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "ANT":
                        myFields.pType = 100;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("ANT", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "ART":
                        myFields.pType = 201;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("ART", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "ASF":
                        myFields.pType = 199;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("ASF", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "AST":
                        myFields.pType = 200;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("AST", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "PAR":
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("PARAM", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "COD":
                        myFields.pType = 101;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("ZIPCODE", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "VAT":
                        myFields.pType = 202;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("CODEVAT", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "CUR":
                        myFields.pType = 106;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("CURRENCY", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "COU":
                        myFields.pType = 102;
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("COUNTRY", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "ILD":
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("LDC", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    case "IHD":
                        if (m_CurrentDB != null)
                            GroupKeyName = m_CurrentDB.GetFieldDescription("HDC", ret_value, null);
                        else
                            ObdalinObject64.Log.Error = "No database object";
                        break;
                    // Variable keys get their explanation from MsgT, so it follows
                    // ZALRINEXLanguage. ISFULLBOOK yields "", and CELLVALUEEXCEL yields a fixed
                    // English hint.
                    case "CPTCENTRAL":
                        GroupKeyName = MsgT(320);
                        break;
                    case "BOOKNUM":
                        GroupKeyName = MsgT(330);
                        break;
                    case "BOOKINDICE":
                        GroupKeyName = MsgT(340);
                        break;
                    case "ISFULLBOOK":
                        GroupKeyName = "";
                        break;
                    case "PREVIOUSCURRENCYRATE":
                        GroupKeyName = MsgT(350);
                            break;
                    case "PREVIOUSCURRENCY":
                            GroupKeyName = MsgT(360);
                            break;
                    case "CELLVALUEEXCEL":
                        GroupKeyName = "Replace by the value of the specified cell Example: CellValue(A1),CellValue(B12),...";
                        break;
                    case "CURRENTBOOKYEARCURRENCY":
                        GroupKeyName = MsgT(370);
                        break;


                    // String-function descriptions come from MsgT, whose entries 380 to 480 hold
                    // the same English text for all three languages. Math and date descriptions
                    // below are fixed English literals.
                    case "ASCII":
                        GroupKeyName = MsgT(380);
                        break;
                    case "CHAR":
                        GroupKeyName = MsgT(390);
                        break;
                    case "CHAR_LENGTH":
                        GroupKeyName = MsgT(400);
                        break;
                    case "LCASE":
                        GroupKeyName = MsgT(410);
                        break;
                    case "LEFT":
                        GroupKeyName = MsgT(420);
                        break;
                    case "LOCATE":
                        GroupKeyName = MsgT(430);
                        break;
                    case "LTRIM":
                        GroupKeyName = MsgT(440);
                        break;
                    case "RIGHT":
                        GroupKeyName = MsgT(450);
                        break;
                    case "RTRIM":
                        GroupKeyName = MsgT(460);
                        break;
                    case "UCASE":
                        GroupKeyName = MsgT(470);
                        break;
                    case "SUBSTRING":
                        GroupKeyName = MsgT(480);
                        break;

                    case "ABS":
                        GroupKeyName = "Returns the absolute value of a numeric.";
                        break;
                    case "COS":
                        GroupKeyName = "Returns the cosine of float, where float is an angle expressed in radians";
                        break;
                    case "SIN":
                        GroupKeyName = "Returns the sine of the float expression, where float is an angle expressed in radians.";
                        break;
                    case "MOD":
                        GroupKeyName = "Returns the modulus (remainder) of int1 divided by int2.";
                        break;
                    case "FLOOR":
                        GroupKeyName = "Returns the largest integer less than or equal to num.";
                        break;
                    case "LOG":
                        GroupKeyName = "Returns the natural logarithm of float.";
                        break;
                    case "LOG10":
                        GroupKeyName = "Returns the base 10 logarithm of float.";
                        break;
                    case "POWER":
                        GroupKeyName = "Returns the value of num raised to the power of int.";
                        break;
                    case "SIGN":
                        GroupKeyName = "if num is less than zero, –1 is returned. If num equals zero, 0 is returned. If num is greater than zero, 1 is returned.";
                        break;
                    case "SQRT":
                        GroupKeyName = "Returns the square root of float.";
                        break;
                    case "EXP":
                        GroupKeyName = "Returns the exponential value of float.";
                        break;
                    case "ROUND":
                        GroupKeyName = "Returns num rounded to int places to the right of the decimal point. If int is negative, num is rounded to ABS(int) places to the left of the decimal point.";
                        break;
                    case "TAN":
                        GroupKeyName = "Returns the tangent of float, where float is an angle expressed in radians.";
                        break;
                    case "TRUNCATE":
                        GroupKeyName = "Returns num truncated to int places to the right of the decimal point. If int is negative, num is truncated to ABS(int) places to the left of the decimal point.";
                        break;
                    case "CURDATE":
                        GroupKeyName = "Returns DATE for current date with 1-based month.";
                        break;
                    case "CURTIME":
                        GroupKeyName = "Returns TIME for current local time, with optional precision seconds.";
                        break;
                    case "DAYNAME":
                        GroupKeyName = "Returns weekday name string from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "DAYOFMONTH":
                        GroupKeyName = "Returns integer day of month (1-based) from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "DAYOFWEEK":
                        GroupKeyName = "Returns integer day of week (1-based, where 1 means Sunday ) from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "DAYOFYEAR":
                        GroupKeyName = "Returns integer day of year (1-based) from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "HOUR":
                        GroupKeyName = "Returns integer of hour (0-based) from CHAR|TIME|TIMESTAMP.";
                        break;
                    case "MINUTE":
                        GroupKeyName = "Returns integer minute (0-based) from CHAR|TIME|TIMESTAMP.";
                        break;
                    case "MONTH":
                        GroupKeyName = "Returns integer of month (1-based) from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "MONTHNAME":
                        GroupKeyName = "Returns string month name from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "QUARTER":
                        GroupKeyName = "Returns integer quarter number (1-4) from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "SECOND":
                        GroupKeyName = "Returns integer second (0-based) from CHAR|TIME|TIMESTAMP.";
                        break;
                    case "WEEK":
                        GroupKeyName = "Returns integer week number (1-based) in year from CHAR|DATE|TIMESTAMP.";
                        break;
                    case "YEAR":
                        GroupKeyName = "Returns integer year number from CHAR|DATE|TIMESTAMP.";
                        break;
                }

                // Holds the description of whichever case matched, or "" if none did.
                return GroupKeyName;
            }
            return "";
        }

        /// <summary>
        /// Loads all the queries stored in WBSQL file into a combobox
        /// </summary>
        /// <param name="_combobox">Combobox object that must be filled</param>
        public bool LoadExistingQuery(Microsoft.Vbe.Interop.Forms.ComboBox _combobox)
        {
            // Fills the combobox only when the WBSQL database is set. Otherwise it logs "No
            // current DB" and returns false without touching the list.
            if (m_CurrentDBWBSQL != null)
            {
                // Builds and activates a BROWSE query over the whole table, using IDUNIQUE and
                // empty bounds, and moves to its top before reading.
                m_CurrentDBWBSQL.AddQuery("SQL", "BROWSE", "IDUNIQUE", "", 0, "", "", "NO_COMMENT");
                m_CurrentDBWBSQL.ActivateQuery("BROWSE");
                m_CurrentDBWBSQL.MoveTop();
                // Clearing first means repeated calls do not pile up entries.
                _combobox.Clear();
                // Two localized separator lines always come first, with "Last request" before "New
                // Request", so stored ids appear after these two entries.
                _combobox.AddItem(MsgT(10));
                _combobox.AddItem(MsgT(20));
                // With an empty table, only the two separator lines are added.
                if (m_CurrentDBWBSQL.GetRecordCount() > 0)
                {
                    // Adds the IDSTR of every record in the BROWSE selection, in the order the
                    // selection returns them.
                    while (m_CurrentDBWBSQL.SelectionEof() == false)
                    {
                        _combobox.AddItem(m_CurrentDBWBSQL.sx_GetString("SQL->IDSTR"));
                        m_CurrentDBWBSQL.MoveNext();
                    }
                }
                if (_combobox.ListCount > 0)
                    return true;
                else
                {
                    m_CurrentDBWBSQL.AddQuery("SQL", "BROWSESQL", "ID", "", 0, "", "", "NO_COMMENT");
                    m_CurrentDBWBSQL.ActivateQuery("BROWSESQL");
                    m_CurrentDBWBSQL.MoveTop();
                    return true;
                }
            }
            else
            {
                // Logged as "No current DB" before returning false.
                ObdalinObject64.Log.Error = "No current DB";
                return false;
            }
        }

        #endregion Properties

        #region Private functions

        /// <summary>
        /// Returns  a field description
        /// </summary>
        /// <param name="i_indice">INdice of field</param>
        private string GetFieldDescription(int i_indice)
        {
            // Describes field i_indice of the file that is selected at the time of the call, so
            // the caller must activate the wanted alias first, as FillTreeView does. The result is
            // NAME(T,L) or NAME(T,L,D), with D added only when the decimals are not 0. For
            // example, a field "amount" of length 15 with 2 decimals becomes "AMOUNT(" + the
            // sx_FieldType value + ",15,2)".
            string ret_value = "";
            if (m_CurrentDB != null)
            {
                // The name comes back from the field index and the current file handle, and it is
                // then used as is to ask for type, length and decimals before it is upper-cased
                // for display.
                ret_value = m_CurrentDB.GetFieldName(i_indice, m_CurrentDB.GetCurrentSelectedFileHandle());
                ret_value = ret_value.ToUpper() + "(" + m_CurrentDB.sx_FieldType(ret_value) + "," +
                            m_CurrentDB.FieldLength(ret_value).ToString() + (m_CurrentDB.FieldDecimals(ret_value) == 0 ? ")" : "," +
                            m_CurrentDB.FieldDecimals(ret_value).ToString() + ")");
            }
            else
                ObdalinObject64.Log.Error = "No current DB";
            // "" when CurrentDB is unset, after logging the error.
            return ret_value;
        }

        /// <summary>
        /// Returns multilangue messages
        /// </summary>
        /// <param name="NumMsg">Ident. msg.</param>
        private string MsgT(int NumMsg)
        {
            // Each message number fills one string per language, and the language switch at the
            // end picks one. An unknown number leaves all three empty, so the result is "".
            string ret_strMsgFR = "";
            string ret_strMsgEN = "";
            string ret_strMsgNL = "";
            switch (NumMsg)
            {
                // Numbers 10 and 20 are the separator lines that LoadExistingQuery puts at the top
                // of the combobox.
                case 10:
                    ret_strMsgFR = "-------------------------------------------------Dernière requête--------------------------------------------------";
                    ret_strMsgNL = "-------------------------------------------------Laatste verzoek---------------------------------------------------";
                    ret_strMsgEN = "-------------------------------------------------Last request------------------------------------------------------";
                    break;
                case 20:
                    ret_strMsgFR = "-------------------------------------------------Nouvelle requête--------------------------------------------------";
                    ret_strMsgNL = "-------------------------------------------------Nieuw verzoek-----------------------------------------------------";
                    ret_strMsgEN = "-------------------------------------------------New Request-------------------------------------------------------";
                    break;
                case 30:
                    ret_strMsgFR = "La requête n'est pas valide, enregistrement annulé !";
                    ret_strMsgNL = "Het verzoek is niet geldig, registratie afgelast !";
                    ret_strMsgEN = "The request is not valid, registration is canceled !";
                    break;
                case 40:
                    ret_strMsgFR = "Requête SQL";
                    ret_strMsgNL = "SQL Verzoeken";
                    ret_strMsgEN = "SQL request";
                    break;
                case 50:
                    ret_strMsgFR = "Description de l'erreur: ";
                    ret_strMsgNL = "Beschrijving van de fout: ";
                    ret_strMsgEN = "Error description: ";
                    break;
                case 60:
                    ret_strMsgFR = "Une erreur s'est produite pendant l'exécution de la requête";
                    ret_strMsgNL = "Een fout is ontstaan tijdens het uitvoeren van het verzoek";
                    ret_strMsgEN = "An error has occurred during the execution of the query";
                    break;
                case 70:
                    ret_strMsgFR = "Pas de dossier ouvert";
                    ret_strMsgNL = "Geen dossier open";
                    ret_strMsgEN = "No opened dossier";
                    break;
                // Numbers 80 to 100 label the three root nodes of the tree, and 110 to 280 label
                // the table nodes.
                case 80:
                    ret_strMsgFR = "Fichiers";
                    ret_strMsgNL = "Bestanden";
                    ret_strMsgEN = "Files";
                    break;
                case 90:
                    ret_strMsgFR = "Variables";
                    ret_strMsgNL = "Variabelen";
                    ret_strMsgEN = "Variables";
                    break;
                case 100:
                    ret_strMsgFR = "Fonctions";
                    ret_strMsgNL = "Functies";
                    ret_strMsgEN = "Functions";
                    break;
                case 110:
                    ret_strMsgFR = "Comptes généraux(ACF)";
                    ret_strMsgNL = "Algemene rekeningen(ACF)";
                    ret_strMsgEN = "General accounts(ACF)";
                    break;
                case 120:
                    ret_strMsgFR = "Clients(CSF)";
                    ret_strMsgNL = "Klanten(CSF)";
                    ret_strMsgEN = "Customers(CSF)";
                    break;
                case 130:
                    ret_strMsgFR = "Fournisseurs(CSF)";
                    ret_strMsgNL = "Leveranciers(CSF)";
                    ret_strMsgEN = "Suppliers(CSF)";
                    break;
                case 140:
                    ret_strMsgFR = "Transactions(ACT)";
                    ret_strMsgNL = "Transacties(ACT)";
                    ret_strMsgEN = "Transactions(ACT)";
                    break;
                case 150:
                    ret_strMsgFR = "Journaux(DBK)";
                    ret_strMsgNL = "Dagboeken(DBK)";
                    ret_strMsgEN = "Daybooks(DBK)";
                    break;
                case 160:
                    ret_strMsgFR = "Tables(TABLE)";
                    ret_strMsgNL = "Tabellen(TABLE)";
                    ret_strMsgEN = "Tables(TABLE)";
                    break;
                case 170:
                    ret_strMsgFR = "Comptes analytiques(ANF)";
                    ret_strMsgNL = "Analytische rekeningen(ANF)";
                    ret_strMsgEN = "Cost accounts(ANF)";
                    break;
                case 180:
                    ret_strMsgFR = "Transactions analytiques(ANT)";
                    ret_strMsgNL = "Analytische transacties(ANT)";
                    ret_strMsgEN = "Cost transactions(ANT)";
                    break;
                case 190:
                    ret_strMsgFR = "Articles(ART)";
                    ret_strMsgNL = "Artikels(ART)";
                    ret_strMsgEN = "Articles(ART)";
                    break;
                case 200:
                    ret_strMsgFR = "En-tête de factures(HDC)";
                    ret_strMsgNL = "Factuurhoofding(HDC)";
                    ret_strMsgEN = "Invoice header(HDC)";
                    break;
                case 210:
                    ret_strMsgFR = "Lignes de factures(LDC)";
                    ret_strMsgNL = "Factuurlijnen(LDC)";
                    ret_strMsgEN = "Invoice line(LDC)";
                    break;
                case 220:
                    ret_strMsgFR = "Investissements(ASF)";
                    ret_strMsgNL = "Vaste activa(ASF)";
                    ret_strMsgEN = "Investments(ASF)";
                    break;
                case 230:
                    ret_strMsgFR = "Amortissements(AST)";
                    ret_strMsgNL = "Afschrijvingen(AST)";
                    ret_strMsgEN = "Depreciation(AST)";
                    break;
                case 240:
                    ret_strMsgFR = "Paramètres(PARAM)";
                    ret_strMsgNL = "Parameters(PARAM)";
                    ret_strMsgEN = "Parameters(PARAM)";
                    break;
                case 250:
                    ret_strMsgFR = "Codes postaux(ZIPCODE)";
                    ret_strMsgNL = "Postcodes(ZIPCODE)";
                    ret_strMsgEN = "Post codes(ZIPCODE)";
                    break;
                case 260:
                    ret_strMsgFR = "Codes TVA(CODEVAT)";
                    ret_strMsgNL = "BTWcodes(CODEVAT)";
                    ret_strMsgEN = "VAT codes(CODEVAT)";
                    break;
                case 270:
                    ret_strMsgFR = "Devises(CURRENCY)";
                    ret_strMsgNL = "Valuta(CURRENCY)";
                    ret_strMsgEN = "Currencies(CURRENCY)";
                    break;
                case 280:
                    ret_strMsgFR = "Pays(COUNTRY)";
                    ret_strMsgNL = "Land(COUNTRY)";
                    ret_strMsgEN = "Country(COUNTRY)";
                    break;
                // Numbers 290 to 310 label the function groups, and 320 to 370 describe the STRING
                // variables in GetFieldCommentForTreeView.
                case 290:
                    ret_strMsgFR = "Chaînes";
                    ret_strMsgNL = "Reeksen";
                    ret_strMsgEN = "String";
                    break;
                case 300:
                    ret_strMsgFR = "Mathématiques";
                    ret_strMsgNL = "Wiskunde";
                    ret_strMsgEN = "Mathematical";
                    break;
                case 310:
                    ret_strMsgFR = "Date/Temps";
                    ret_strMsgNL = "Datum/Tijd";
                    ret_strMsgEN = "Date/Time";
                    break;
                case 320:
                    ret_strMsgFR = "Compte général de report";
                    ret_strMsgNL = "Overdrachtsrekening";
                    ret_strMsgEN = "General account of report";
                    break;
                case 330:
                    ret_strMsgFR = "Numéro de l'année courante";
                    ret_strMsgNL = "Nummer van het huidige jaar";
                    ret_strMsgEN = "Numer of the current year";
                    break;
                case 340:
                    ret_strMsgFR = "Indice de l'année courante";
                    ret_strMsgNL = "Klasseringssymbool van het huidige jaar";
                    ret_strMsgEN = "Index of the current year";
                    break;
                case 350:
                    ret_strMsgFR = "Taux de conversion de l'exercice précédent";
                    ret_strMsgNL = "Conversievoet van vorig boekjaar";
                    ret_strMsgEN = "Conversion rate of the previous bookyear";
                    break;
                case 360:
                    ret_strMsgFR = "Devise de l'exercice précédent";
                    ret_strMsgNL = "Valuta van vorig boekjaar";
                    ret_strMsgEN = "Currency of the previous bookyear";
                    break;
                case 370:
                    ret_strMsgFR = "Devise de l'exercice courant";
                    ret_strMsgNL = "Valuta van huidig boekjaar";
                    ret_strMsgEN = "Currency of the current bookyear";
                    break;
                // From 380 to 480 all three languages hold the same English description of an SQL
                // string function.
                case 380:
                    ret_strMsgFR = "Returns integer ASCII value for single character at start of str.";
                    ret_strMsgNL = "Returns integer ASCII value for single character at start of str.";
                    ret_strMsgEN = "Returns integer ASCII value for single character at start of str.";
                    break;
                case 390:
                    ret_strMsgFR = "Returns a character value from ASCII integer.";
                    ret_strMsgNL = "Returns a character value from ASCII integer.";
                    ret_strMsgEN = "Returns a character value from ASCII integer.";
                    break;
                case 400:
                    ret_strMsgFR = "Returns the length of string in characters.";
                    ret_strMsgNL = "Returns the length of string in characters.";
                    ret_strMsgEN = "Returns the length of string in characters.";
                    break;
                case 410:
                    ret_strMsgFR = "Returns string with all uppercase characters converted to lowercase.";
                    ret_strMsgNL = "Returns string with all uppercase characters converted to lowercase.";
                    ret_strMsgEN = "Returns string with all uppercase characters converted to lowercase.";
                    break;
                case 420:
                    ret_strMsgFR = "Return the left part of string str up to count characters.";
                    ret_strMsgNL = "Return the left part of string str up to count characters.";
                    ret_strMsgEN = "Return the left part of string str up to count characters.";
                    break;
                case 430:
                    ret_strMsgFR = "Return integer location (1-based) of str1 in str2, with optional start starting point.If str1 is not found in str2, 0 is returned.";
                    ret_strMsgNL = "Return integer location (1-based) of str1 in str2, with optional start starting point.If str1 is not found in str2, 0 is returned.";
                    ret_strMsgEN = "Return integer location (1-based) of str1 in str2, with optional start starting point.If str1 is not found in str2, 0 is returned.";
                    break;
                case 440:
                    ret_strMsgFR = "Returns string with leading spaces from left side of string.";
                    ret_strMsgNL = "Returns string with leading spaces from left side of string.";
                    ret_strMsgEN = "Returns string with leading spaces from left side of string.";
                    break;
                case 450:
                    ret_strMsgFR = "Returns a string of count characters of right part of str.";
                    ret_strMsgNL = "Returns a string of count characters of right part of str.";
                    ret_strMsgEN = "Returns a string of count characters of right part of str.";
                    break;
                case 460:
                    ret_strMsgFR = "Returns a string with trailing spaces removed from right side of string.";
                    ret_strMsgNL = "Returns a string with trailing spaces removed from right side of string.";
                    ret_strMsgEN = "Returns a string with trailing spaces removed from right side of string.";
                    break;
                case 470:
                    ret_strMsgFR = "Returns a string with all lowercase characters converted to uppercase.";
                    ret_strMsgNL = "Returns a string with all lowercase characters converted to uppercase.";
                    ret_strMsgEN = "Returns a string with all lowercase characters converted to uppercase.";
                    break;
                case 480:
                    ret_strMsgFR = "Returns a portion of str starting at pos, up to length len";
                    ret_strMsgNL = "Returns a portion of str starting at pos, up to length len";
                    ret_strMsgEN = "Returns a portion of str starting at pos, up to length len";
                    break;
                // Numbers 490 and 500 label the LBOOK and DICANA table nodes added by
                // FillTreeView.
                case 490:
                    ret_strMsgFR = "LogBook(LOGBOOK)";
                    ret_strMsgNL = "LogBook(LOGBOOK)";
                    ret_strMsgEN = "LogBook(LOGBOOK)";
                    break;
                case 500:
                    ret_strMsgFR = "Dictionnaire analytique(DICANA)";
                    ret_strMsgNL = "Analytische Sjablonen(DICANA)";
                    ret_strMsgEN = "Cost dictionary(DICANA)";
                    break;
            }
            // Picks the text for the static language. For example, MsgT(80) gives "Files" for "E",
            // "Bestanden" for "N", and "Fichiers" for "F", null or any other value.
            switch (WbApiUtilities.ZALRINEXLanguage)
            {
                case "N":
                    return ret_strMsgNL;
                case "E":
                    return ret_strMsgEN;
                default:
                    return ret_strMsgFR;
            }
        }

        #endregion Private functions

    }
}
