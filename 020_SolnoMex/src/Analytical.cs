/*
 * Exports analytical sections and their postings from the database helper `Db` into an Excel
 * worksheet, either as one row per posting (`ExportXL2`) or as one balance row per section
 * (`ExportBalAna2`). The caller first sets the configuration properties. `Type` must come before
 * `Range`, because `Range` stores its bounds in the `pScope` row picked by `Type`.
 * `ThePeriodRange` must also come before `Range`, because `Range` reads it to build the account
 * filter. `DeterminePlan` supplies the plan prefix used in every query key. Each export runs its
 * worker on a separate thread while the calling thread pumps UI messages, so `CancelOperation` can
 * raise the shared cancel flag that the worker checks every 150 or 50 rows. `DetermineSection`
 * builds the "LIST" query that `fieldvalue` later reads.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Office.Interop;
using Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop.Forms;
using Application = Microsoft.Office.Interop.Excel.Application;
using Range = Microsoft.Office.Interop.Excel.Range;
using TextBox = Microsoft.Vbe.Interop.Forms.TextBox;

namespace SolnoMex
{
    /// <summary>
    /// COM-visible class with a fixed GUID, so COM clients such as VB code see a stable class
    /// identity. It holds the export settings in the fields below and uses `Db`, `FieldS`,
    /// `SocParam`, `m_Thread` and `m_pCancelProcess` for data access, thread control and
    /// cancellation.
    /// </summary>
    [Guid("a5ddf3d7-3930-409d-bfeb-f679e2b418a8")]
    [ComVisible(true)]
    public class Analytical : Classes.Inner_Object.Data, IAnalytical
    {
        //we store the callback vbcode.
        protected TextBox m_pObj_callBack = null;
        //by default no activated.
        bool m_bAnaOnlyBooked = false;
        /// <summary>
        /// Section scope bounds, indexed by `Type` in the first dimension (start in column 0, end
        /// in column 1). With four rows, only `Type` values 0 to 3 can be used when `Range` is
        /// assigned or an export runs.
        /// </summary>
        string[,] pScope = new string[4, 2];
        /// <summary>
        /// First and second items of `ThePeriodRange`, captured when `Range` is assigned. They are
        /// used to build `Filter`.
        /// </summary>
        string[] pRange = new string[2];
        /// <summary>
        /// Account filter expression passed to every posting query. It stays null until `Range` is
        /// assigned, and is empty when either bound is blank.
        /// </summary>
        string Filter = null;
        bool m_bAllBookyear = false;
        /// <summary>
        /// Comma-separated account bounds, read by the `Range` setter and by nothing else in this
        /// class.
        /// </summary>
        string m_ThePeriodRange = "";
        /// <summary>
        /// Plan number as text. It prefixes both section key bounds, is appended to "GLANA" to name
        /// the posting query's index, and is parsed back to an integer to look up the section
        /// length.
        /// </summary>
        string FilterAnf = "";
        string m_strPeriodStart = "";
        string m_strPeriodEnd = "";
        /// <summary>
        /// Worksheet row counter for the posting export. Both exports also use it to time progress
        /// and cancel checks.
        /// </summary>
        int cellnumber;
        Application m_ExcelApp = null;
        /// <summary>
        /// Book-year text inserted between the section number and the period in the posting query
        /// keys. It is empty when `AllBookyear` is set.
        /// </summary>
        string pBookYear = "";
        Options m_Options = null;
        /// <summary>
        /// Language code passed to `LanguageSwitcher.Translate` for every message, title and header
        /// text.
        /// </summary>
        string strLanguage = "E";

        //Balance analytique
        string m_Deb_per = null;
        /// <summary>
        /// Period bounds copied by `ExportBalAna2` for its worker thread. The worker returns before
        /// doing anything if either is null.
        /// </summary>
        string m_End_per = null;

        public void InitializeCallBack(TextBox CallbackObject)
        {
            // Stored so that `ExportXL2Thread` can write "processed;total" progress text into this
            // box during the export.
            m_pObj_callBack = CallbackObject;
        }

        //This function cancels the execution of the exports.
        public void CancelOperation()
        {
            // Sets the flag that the worker loops test at their checkpoints. When no thread was
            // ever created, or it already ended, the method returns at once.
            m_pCancelProcess = true;
            //We wait for the thread to shut down before returning.
            if (m_Thread != null)
            {
                while (m_Thread.IsAlive)
                {
                    // Pumping messages while waiting keeps the UI responsive until the worker
                    // reaches a checkpoint and leaves its loops.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            return;
        }
        /**@brief In Booked mode only we will take analytical that has been booked or not
         * 
         * @Param value  true true is activated or false.*/
        public bool OnlyBooked
        {
            set
            {
                m_bAnaOnlyBooked = value;
            }
            get
            {
                return m_bAnaOnlyBooked;
            }
        }

        /** @brief Inform us of the number of the given la analytical section. */
        public string Number
        {
            set
            {
                // `Number` reads and writes the shared `m_sValue`.
                m_sValue = value;
            }
            get
            {
                return m_sValue;
            }
        }

        /**@brief Inform us of the type of the given analytical. */
        public int Type
        {
            get
            {
                // Selects the `pScope` row that the `Range` setter writes and that both exports
                // read, so it must be set first and lie between 0 and 3.
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }
        /** @brief return or assign the analytical plan(s).
            * 
            * The parameters to be transmitted are more specifically similar to those you will find in the "Range" parameter*/
        public string ThePeriodRange
        {
            get
            {
                // Must be assigned before `Range`, whose setter reads it to build `Filter`;
                // assigning it later does not change an existing filter.
                return m_ThePeriodRange;
            }
            set
            {
                m_ThePeriodRange = value;
            }
        }

        /**@brief Determine the analytical plan number (10...14)
		 * 
		 * @param value analytical plan number */
        public int DeterminePlan
        {
            set
            {

                // Only the text form is kept; for example, 10 becomes "10", which is then prefixed
                // to section keys and appended to "GLANA".
                FilterAnf = value.ToString();
            }
        }

        /**@brief Determine the starting range of the period to be printed.*/
        public string PeriodStart
        {
            get
            {
                return m_strPeriodStart;
            }
            set
            {
                m_strPeriodStart = value;
                // Left-pads with zeros to two characters, so "3" becomes "03" while "12" and "123"
                // stay unchanged. Null or empty values are stored as they are. The fixed width
                // keeps the period segment aligned when it is concatenated after the section
                // number and book year in query keys.
                if (m_strPeriodStart != null && value.Length > 0)
                {
                    //compatibility with obdalin (always two length strings)
                    for (int i = m_strPeriodStart.Length; i < 2; i++) m_strPeriodStart = "0" + m_strPeriodStart;
                }
            }
        }

        /**@brief Determine the end range of the period to be printed.*/
        public string periodEnd
        {
            get
            {
                return m_strPeriodEnd;
            }
            set
            {
                m_strPeriodEnd = value;
                // Same padding as `PeriodStart`: "7" becomes "07", and null or empty values are
                // left unchanged.
                if (m_strPeriodEnd != null && value.Length > 0)
                {
                    //compatibility with obdalin (always two length strings)
                    for (int i = m_strPeriodEnd.Length; i < 2; i++) m_strPeriodEnd = "0" + m_strPeriodEnd;
                }
            }
        }

        /**@brief use this parameter to tell the program took account of all the months */
        public bool AllBookyear
        {
            get
            {
                return m_bAllBookyear;
            }
            set
            {
                // When true, `ExportXL2Thread` overwrites `PeriodStart`, `periodEnd` and the book
                // year with empty strings, so both posting key bounds shrink to the section number
                // alone. The cleared periods remain after the export.
                m_bAllBookyear = value;
            }
        }
        public Application ExcelApp
        {
            get
            {
                return m_ExcelApp;
            }
            set
            {
                // Both exports stop with a logged error when this is null.
                m_ExcelApp = value;
            }
        }

        /**@brief setting an option object with the options object
		 * 
		 * @see Obdalin.Excel.Options */
        public Options Options
        {
            get
            {
                return m_Options;
            }
            set
            {
                // Both exports read `NewSheet` and `WithTitle` from this object; `ExportXL2Thread`
                // also reads `ClearSheet`.
                m_Options = value;
            }
        }

        /**@brief setting the langugage wanted with the export in excel.
		 * 
		 * @param value the language E for english anf F for french */
        public string Language
        {
            get
            {
                return strLanguage;
            }
            set
            {
                // Any code accepted by `LanguageSwitcher.Translate`; the default is "E".
                strLanguage = value;
            }
        }

        /**@brief Define the beginning and the end of the range that will be printed in the balance.
		 * 
		 *  The format will usually be valuestart,valueend */
        public string Range
        {
            // Splits the value into first and second list items and trims them into the `pScope`
            // row for the current `Type`. For example, with `Type` 0 and value "1,4",
            // `pScope[0,0]` becomes "1" and `pScope[0,1]` becomes "4". With `FilterAnf` "10", the
            // section query then runs from key "101" to key "104".
            set
            {
                //We save the scope to get the range from a section of initialized analytics (for example "1" and "4" for -> 1,4)
                pScope[Type, 0] = Tools.Tools.GetItemFromList(value, 1).Trim();
                pScope[Type, 1] = Tools.Tools.GetItemFromList(value, 2).Trim();

                //We save them (for the moment) the initial interval to be able to reinitialize the filter.
                pRange[0] = Tools.Tools.GetItemFromList(ThePeriodRange, 1);
                pRange[1] = Tools.Tools.GetItemFromList(ThePeriodRange, 2);

                // Blankness is tested on trimmed items, but the filter uses them untrimmed. For
                // example, "600000,699999" yields the filter ACCOUNTGL>='600000' .AND.
                // ACCOUNTGL<='699999'.
                if (pRange[0].Trim() != "" && pRange[1].Trim() != "")
                {
                    Filter = "ACCOUNTGL>='" + pRange[0] + "' .AND. ACCOUNTGL<='" + pRange[1] + "'";
                }
                else
                {
                    Filter = "";
                }
            }
        }

        /**@brief Used as access to the interface, we let the program calls the appropriate function */
        public Analytical Item(string Range)
        {
            return null;
        }



        public void ExportXL()
        {
        }
        /**@brief Export a document in excel and through a thread.
		 * 
		 * This function must be used whenever one wishes to keep the control of the application which launched the thread.*/
        public void ExportXL2(string docname)
        {
            m_sExtraValue = docname;
            // The worker runs on its own thread while this caller loops on `DoEvents` until it
            // ends, so the call returns only after the export finishes. The catch covers only
            // starting and waiting; exceptions raised inside the worker are not caught here.
            m_Thread = new Thread(ExportXL2Thread);
            try
            {
                m_Thread.Start();
                while (m_Thread.IsAlive)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception erreur)
            {
                Console.WriteLine(erreur.Message);
            }
        }
        /**@brief Function called by the thread to export the data in excel.
		 * 
		 * This function contains "why" all the instructions which allow to generate the export. 
		 * It is advisable to call it ExportXL2 with the function which will call in a thread.*/
        private void ExportXL2Thread()
        {
            int i, j;
            string secNumber;
            string secName;
            string somestring;
            decimal somedecimal = 0;
            bool b_hasaccount = false;

            int row = 0;
            int col = 0;
            int xrow = 0;
            int xcol = 0;
            TextBox mylabel = null;

            // Each missing dependency logs an error and returns before Excel settings are changed.
            // Only the missing-Excel case also shows a message box.
            if (m_ExcelApp == null)
            {
                System.Windows.Forms.MessageBox.Show(LanguageSwitcher.Translate(0, strLanguage));
                ObdalinObject64.Log.Error = "No excel object";
                return;
            }
            if (m_Options == null)
            {
                ObdalinObject64.Log.Error = "No option object";
                return;
            }
            if (Db == null)
            {
                ObdalinObject64.Log.Error = "No Db object";
                return;
            }
            if (FieldS == null)
            {
                ObdalinObject64.Log.Error = "No fields object";
                return;
            }
            if (SocParam == null)
            {
                ObdalinObject64.Log.Error = "No SocParam object";
                return;
            }
            //if there is not any work book open or activated
            if (m_ExcelApp.Workbooks.Count == 0)
            {
                //we put two sheets in the new workbook
                m_ExcelApp.SheetsInNewWorkbook = 2;
                //and create a new work book
                m_ExcelApp.Workbooks.Add(System.Type.Missing);
            }
            // `mylabel` stays null when no callback was given, and the progress updates below are
            // then skipped.
            if (m_pObj_callBack != null)
            {
                //You still need to assign it to your vb counterpart.
                try
                {
                    mylabel = (TextBox)m_pObj_callBack;

                }
                catch
                {
                }
            }
            // A newly added sheet becomes the active sheet and leaves `xrow` and `xcol` at 0.
            // Otherwise the output is anchored at the active cell of the current sheet, after an
            // optional clear.
            if (m_Options.NewSheet) m_ExcelApp.Sheets.Add(System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
            else
            {
                if (Options.ClearSheet)
                {
                    Options.EraseContentAndFormatSheet(m_ExcelApp);
                }
                xrow = m_ExcelApp.ActiveWindow.ActiveCell.Row;
                xcol = m_ExcelApp.ActiveWindow.ActiveCell.Column;
            }
            // Falls back to cell A1 when the position is still 0. Rows `xrow` and `xrow`+1 receive
            // the company and book-year headers, row `xrow`+3 the titles, and data starts at row
            // `xrow`+4. Column `xcol` holds the section number, `xcol`+1 its name, and each
            // visible field follows from `xcol`+2.
            if (xrow == 0) xrow = 1;
            if (xcol == 0) xcol = 1;
            Worksheet myworksheet = (Worksheet)m_ExcelApp.ActiveSheet;
            Range t = (myworksheet.Cells[1, 1] as Range);
            string formatvalue = (string)t.NumberFormat;
            cellnumber = 0;

            col = xcol + 2;
            // Alerts, screen updating and automatic calculation are turned off while cells are
            // written, and restored after the main try block.
            m_ExcelApp.DisplayAlerts = false;
            m_ExcelApp.ScreenUpdating = false;
            m_ExcelApp.Calculation = XlCalculation.xlCalculationManual;
            // Title row: grey fill (color index 15) on the two fixed headers and on one header
            // cell per visible field.
            if (Options.WithTitle)
            {
                Range tcell = myworksheet.Cells[xrow + 3, xcol] as Range;
                tcell.FormulaArray = "ACCOUNT";
                tcell.Interior.ColorIndex = 15;
                tcell = myworksheet.Cells[xrow + 3, xcol + 1] as Range;
                tcell.FormulaArray = "NAME";
                tcell.Interior.ColorIndex = 15;
                for (i = 1; i <= FieldS.Count; i++)
                {
                    if (FieldS.Item(i).Visible)
                    {
                        string strfieldname = FieldS.Item(i).Name;
                        // Truncating to six characters makes every field whose name starts with
                        // "ZONANA" show "caption(name)". Other fields show their name, with the
                        // caption placed in a cell comment.
                        if (strfieldname.Length > 6) strfieldname = strfieldname.Substring(0, 6);
                        if (strfieldname == "ZONANA")
                        {
                            // Each interop `Range` is released before the variable is reused, so
                            // no COM reference is left behind for the previous cell.
                            if (Marshal.IsComObject(tcell)) Marshal.ReleaseComObject(tcell);
                            tcell = myworksheet.Cells[xrow + 3, col] as Range;
                            tcell.FormulaArray = FieldS.Item(i).Caption + "(" + FieldS.Item(i).Name + ")";
                        }
                        else
                        {
                            if (Marshal.IsComObject(tcell)) Marshal.ReleaseComObject(tcell);
                            tcell = myworksheet.Cells[xrow + 3, col] as Range;
                            tcell.FormulaArray = FieldS.Item(i).Name;
                            try
                            {
                                // When the cell already carries a comment, `AddComment` fails and
                                // the catch lets the next line append the caption to the existing
                                // comment text.
                                tcell.AddComment(System.Type.Missing);
                            }
                            catch
                            {

                            }
                            tcell.Comment.Text(tcell.Comment.Text(System.Type.Missing, System.Type.Missing, System.Type.Missing).ToString() + m_FieldS.Item(i).Caption, System.Type.Missing, System.Type.Missing);
                        }
                        tcell.Interior.ColorIndex = 15;
                        // `col` advances only for visible fields, keeping header columns aligned
                        // with the data columns written later.
                        col++;
                    }

                }
                if (Marshal.IsComObject(tcell)) Marshal.ReleaseComObject(tcell);
            }
            //set attribut of columns
            Range col1 = myworksheet.Columns[xcol, System.Type.Missing] as Range;
            // The text format "@" keeps section numbers and names as text, so values such as
            // leading-zero numbers are not converted by Excel.
            col1.NumberFormat = "@";
            if (Marshal.IsComObject(col1)) Marshal.ReleaseComObject(col1);
            col1 = myworksheet.Columns[xcol + 1, System.Type.Missing] as Range;
            col1.NumberFormat = "@";
            if (Marshal.IsComObject(col1)) Marshal.ReleaseComObject(col1);
            col = xcol + 2;
            // Pre-formats each visible field column with the field's own number format and
            // right-aligns "DATE", "OLDDATE" and "PERIOD" before data is written.
            for (i = 1; i <= FieldS.Count; i++)
            {
                if (FieldS.Item(i).Visible)
                {
                    Range col2 = myworksheet.Columns[col, System.Type.Missing] as Range;
                    col2.NumberFormat = FieldS.Item(i).Format;
                    if (FieldS.Item(i).Name == "DATE" || FieldS.Item(i).Name == "OLDDATE" || FieldS.Item(i).Name == "PERIOD")
                    {
                        col2.HorizontalAlignment = XlHAlign.xlHAlignRight;
                    }
                    col2.AutoFit();
                    if (Marshal.IsComObject(col2)) Marshal.ReleaseComObject(col2);
                    col++;
                }
            }
            col = xcol + 2;
            //first line of value
            cellnumber = xrow + 4;
            b_hasaccount = false;

            // Section query over keys from `FilterAnf`+scope start to `FilterAnf`+scope end,
            // upper-cased. Its selection drives the outer loop below.
            Db.AddQuery("ANF", "BROWSEANF", "NUMBER", "", 0, FilterAnf + pScope[Type, 0].ToUpper(), FilterAnf + pScope[Type, 1].ToUpper(), "NO COMMENT");
            Db.ActivateQuery("BROWSEANF");
            Db.MoveTop();
            if (AllBookyear)
            {
                PeriodStart = "";
                periodEnd = "";
                pBookYear = "";
            }
            else pBookYear = Tools.Tools.ValYear(SocParam.CurrentBookYearNum);

            // A non-numeric plan or section length leaves 0 here instead of throwing, and that 0
            // is passed to `InsertCharInString`.
            int ianf = 0; try { ianf = Convert.ToInt32(FilterAnf); } catch { }
            string tFormatAna = SocParam.AnalyticalSectionLength(ianf);
            int tLenAna = 0; try { tLenAna = Convert.ToInt32(tFormatAna); } catch { }

            secNumber = Tools.Tools.InsertCharInString(Db.sx_GetString("NUMBER"), ' ', tLenAna);
            secName = Db.sx_GetString("NAME1");

            // Total used only for the "processed;total" progress text.
            int TotalRecCount = Db.SelectionRecCount;
            int ProcessedRec = 0;
            Range allcells = myworksheet.Cells;
            try
            {
                // Outer loop over sections. For each section a fresh posting query is built with
                // keys of section number + book year + period, from `PeriodStart` to `periodEnd`.
                // Because only one selection is active at a time, the section query is reactivated
                // by alias before moving to the next section.
                while (!Db.SelectionEof())
                {
                    Db.AddQuery("ANT", "BROWSEANT", "GLANA" + FilterAnf, Filter, 0, secNumber + pBookYear + PeriodStart, secNumber + pBookYear + periodEnd, "");
                    Db.ActivateQuery("BROWSEANT");
                    Db.MoveTop();
                    while (!Db.SelectionEof())
                    {
                        // Sized for every field plus number and name, while only visible fields
                        // fill slots. Slots past the last visible field stay null, so those
                        // trailing cells in the range are written empty.
                        object[] myarray = new object[m_FieldS.Count + 2];
                        //write a line.
                        Range from_row = allcells[cellnumber, xcol] as Range;
                        // The target range spans FieldS.Count + 2 cells starting at the origin
                        // column.
                        Range to_row = allcells[cellnumber, m_FieldS.Count + xcol + 1] as Range;
                        Range row_ = myworksheet.get_Range(from_row, to_row);
                        myarray[0] = secNumber.Trim();
                        myarray[1] = secName.Trim();
                        b_hasaccount = true;
                        // `col` now indexes `myarray`, not the worksheet; slots 0 and 1 hold the
                        // section number and name.
                        col = 2;
                        for (i = 1; i <= FieldS.Count; i++)
                        {
                            somedecimal = 0;
                            myarray[col] = "";
                            if (FieldS.Item(i).Visible)
                            {
                                // AMOUNT1 and ANOUNTEUR1 read the field named without their last
                                // character, so they read the same stored amount as AMOUNT and
                                // ANOUNTEUR, and show its credit part.
                                if (FieldS.Item(i).Name == "AMOUNT1" || FieldS.Item(i).Name == "ANOUNTEUR1")
                                {
                                    somestring = FieldS.Item(i).Name.Substring(0, FieldS.Item(i).Name.Length - 1);
                                    object obj1 = Db.GetFieldValue(somestring);
                                    if (obj1 != null)
                                    {
                                        try
                                        {
                                            // Unboxing with `(double)` only accepts a boxed
                                            // double. Any other stored type throws, and the catch
                                            // leaves the amount at 0.
                                            somedecimal = Convert.ToDecimal((double)obj1);
                                        }
                                        catch
                                        { }
                                    }
                                    // Only negative amounts are written, as positive credits; zero
                                    // and positive amounts appear as 0.
                                    myarray[col] = (somedecimal < 0) ? Math.Abs(somedecimal) : 0;
                                }
                                else if (FieldS.Item(i).Name == "AMOUNT" || FieldS.Item(i).Name == "ANOUNTEUR")
                                {
                                    object obj = Db.GetFieldValue(FieldS.Item(i).Name);
                                    if (obj != null)
                                    {
                                        try
                                        {
                                            somedecimal = Convert.ToDecimal((double)obj);
                                        }
                                        catch
                                        { }
                                    }
                                    // Only the positive part is shown here. For example, 150.5
                                    // appears as 150.5, while -150.5 appears as 0 here and as
                                    // 150.5 under "AMOUNT1".
                                    myarray[col] = (somedecimal > 0) ? Math.Abs(somedecimal) : 0;
                                }
                                else
                                {
                                    // Date values are written as returned. A failed read is
                                    // swallowed and leaves the cell as an empty string.
                                    if (FieldS.Item(i).Name == "DATE" || FieldS.Item(i).Name == "OLDDATE")
                                    {
                                        try
                                        {
                                            object obj3 = Db.GetFieldValue(FieldS.Item(i).Name);
                                            if (obj3 != null)
                                            {
                                                myarray[col] = obj3;
                                            }
                                        }
                                        catch
                                        {
                                        }

                                    }
                                    else
                                    {
                                        object obj2 = Db.GetFieldValue(FieldS.Item(i).Name);
                                        if (obj2 != null)
                                        {

                                            // Numeric and other fields both store the raw value
                                            // unchanged.
                                            if (FieldS.Item(i).GetFieldType.CompareTo("Numeric") == 0)
                                            {
                                                myarray[col] = obj2;
                                            }
                                            else
                                            {
                                                myarray[col] = obj2;
                                            }
                                        }
                                    }
                                }
                                col++;
                            }
                        }
                        try
                        {
                            // The whole row is written in one COM call from the array. A failure
                            // is logged and the row stays as it was, but `cellnumber` still
                            // advances, so the next posting moves down a row.
                            row_.set_Value(System.Type.Missing, myarray);
                        }
                        catch (COMException e)
                        {
                            ObdalinObject64.Log.Error = string.Format("Cannot put line in excel {0}", e.Message);

                        }
                        // The three range references are released each row so that interop
                        // references do not pile up across thousands of rows.
                        if (Marshal.IsComObject(from_row)) Marshal.ReleaseComObject(from_row);
                        from_row = null;
                        if (Marshal.IsComObject(to_row)) Marshal.ReleaseComObject(to_row);
                        to_row = null;
                        if (Marshal.IsComObject(row_)) Marshal.ReleaseComObject(row_);
                        row_ = null;
                        Db.MoveNext();
                        cellnumber++;
                        // Every 150th worksheet row, progress is pushed to the label and the
                        // cancel flag is tested. A cancel here leaves only the inner loop; the
                        // test after it leaves the outer loop.
                        if (cellnumber % 150 == 0)
                        {
                            if (mylabel != null)
                                mylabel.Text = ProcessedRec.ToString()+ ";"+TotalRecCount.ToString();
                            if (m_pCancelProcess)
                            {
                                break;
                            }

                        }
                        i = 0;

                    }

                    if (m_pCancelProcess) break;
                    // Switches back to the section selection, advances it, and reads the next
                    // section's name and number for the next posting query.
                    Db.ActivateAlias("ANF");
                    Db.MoveNext();
                    ProcessedRec++; 
                    secName = Db.sx_GetString("NAME1");
                    // Unlike the first lookup, which is guarded, a non-numeric `FilterAnf` throws
                    // here. The exception is caught at the end of the try, ending the loop and
                    // skipping the column formatting and sheet naming.
                    secNumber = Tools.Tools.InsertCharInString(Db.sx_GetString("NUMBER"), ' ',
                        Convert.ToInt32(SocParam.AnalyticalSectionLength(Convert.ToInt32(FilterAnf))));
                    if (cellnumber % 150 == 0)
                    {
                        if (mylabel != null)
                            mylabel.Text = ProcessedRec.ToString()+ ";"+TotalRecCount.ToString();
                        if (m_pCancelProcess)
                        {
                            break;
                        }
                    }

                    //If not we add a new line to have a space in the report
                    if (!b_hasaccount) cellnumber++;
                }
                if (Marshal.IsComObject(allcells)) Marshal.ReleaseComObject(allcells);

                col = xcol + 2;
                // After the data is written, visible field columns are re-formatted and
                // auto-fitted. The format is applied only when it is non-empty, and dates and
                // numeric fields are right-aligned.
                for (i = 1; i <= FieldS.Count; i++)
                {
                    if (FieldS.Item(i).Visible)
                    {

                        Range col3 = myworksheet.Columns[col, System.Type.Missing] as Range;
                        col3 = col3.EntireColumn;
                        FieldDef Field = FieldS.Item(i);
                        if (Field.Format != "")
                        {
                            col3.NumberFormat = Field.Format;
                        }
                        if (FieldS.Item(i).Name == "DATE" || FieldS.Item(i).Name == "OLDDATE" || FieldS.Item(i).GetFieldType.CompareTo("Numeric") == 0)
                        {
                            col3.HorizontalAlignment = XlHAlign.xlHAlignRight;
                        }
                        col3.AutoFit();
                        if (Marshal.IsComObject(col3)) Marshal.ReleaseComObject(col3);
                        col++;
                    }
                }

                // Sheet name built from two translated texts and the 12-hour time "hh mm ss". It
                // is cut to 31 characters, which is the maximum length Excel allows for a sheet
                // name.
                secName = LanguageSwitcher.Translate(1090, strLanguage) + " " + LanguageSwitcher.Translate(1080, strLanguage) + " " + DateTime.Now.ToString("hh mm ss");
                if (secName.Length > 31) secName = secName.Substring(0, 31);
                myworksheet.Name = secName;

            }
            catch (Exception ex)
            {
                // Errors from the data loop and the formatting are only written to the console.
                // The headers below are still written and the Excel settings are still restored.
                Console.Write("Error while writing some information in excel document : " + ex.Message);
            }

            // The company and book-year headers go to the two rows at the anchor, above the title
            // row.
            Range env = myworksheet.Cells[xrow, xcol] as Range;
            env.FormulaArray = LanguageSwitcher.Translate(1040, strLanguage) + SocParam.SocName;
            env = myworksheet.Cells[xrow + 1, xcol] as Range;
            env.FormulaArray = LanguageSwitcher.Translate(1050, strLanguage) + SocParam.CurrentBookYearName;
            if (Marshal.IsComObject(env)) Marshal.ReleaseComObject(env);
            // Restores the settings turned off before writing, so Excel recalculates and redraws
            // once the export is done.
            m_ExcelApp.ScreenUpdating = true;
            m_ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;
            m_ExcelApp.DisplayAlerts = true;
        }
        /**@brief Export a analytical balance in excel.
		 * 
		 * You can set the start and end period to year.*/
        public void ExportBalAna2(string Deb_per, string End_per, string docname)
        {
            // The periods are copied to fields because the worker thread takes no arguments. The
            // method waits on the thread the same way `ExportXL2` does.
            m_sExtraValue = docname;
            m_Deb_per = Deb_per;
            m_End_per = End_per;
            m_Thread = new Thread(ExportBalAna2Thread);
            try
            {
                m_Thread.Start();
                while (m_Thread.IsAlive)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception erreur)
            {
                Console.WriteLine(erreur.Message);
            }
        }
        /**@brief Thread supporting the generation of the analytical balance in excel format. */
        private void ExportBalAna2Thread()
        {
            int i, j;
            string secNumber;
            string mybook, mybook2;
            string amountfield;
            string element;
            string secName;
            decimal somedecimal = 0, debplus = 0, debmoins = 0;
            string mycode = "1";

            int row = 0;
            int col = 0;
            // Period bounds are checked before any other dependency.
            if (m_Deb_per == null || m_End_per == null) {
                ObdalinObject64.Log.Error = "No Dep_per or no end_per initialized";
                return;
            }

            if (m_ExcelApp == null)
            {
                System.Windows.Forms.MessageBox.Show(LanguageSwitcher.Translate(70, strLanguage));
                ObdalinObject64.Log.Error = "No excel object";
                return;
            }
            if (m_Options == null)
            {
                ObdalinObject64.Log.Error = "No option object";
                return;
            }
            if (SocParam == null)
            {
                ObdalinObject64.Log.Error = "No SocParam object";
                return;
            }
            if (Db == null)
            {
                ObdalinObject64.Log.Error = "No Db object";
                return;
            }
            if (FieldS == null)
            {
                ObdalinObject64.Log.Error = "No fields object";
                return;
            }
            //if there is not any work book open or activated
            if (m_ExcelApp.Workbooks.Count == 0)
            {
                //we put two sheets in the new workbook
                m_ExcelApp.SheetsInNewWorkbook = 2;
                //and create a new work book
                m_ExcelApp.Workbooks.Add(System.Type.Missing);
            }
            if (m_Options.NewSheet) m_ExcelApp.Sheets.Add(System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
            else
            {
                if (Options.ClearSheet)
                {
                }
                row = m_ExcelApp.ActiveWindow.ActiveCell.Row;
                col = m_ExcelApp.ActiveWindow.ActiveCell.Column;
            }
            // Same anchoring as the posting export. Column `col` holds the section number, `col`+1
            // the name, `col`+2 to `col`+4 the positive total, negative total and balance, and
            // data starts at row `row`+4.
            if (row == 0) row = 1;
            if (col == 0) col = 1;
            Worksheet myworksheet = (Worksheet)m_ExcelApp.ActiveSheet;
            Range t = (myworksheet.Cells[1, 1] as Range);
            string formatvalue = (string)t.NumberFormat;
            if (Marshal.IsComObject(t)) Marshal.ReleaseComObject(t);
            cellnumber = 0;

            m_ExcelApp.ScreenUpdating = false;
            m_ExcelApp.Calculation = XlCalculation.xlCalculationManual;
            m_ExcelApp.DisplayAlerts = false;

            //ecrit le titre
            if (Options.WithTitle)
            {

                // All five translated titles are written in one call as a one-row array; each
                // title cell then gets a grey fill (color index 15).
                string[] titre = new string[5];
                Range tcella = myworksheet.Cells[row + 3, col] as Range;
                Range tcellb = myworksheet.Cells[row + 3, col + 4] as Range;
                Range tcell = myworksheet.get_Range(tcella, tcellb);
                titre[0] = LanguageSwitcher.Translate(1120, strLanguage);
                titre[1] = LanguageSwitcher.Translate(1130, strLanguage);
                titre[2] = LanguageSwitcher.Translate(1100, strLanguage);
                titre[3] = LanguageSwitcher.Translate(1110, strLanguage);
                titre[4] = LanguageSwitcher.Translate(1140, strLanguage);
                tcell.set_Value(System.Type.Missing, titre);
                if (Marshal.IsComObject(tcell)) Marshal.ReleaseComObject(tcell);
                tcell = null;
                for (i = col; i <= col + 4; i++)
                {
                    Range tcell2 = myworksheet.Cells[row + 3, i] as Range;
                    tcell2.Interior.ColorIndex = 15;
                    if (Marshal.IsComObject(tcell2)) Marshal.ReleaseComObject(tcell2);
                    tcell2 = null;

                }
            }
            cellnumber = row + 4;
            // The book-year test selects which amount field is summed for every section:
            // "AMOUNTEUR" or "AMOUNT".
            if (SocParam.IsBookYearInEuro(0) == true)
            {
                amountfield = "AMOUNTEUR";
            }
            else
            {
                amountfield = "AMOUNT";
            }
            Range col1 = myworksheet.Columns[col, System.Type.Missing] as Range;
            col1.NumberFormat = "@";
            if (Marshal.IsComObject(col1)) Marshal.ReleaseComObject(col1);
            try
            {

                // Section length as text; it stays "1" if the lookup throws.
                mycode = SocParam.AnalyticalSectionLength(Convert.ToInt32(FilterAnf));
            }
            catch
            {

            }
            Db.AddQuery("ANF", "BROWSEANF", "NUMBER", "", 0, FilterAnf + pScope[Type, 0].ToUpper(), FilterAnf + pScope[Type, 1].ToUpper(), "NO COMMENT");
            Db.ActivateQuery("BROWSEANF");
            Db.MoveTop();
            secNumber = Tools.Tools.InsertCharInString(Db.sx_GetString("ANF->NUMBER"), ' ', Convert.ToInt32(mycode));
            mybook2 = SocParam.SigIndiceOfYear(0).ToString();
            // Both key bounds use the current book-year text. `Deb_per` and `End_per` enter the
            // keys exactly as passed, without the two-character padding that `PeriodStart`
            // applies.
            mybook = Tools.Tools.ValYear(SocParam.CurrentBookYearNum);
            mybook2 = mybook;


            int TotalRecCount = Db.SelectionRecCount;
            // A start period of "00" replaces the lower bound's book-year text with "0", while the
            // upper bound keeps the current year.
            if (m_Deb_per == "00") {
                mybook = "0";
                m_Deb_per = "00";
            }
            Range allcells = myworksheet.Cells;
            int srow=row+4;
            // For each section, positive and negative amounts are summed separately. For example,
            // postings 100, -30, 50 and -20 give `debplus` 150 and `debmoins` -50, and the row
            // shows 150, 50 and 100.
            while (!Db.SelectionEof())
            {
                Db.AddQuery("ANT", "BROWSEANT", "GLANA" + FilterAnf, Filter, 0, secNumber + mybook + m_Deb_per, secNumber + mybook2 + m_End_per, "");
                Db.ActivateQuery("BROWSEANT");
                Db.MoveTop();
                while (!Db.SelectionEof())
                {
                    somedecimal = 0;
                    object objo = Db.GetFieldValue(amountfield);
                    if (objo != null)
                    {
                        // `Convert.ToDecimal(object)` accepts any convertible numeric type, unlike
                        // the double unboxing used in the posting export.
                        somedecimal = Convert.ToDecimal(objo);

                    }
                    if (somedecimal > 0) debplus += somedecimal;
                    else debmoins += somedecimal;
                    Db.MoveNext();
                }
                Db.ActivateAlias("ANF");
                object[] myarray = new object[5];
                Range from_row = allcells[srow, col] as Range;
                Range to_row = allcells[srow, 4 + col] as Range;
                Range row_ = myworksheet.get_Range(from_row, to_row);
                // Number and name are read from the section selection after it is reactivated. A
                // row is written even for a section with no postings, with all three totals at 0.
                myarray[0] = Tools.Tools.InsertCharInString(Db.sx_GetString("NUMBER"), ' ', Convert.ToInt32(mycode));
                myarray[1] = Db.sx_GetString("NAME1");
                myarray[2] = Tools.Tools.FormatValueToExcelString(debplus, "#.##0,00");
                myarray[3] = Tools.Tools.FormatValueToExcelString(Math.Abs(debmoins), "#.##0,00");
                myarray[4] = Tools.Tools.FormatValueToExcelString((debplus - Math.Abs(debmoins)), "#.##0,00");
                row_.set_Value(System.Type.Missing, myarray);
                if (Marshal.IsComObject(row_)) Marshal.ReleaseComObject(row_);
                row_ = null;
                Db.MoveNext();
                secNumber = Tools.Tools.InsertCharInString(Db.sx_GetString("ANF->NUMBER"), ' ', Convert.ToInt32(mycode));
                debplus = 0; debmoins = 0;
                // Both counters advance once per section, so cancel is honored only when
                // `cellnumber` is a multiple of 50. For example, with the anchor at row 1,
                // `cellnumber` starts at 5 and the first check falls on the 46th section.
                if (cellnumber % 50 == 0 && m_pCancelProcess) break;
                cellnumber++;
                srow++;

            }
            //format colums
            for (i = col + 2; i <= col + 4; i++)
            {
                // The three amount columns get the number format "#,##0.00", are right-aligned and
                // auto-fitted.
                Range col3 = myworksheet.Columns[i, System.Type.Missing] as Range;
                // This sets the number format on the column's cells only, leaving the style it uses
                // untouched.
                col3.NumberFormat = "#,##0.00";
                col3.HorizontalAlignment = XlHAlign.xlHAlignRight;
                col3.AutoFit();
                if (Marshal.IsComObject(col3)) Marshal.ReleaseComObject(col3);
                col3 = null;
            }
            // The number and name columns are auto-fitted after the data is written, so their
            // widths match the content.
            Range col2 = myworksheet.Columns[col, System.Type.Missing] as Range;
            col2.AutoFit();
            if (Marshal.IsComObject(col2)) Marshal.ReleaseComObject(col2);
            col2 = null;
            col2 = myworksheet.Columns[col + 1, System.Type.Missing] as Range;
            col2.AutoFit();
            if (Marshal.IsComObject(col2)) Marshal.ReleaseComObject(col2);
            col2 = null;
            if (Marshal.IsComObject(allcells)) Marshal.ReleaseComObject(allcells);
            element = LanguageSwitcher.Translate(1060, strLanguage) + LanguageSwitcher.Translate(1150, strLanguage) + DateTime.Now.ToString("hh mm ss");
            // Excel rejects sheet names longer than 31 characters, so the name is cut to that
            // length.
            if (element.Length > 31) element = element.Substring(0, 31);

            myworksheet.Name = element;

            // The company and book-year headers are written last, at the anchor row and the row
            // below it.
            Range env = myworksheet.Cells[row, col] as Range;
            env.FormulaArray = LanguageSwitcher.Translate(1040, strLanguage) + SocParam.SocName;
            if (Marshal.IsComObject(env)) Marshal.ReleaseComObject(env);
            env = null;
            env = myworksheet.Cells[row + 1, col] as Range;
            env.FormulaArray = LanguageSwitcher.Translate(1050, strLanguage) + SocParam.CurrentBookYearName;
            if (Marshal.IsComObject(env)) Marshal.ReleaseComObject(env);
            env = null;
            m_ExcelApp.ScreenUpdating = true;
            m_ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;
            m_ExcelApp.DisplayAlerts = true;


            return;
        }

        /**@brief Searches a specific section number in the field currently selected. */
        public string DetermineSection
        {
            set
            {
                // Builds the "LIST" query bounded by `value` on both ends and seeks that key. When
                // the key is not found, a system beep is played and nothing is logged. The "LIST"
                // query built here is the one `fieldvalue` reads.
                if (Db == null) {
                    ObdalinObject64.Log.Error = "No Db object";
                    return;
                }
                Db.AddQuery("ANF", "LIST", "NUMBER", "", 0, value, value, "");
                Db.ActivateQuery("LIST");
                if (!Db.SeekKey(value))
                {
                    //playing a event system sound
                    System.Media.SystemSounds.Beep.Play();
                }
            }

        }
        public string fieldvalue(string FieldNameorNum)
        {
            string strField = "";
            int iField = 0;
            try
            {
                // A numeric argument is taken as a field index into `FieldS`. Anything that does
                // not convert, and also "0", is taken as a field name and upper-cased. For
                // example, "3" reads the name of field 3, and "name1" becomes "NAME1".
                iField = System.Convert.ToInt32(FieldNameorNum);
            }
            catch
            {
            }

            if (iField != 0)
            {
                if (FieldS == null)
                {
                    ObdalinObject64.Log.Error = "No fields object";
                    return "";
                }
                strField = FieldS.Item(Convert.ToInt32(FieldNameorNum)).Name;
            }
            else
            {
                strField = FieldNameorNum.ToUpper();
            }

            if (Db == null) 
            {
                ObdalinObject64.Log.Error = "No database object initialized";
                return ""; 
            }
            // Reads the first record of the "LIST" selection. Returns an empty string when the
            // field value is null or when `Db` is missing.
            Db.ActivateQuery("LIST");
            Db.MoveTop();
            object obj =  Db.GetFieldValue(strField);
            // A value that is not a string is returned in its text form.
            if (obj != null) return obj.ToString();
            return "";
        }
    }
}
