/*
 * Exposes one of several lookup tables to COM clients and copies its rows into Excel; the table is
 * picked by the numeric Type code. Type maps each code to a table alias and an index. Codes stored
 * in the shared TABLE table also get a category prefix. The Number and Range setters rebuild a
 * query named LIST from that mapping, either positioned on one key or bounded by two. fieldvalue
 * reads a column of the current record through the same mapping. ExportXL2 walks the LIST query
 * from top to end on a worker thread, writing visible fields into the active sheet from the active
 * cell. Type must be set before Number or Range, and ExcelApp and Options before ExportXL2, since
 * each of these reads the earlier value.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using SolnoMex.Classes.Inner_Object;

using SolnoMex;
using Obdalin;
using System.Threading;
using SolnoMex.Tools;
using static SolnoMex.ObdalinObject64;
using Microsoft.Office.Interop.Excel;
using _Excel = Microsoft.Office.Interop.Excel;

namespace SolnoMex
{
    /// <summary>
    /// The fixed GUID keeps the COM class identity the same across builds; Db, FieldS, m_Type,
    /// SortOrder and the cancel flag used below all come from Data.
    /// </summary>
    [ComVisible(true), GuidAttribute("010a0669-c771-472b-9efc-3f09882ed120")]
    public class TableUser : Data, ITableUser
    {
        /// <summary>
        /// Last key passed to Number, kept as given even though the seek uses the trimmed value.
        /// </summary>
        private string m_Number;
        // Scope
        private string[,] pScope = new string[3, 2];
        // Range
        private string[] pRange = new string[2];
        //ExcelApp Object
        private Microsoft.Office.Interop.Excel.Application m_ExcelApp = null;
        /// <summary>
        /// Export settings read by ExportXL2Thread (NewSheet, ClearSheet, WithTitle); while it is
        /// null the export logs an error and writes nothing.
        /// </summary>
        private Options m_Options = null;

        #region Public properties

        /// <summary>
        /// Table code that every switch in the class keys on: 101 ZIPCODE, 102 COUNTRY, 106
        /// CURRENCY, 107 DBK, and 103 to 105 and 109 to 113 are categories inside TABLE; any other
        /// value falls to branches that do nothing.
        /// </summary>
        public int Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        /// <summary>
        /// Setting a key replaces the LIST query, activates it and seeks the trimmed key, so later
        /// fieldvalue calls read the record the seek lands on.
        /// </summary>
        public string Number
        {
            get
            {
                return m_Number;
            }
            set
            {
                // Stored before the Db check, so the value is kept even when no seek can happen.
                m_Number = value;

                if (Db == null)
                {
                    ObdalinObject64.Log.Error = "No db object initialized";
                    return;
                }

                switch (Type)
                {
                    case 101:
                        // Plain tables pass empty bounds and seek the key as is.
                        Db.AddQuery("ZIPCODE", "LIST", "ID", "", 0, "", "", "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(value.Trim());
                        break;
                    case 102:
                        Db.AddQuery("COUNTRY", "LIST", "ID", "", 0, "", "", "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(value.Trim());
                        break;
                    case 103:
                        // For category codes the same prefix is passed as both bounds and put in
                        // front of the seek key, since rows of every category sit in TABLE under
                        // the one IDCAT index; e.g. Type 103 with value " MR " seeks the CIVILITY
                        // prefix followed by "MR".
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CIVILITY", ' ', 10), Tools.Tools.InsertCharInString("CIVILITY", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("CIVILITY", ' ', 10) + value.Trim());
                        break;
                    case 104:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("LANGUAGE", ' ', 10), Tools.Tools.InsertCharInString("LANGUAGE", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("LANGUAGE", ' ', 10) + value.Trim());
                        break;
                    case 105:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("PAYCODE", ' ', 10), Tools.Tools.InsertCharInString("PAYCODE", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("PAYCODE", ' ', 10) + value.Trim());
                        break;
                    case 109:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATGEN", ' ', 10), Tools.Tools.InsertCharInString("CATGEN", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("CATGEN", ' ', 10) + value.Trim());
                        break;
                    case 110:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATCUS", ' ', 10), Tools.Tools.InsertCharInString("CATCUS", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("CATCUS", ' ', 10) + value.Trim());
                        break;
                    case 111:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATSUP", ' ', 10), Tools.Tools.InsertCharInString("CATSUP", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("CATSUP", ' ', 10) + value.Trim());
                        break;
                    case 112:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATANA", ' ', 10), Tools.Tools.InsertCharInString("CATANA", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("CATANA", ' ', 10) + value.Trim());
                        break;
                    case 113:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATIMMO", ' ', 10), Tools.Tools.InsertCharInString("CATIMMO", ' ', 10), "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(Tools.Tools.InsertCharInString("CATIMMO", ' ', 10) + value.Trim());
                        break;
                    case 106:
                        Db.AddQuery("CURRENCY", "LIST", "ID", "", 0, "", "", "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(value.Trim());
                        break;
                    case 107:
                        Db.AddQuery("DBK", "LIST", "JNL", "", 0, "", "", "NO COMMENT");
                        Db.ActivateQuery("LIST");
                        Db.SeekKey(value.Trim());
                        break;
                    // Unknown codes store the number but leave the current query untouched.
                    default :
                        break;
                }
            }
        }

        /// <summary>
        /// Write-only: item 1 of the list is the lower bound and item 2 the upper, both trimmed and
        /// kept in pScope's first row before LIST is rebuilt over them; unlike Number it neither
        /// checks Db nor activates the query, which ExportXL2Thread does itself.
        /// </summary>
        public string Range
        {
            set
            {
                pScope[0, 0] = Tools.Tools.GetItemFromList(value, 1).Trim();
                pScope[0, 1] = Tools.Tools.GetItemFromList(value, 2).Trim();

                switch (Type)
                {
                    case 101:
                        // Plain tables use the two bounds directly on the table's own index.
                        Db.AddQuery("ZIPCODE", "LIST", "ID", "", 0, pScope[0, 0], pScope[0, 1], "NO COMMENT");
                        break;
                    case 102:
                        Db.AddQuery("COUNTRY", "LIST", "ID", "", 0, pScope[0, 0], pScope[0, 1], "NO COMMENT");
                        break;
                    case 103:
                        // Category codes put the prefix on both bounds so the range stays inside
                        // one category; e.g. items "A" and "M" under Type 104 span the LANGUAGE
                        // prefix plus "A" to the LANGUAGE prefix plus "M".
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CIVILITY", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("CIVILITY", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 104:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("LANGUAGE", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("LANGUAGE", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 105:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("PAYCODE", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("PAYCODE", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 109:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATGEN", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("CATGEN", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 110:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATCUS", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("CATCUS", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 111:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATSUP", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("CATSUP", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 112:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATANA", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("CATANA", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 113:
                        Db.AddQuery("TABLE", "LIST", "IDCAT", "", 0, Tools.Tools.InsertCharInString("CATIMMO", ' ', 10) + pScope[0, 0], Tools.Tools.InsertCharInString("CATIMMO", ' ', 10) + pScope[0, 1], "NO COMMENT");
                        break;
                    case 106:
                        Db.AddQuery("CURRENCY", "LIST", "ID", "", 0, pScope[0, 0], pScope[0, 1], "NO COMMENT");
                        break;
                    case 107:
                        Db.AddQuery("DBK", "LIST", "JNL", "", 0, pScope[0, 0], pScope[0, 1], "NO COMMENT");
                        break;
                    default:
                        break;
                }
            }
        }

        public Microsoft.Office.Interop.Excel.Application ExcelApp
        {
            get
            {
                return m_ExcelApp;
            }
            set
            {
                // Data's ResetSheet (the ClearSheet option) works on the base class's Excel.
                m_ExcelApp = base.ExcelApp = value;

            }
        }

        public Options Options
        {
            get
            {
                return m_Options;
            }
            set
            {
                m_Options = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns a column of the current record, named or numbered as text. Type picks the table
        /// alias, which is activated first so the read comes from that table. For unknown Type
        /// codes the empty string comes back without touching Db.
        /// </summary>
        public string fieldvalue(string FieldNameorNum)
        {
            string strTable = "";
            string strReturn = "";

            switch (Type)
            {
                case 101:
                    strTable = "ZIPCODE";
                    break;
                case 102:
                    strTable = "COUNTRY";
                    break;
                case 103:
                case 104:
                case 105:
                case 109:
                case 110:
                case 111:
                case 112:
                case 113:
                    strTable = "TABLE";
                    break;
                case 106:
                    strTable = "CURRENCY";
                    break;
                case 107:
                    strTable = "DBK";
                    break;
            }

            // Empty strTable marks an unmapped Type, so Db is skipped and the empty default is
            // returned.
            if (strTable != "")
            {
                Db.ActivateAlias(strTable);
                strReturn = Db.GetFieldValue(FieldNameorNum).ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// The integer overload resolves the position to a field name through FieldS first, so the
        /// number follows FieldS numbering rather than the table's own column order; the rest
        /// matches the string overload.
        /// </summary>
        public string fieldvalue(int FieldNameorNum)
        {
            // Runs before the Type check, so the lookup happens even when the type is unknown.
            string strField = m_FieldS.Item(FieldNameorNum).Name;
            string strTable = "";
            string strReturn = "";

            switch (Type)
            {
                case 101:
                    strTable = "ZIPCODE";
                    break;
                case 102:
                    strTable = "COUNTRY";
                    break;
                case 103:
                case 104:
                case 105:
                case 109:
                case 110:
                case 111:
                case 112:
                case 113:
                    strTable = "TABLE";
                    break;
                case 106:
                    strTable = "CURRENCY";
                    break;
                case 107:
                    strTable = "DBK";
                    break;
            }

            if (strTable != "")
            {
                Db.ActivateAlias(strTable);
                strReturn = Db.GetFieldValue(strField).ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// Runs the export on a worker thread while pumping the UI message loop, so the caller's
        /// forms stay responsive and the call returns only after the thread has ended.
        /// </summary>
        public void ExportXL2(string docname)
        {
            // The file name is handed over through a base-class field because the worker method
            // takes no arguments.
            m_sExtraValue = docname;
            m_Thread = new Thread(ExportXL2Thread);
            try
            {

                m_Thread.Start();

                // This is a busy wait; it exits only once the thread has ended, not while the
                // thread waits in a call to Excel.
                while (m_Thread.IsAlive)
                {
                    System.Windows.Forms.Application.DoEvents();
                }


            }
            catch (Exception ex)
            {
                // Only errors from starting the thread or pumping messages land here; failures
                // inside the export are logged by ExportXL2Thread itself.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes the LIST query into the active sheet starting at the active cell. An optional
        /// caption row comes first, then one row per record with only visible fields in adjacent
        /// columns. Column formats and widths follow, then an optional sort of the data block.
        /// </summary>
        private void ExportXL2Thread()
        {
            // Column offset from the anchor cell, advanced only for visible fields so hidden
            // fields leave no gap.
            int  x_char = 0;

            // First row of the block, later moved past the caption row to mark where sorting
            // starts.
            int n = 0;
            int col = 0;
            int row = 0;
            int c = 0;

            if (m_ExcelApp == null)
            {
                ObdalinObject64.Log.Error = "No excel object";
                return;
            }

            if (m_Options == null)
            {
                ObdalinObject64.Log.Error = "No option object";
                return;
            }

            if (m_ExcelApp == null)
            {
                MessageBox.Show(LanguageSwitcher.Translate(0, "F"));
                return;
            }

            // Redraw and recalculation stay off while cells are written one by one; the finally
            // block turns them back on even after a failure.
            m_ExcelApp.ScreenUpdating = false;
            m_ExcelApp.Calculation = XlCalculation.xlCalculationManual;

            try
            {
                Microsoft.Office.Interop.Excel.Workbooks wkKs = ExcelApp.Workbooks;

                // An Excel instance with no open workbook has no ActiveWorkbook to read below, so
                // one with three sheets is created.
                if (wkKs.Count == 0)
                {
                    ExcelApp.SheetsInNewWorkbook = 3;
                    wkKs.Add(System.Type.Missing);
                }

                Microsoft.Office.Interop.Excel.Workbook wkB = ExcelApp.ActiveWorkbook;
                Microsoft.Office.Interop.Excel.Sheets wkSheets = wkB.Sheets;

                if (m_Options.NewSheet)
                {
                    // Sheets.Add with all defaults inserts a sheet before the active one and makes
                    // it active, so ActiveSheet below is the new sheet.
                    wkSheets.Add(System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
                }
                else
                {
                    // Clearing applies only when writing into the existing sheet; a new sheet
                    // needs none.
                    if (m_Options.ClearSheet)
                    {
                        ResetSheet();
                    }
                }

                Microsoft.Office.Interop.Excel.Worksheet wkS = ExcelApp.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                Microsoft.Office.Interop.Excel.Range wkR = ExcelApp.ActiveCell as Microsoft.Office.Interop.Excel.Range;

                // The active cell is the top-left anchor; row advances past each written row, so
                // after the loops it is one past the last data row.
                row = wkR.Row;
                n = row;
                col = wkR.Column;

                // Activates the query built by Number or Range, so records come from whatever
                // bounds were last set.
                Db.ActivateQuery("LIST");

                if (Options.WithTitle)
                {
                    c = 1;
                    while (!(c > FieldS.Count))
                    {
                        if (FieldS.Item(c).Visible)
                        {
                            Microsoft.Office.Interop.Excel.Range wkT = wkS.Cells[row, col + x_char] as Microsoft.Office.Interop.Excel.Range;
                            wkT.FormulaArray = FieldS.Item(c).Caption;
                            wkT.Interior.ColorIndex = 15;
                            x_char = x_char + 1;
                            // Each cell wrapper is released as soon as it is written, so Excel is
                            // not left holding one reference per cell until garbage collection.
                            if (Marshal.IsComObject(wkT)) Marshal.ReleaseComObject(wkT);
                            wkT = null;
                        }
                        c = c + 1;
                    }
                    row = row + 1;
                }

                Db.MoveTop();
                // Cancellation is checked after each record, so the record in progress is always
                // finished before the loop stops.
                while (!Db.SelectionEof())
                {
                    x_char = 0;
                    c = 1;
                    while (!(c > FieldS.Count))
                    {
                        if (FieldS.Item(c).Visible)
                        {
                            Microsoft.Office.Interop.Excel.Range wkT = wkS.Cells[row, col + x_char] as Microsoft.Office.Interop.Excel.Range;
                            // Every value is written as the text from ToString and left for Excel
                            // to interpret; the column formats set below are applied to that.
                            wkT.FormulaArray = Db.GetFieldValue(FieldS.Item(c).Name).ToString();
                            x_char = x_char + 1;
                            if (Marshal.IsComObject(wkT)) Marshal.ReleaseComObject(wkT);
                            wkT = null;
                        }
                        c = c + 1;
                    }
                    Db.MoveNext();
                    row = row + 1;

                    if (m_pCancelProcess)
                        break;
                }

                x_char = 0;
                c = 1;
                // Runs even after cancellation, so the rows already written still get formats and
                // widths; x_char ends equal to the number of visible fields.
                while (!(c > FieldS.Count))
                {
                    if (FieldS.Item(c).Visible)
                    {
                        Microsoft.Office.Interop.Excel.Range wkF = wkS.Columns[col + x_char, System.Type.Missing] as Microsoft.Office.Interop.Excel.Range;
                        wkF.NumberFormat = FieldS.Item(c).Format;
                        wkF.AutoFit();
                        x_char = x_char + 1;
                        if (Marshal.IsComObject(wkF)) Marshal.ReleaseComObject(wkF);
                        wkF = null;
                    }
                    c = c + 1;
                }

                // Sorts only the data block by its SortOrder-th column, counted from 1 within the
                // block: e.g. anchor B3 with a caption row, four visible fields and ten records
                // gives n = 4, row = 14 and range B4:E13, so SortOrder 2 sorts by column C.
                if (SortOrder > 0)
                {
                    if (m_Options.WithTitle) n = n + 1;
                    Microsoft.Office.Interop.Excel.Range wkZ = wkS.Cells;
                    Microsoft.Office.Interop.Excel.Range wkA = wkZ[n, col] as Microsoft.Office.Interop.Excel.Range;
                    Microsoft.Office.Interop.Excel.Range wkQ = wkZ[row - 1, col + x_char - 1] as Microsoft.Office.Interop.Excel.Range;
                    Microsoft.Office.Interop.Excel.Range wkW = wkS.get_Range(wkA, wkQ);
                    wkW.Sort(wkW.Columns[SortOrder]);
                    if (Marshal.IsComObject(wkZ)) Marshal.ReleaseComObject(wkZ);
                    wkZ = null;
                    if (Marshal.IsComObject(wkA)) Marshal.ReleaseComObject(wkA);
                    wkA = null;
                    if (Marshal.IsComObject(wkQ)) Marshal.ReleaseComObject(wkQ);
                    wkQ = null;
                    if (Marshal.IsComObject(wkW)) Marshal.ReleaseComObject(wkW);
                    wkW = null;
                }

                // Wrappers are released from the sheet outward to the workbooks collection; the
                // application object stays with the caller.
                if (Marshal.IsComObject(wkS)) Marshal.ReleaseComObject(wkS);
                wkS = null;
                if (Marshal.IsComObject(wkSheets)) Marshal.ReleaseComObject(wkSheets);
                wkSheets = null;
                if (Marshal.IsComObject(wkB)) Marshal.ReleaseComObject(wkB);
                wkB = null;
                if (Marshal.IsComObject(wkKs)) Marshal.ReleaseComObject(wkKs);
                wkKs = null;
            }
            catch (Exception ex)
            {
                // Failures end the export and are only logged; rows written before the error stay
                // in the sheet.
                ObdalinObject64.Log.Error = string.Format("Cannot export the table to excel {0}", ex.Message);
            }
            finally
            {
                // Restores both settings on success and failure; the early returns above happen
                // before they were changed.
                m_ExcelApp.ScreenUpdating = true;
                m_ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;
            }
        }
    }
}
