/*
 * Runs read-only queries against the database layer held in CurrentDBClass and returns the result
 * as a single value, as rows written into the active Excel worksheet, or as a semicolon-separated
 * text file. WbSqlFunction and ExecuteSqlQuery2 go through PrepareSqlStatement2, which rewrites
 * bracketed table aliases, view names, variables and CELLVALUE cell references into the statement
 * held in hSql. Execute uses PrepareSqlStatement and hSqlStatement instead. ValidateQueryStatement
 * rejects write or schema keywords before anything runs. CurrentDBClass, SocParam, ExcelApp,
 * VariablesSQL, _Options and _user must be set before these calls, and pLastCurRow and pLastCurCol
 * carry the append position from one Excel fill to the next.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;


using Microsoft.Vbe.Interop.Forms;
using Microsoft.Office.Interop.Excel;

using SolnoMex.Classes.SQL;

using static SolnoMex.ObdalinObject64;
using SolnoMex.Tools;
using System.Windows.Forms;


namespace SolnoMex
{
    [ComVisible(true), Guid("11afd4fb-c187-4642-b806-65dd96feade5")]
    public partial class SqlClass : ISqlClass
    {
        #region variables

        /// <summary>
        /// Record counter of the Excel fill loops. It is kept as a field because its final value
        /// after the loop is used to compute pLastCurRow.
        /// </summary>
        long Id_loop;

        /// <summary>
        /// Last data row written by the previous Excel fill. In Append mode without a new sheet,
        /// the next fill resumes just below it. Zero means there was no earlier fill, so the active
        /// cell is used instead.
        /// </summary>
        long pLastCurRow = 0;
        /// <summary>
        /// Start column of the previous Excel fill, reused in Append mode so that appended rows
        /// line up under the same columns. Zero means the active cell's column is used.
        /// </summary>
        long pLastCurCol = 0;
        /// <summary>
        /// Statement handle built by PrepareSqlStatement2 and run by WbSqlFunction and
        /// ExecuteSqlQuery2. It is reset to zero whenever preparation fails.
        /// </summary>
        IntPtr hSql = new IntPtr(); // WbsSqlHandler
       
        
        #pragma warning disable CS1591
        /// <summary>
        /// Text box that FillExcelSheet2 writes progress into as "index;total". It is set through
        /// InitializeCallBack; while it is null, no progress is reported.
        /// </summary>
        protected Microsoft.Vbe.Interop.Forms.TextBox m_pObj_callBack;

        #pragma warning restore CS1591

        /// <summary>
        /// Database layer that every statement, cursor, table check and field read in this class
        /// goes through.
        /// </summary>
        internal DBClass_ADS CurrentDBClass { get; set; }
        /// <summary>
        /// Supplies the dictionary folder (PathName), the short company name used to build the
        /// dictionary file name, and the ProtectBy password. PrepareSqlStatement2 reads it before
        /// any other check.
        /// </summary>
        internal SocParam SocParam { get { return m_SocParam; } set { m_SocParam = value; } }


        SocParam m_SocParam = null;
        Microsoft.Office.Interop.Excel.Application m_ExcelApp = null;
        VariablesSQL m_VariablesSQL = null;

        /// <summary>
        /// Excel instance used for output and for reading CELLVALUE cells. The Excel fill methods
        /// fail with "Excel is not running !" when it is null and no output file name is set.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Application ExcelApp { get { return m_ExcelApp; } set { m_ExcelApp = value; } }
        /// <summary>
        /// Provides the values that ReplaceVariables substitutes for the bracketed upper-case
        /// placeholders.
        /// </summary>
        public VariablesSQL VariablesSQL { get { return m_VariablesSQL; } set { m_VariablesSQL = value; } }
        /// <summary>
        /// Stop flag, reset to false at the start of each query. It is tested right after execution
        /// and, in FillExcelSheet with callbacks on, every 100 records to end the fill early.
        /// </summary>
        bool FinishProcess = false;

        /// <summary>
        /// Holds the last error text. It is created in the constructor so that Description can be
        /// set without null checks, and it is exposed through Error().
        /// </summary>
        public SQLError m_SqlError = null;

        /// <summary>
        /// Statement handle created by PrepareSqlStatement and used only by Execute, kept apart
        /// from hSql so the two query paths do not share a handle.
        /// </summary>
        IntPtr hSqlStatement = System.IntPtr.Zero;
        /// <summary>
        /// Record count of the last executed query. The Excel fill loops write exactly this many
        /// rows, and LastQueryRecCount reads and writes it.
        /// </summary>
        int nbr_rec = 0;

        
        public SqlClass()
        {
            // Only the error holder is created here; the rest of the state comes from Initialize
            // and the property setters.
            m_SqlError = new SQLError();
        }

        public SQLError Error()
        {
            // Returns the same holder on each call, so its Description reflects the most recent
            // failure.
            return m_SqlError;
        }

        public bool IsAccessToAllAccounts
        {
            // When true, MustCreateView always returns false. [ACF] and [ACT] are then replaced by
            // their table paths like any other alias instead of being routed through the
            // restricted views.
            get { return _IsAccessToAllAccounts; }
            set { _IsAccessToAllAccounts = value; }
        }
        private bool _IsAccessToAllAccounts = false;

        /// <summary>
        /// Initializes the call back.
        /// </summary>
        /// <param name="CallbackObject">The callback object.</param>
        public void InitializeCallBack(Microsoft.Vbe.Interop.Forms.TextBox CallbackObject)
        {
            // Only stores the reference. FillExcelSheet2 writes progress text into it when a call
            // passes WithCallBack as true.
            m_pObj_callBack = CallbackObject;
        }

        /// <summary>Gets or sets the output file format.</summary>
        /// <value>The output file format.</value>
        public FileType OutputFileFormat { get; set; }

        /// <summary>Gets or sets the output file mode.</summary>
        /// <value>The output file mode.</value>
        public Mode OverWriteFile { get; set; }

        /// <summary>
        /// Gets or sets the _ options.
        /// </summary>
        /// <value>The _ options.</value>
        public Options _Options { get; set; }

        /// <summary>
        /// Gets or sets the _user.
        /// </summary>
        /// <value>The _user.</value>
        public User _user { get; set; }

        /// <summary>
        /// Gets or sets the default Excel mode.
        /// Called auxiliary mode not implemented
        /// </summary>
        /// <value>The output file mode.</value>
        public Mode OutputFileMode { get; set; }

        /// <summary>Gets or sets the name of the output file.</summary>
        /// <value>The name of the output file.</value>
        public string OutputFileName { get; set; }

        /// <summary>
        /// Gets or sets the get execution time.
        /// </summary>
        /// <value>The get execution time.</value>
        public double GetExecutionTime { get; set; }


        /// <summary>
        /// Gets or sets the last query REC count.
        /// </summary>
        /// <value>The last query REC count.</value>
        public int LastQueryRecCount
        {
            get
            {
                return nbr_rec;
            }
            set
            {
                nbr_rec = value;
            }
        }
        #endregion

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        #region Actions

        public void Initialize()
        {
            // Resets the per-run state to defaults: record count zero, overwrite mode, Excel
            // output and no output file name. Clearing the saved append position means the next
            // Append fill starts from the active cell rather than below an earlier result.
            nbr_rec = 0;

            OverWriteFile = Mode.Overwrite;
            m_SqlError.Description = "";
            OutputFileName = "";
            pLastCurRow = 0;
            pLastCurCol = 0;

            FinishProcess = false;
            // Drops the prepared handle reference; the next PrepareSqlStatement2 call builds a new
            // one.
            hSql = new IntPtr();

            OutputFileFormat = FileType.ExcelFile;

        }


        /// <summary>
        /// Wbs the SQL function.
        /// </summary>
        /// <param name="QueryStatement">The query statement.</param>
        /// <param name="WithCallBack">if set to <c>true</c> [with call back].</param>
        /// <returns></returns>
        public object WbSqlFunction(string QueryStatement, bool WithCallBack = false)
        {
            // Runs a query expected to yield a single value. It returns a boxed -1 when there is
            // no database class, preparation or validation fails, or the stop flag is set. It
            // returns the string "Error" when execution fails or the result is not exactly one row
            // of one field. Otherwise it returns that field's value.
            IntPtr hSqlCursor = new IntPtr();
            int ErrNum;
            long bNbrField;
            string ErrDesc;
            int TmpDelete = 0;
          
            FinishProcess = false;
            nbr_rec = 0;

            // Checked first because PrepareSqlStatement2 and the error messages below both read
            // CurrentDBClass.
            if (CurrentDBClass == null)
            {
                m_SqlError.Description = "No CurrentDBClass";
                return -1;
            }
            //Controle de validite de la requete
            if (!PrepareSqlStatement2(QueryStatement, ""))
            {
                m_SqlError.Description = "Cannot prepare statement: " + CurrentDBClass.LastErrorMessage;
                return -1;
            }
            // Preparation runs before validation, and validation checks the text as the caller
            // passed it rather than the rewritten statement held in hSql.
            if (!ValidateQueryStatement(QueryStatement) )
            {
                m_SqlError.Description = "Cannot validate statement: " + CurrentDBClass.LastErrorMessage;
                return -1;
            }

            if (!hSqlCursor.Equals( System.IntPtr.Zero))
            {
                CurrentDBClass.CloseAlias(hSqlCursor);
            }

            //Masque les effaces
            TmpDelete = CurrentDBClass.ShowDeleted;
            // Deleted records are hidden while the statement runs. The previous ShowDeleted
            // setting is saved in TmpDelete and put back on each return path below.
            CurrentDBClass.ShowDeleted = 0;

            // Runs the prepared hSql; a non-zero ErrNum signals failure.
            hSqlCursor = CurrentDBClass.ExecuteSqlStatement(hSql, out ErrNum);
            if (ErrNum != 0)
            {
                ErrDesc = CurrentDBClass.GetError().Trim();
            }

            // A stop request discards the statement parameters and the cursor, then returns -1
            // without reading any results.
            if (FinishProcess)
            {
                CurrentDBClass.ShowDeleted = TmpDelete;
                CurrentDBClass.ClearParams(hSql, hSqlCursor);
                return -1;
            }

            // Execution de la requete
            if (ErrNum != 0)
            {
                ErrDesc = MsgT(60) + "\r\n" + MsgT(50) + CurrentDBClass.GetError().Trim();
                CurrentDBClass.ClearParams(hSql, hSqlCursor);
                CurrentDBClass.ShowDeleted = TmpDelete;

                // Execution errors return the text "Error" rather than -1, so a worksheet caller
                // sees a readable marker in the cell.
                return "Error";
            }

            // The record and field counts decide whether the result is a single value. For
            // example, 1 row by 1 field returns the value, while 3 rows, or 1 row with 2 fields,
            // returns "Error".
            nbr_rec = CurrentDBClass.GetRecordCount(hSqlCursor, 1, out ErrNum);

            bNbrField = CurrentDBClass.GetFieldsCount(hSqlCursor);

            object dataValue = "";
            if (nbr_rec == 1 && bNbrField == 1)
            {
                // A type code of "D" on the only field marks a date. It is returned as a
                // dd/mm/yyyy Excel string instead of the raw field value.
                if (CurrentDBClass.GetFieldType(CurrentDBClass.GetFieldName(1, hSqlCursor), hSqlCursor) == "D")
                {
                    // When we request Date command DATE of sql only, we get a java date string ( will ake excel crash)
                    // As this command is unused in excel, we'll use the DATE WbSql to get a date
                    // So here, we return date as excel date type, not YYYY-MM-DD
                    string date_format = "dd/mm/yyyy";
                    dataValue = Tools.Tools.FormatValueToExcelString(CurrentDBClass.GetFieldValue(hSqlCursor, CurrentDBClass.GetFieldName(1,hSqlCursor), true), date_format);
                }
                else
                {
                    dataValue = CurrentDBClass.GetFieldValue(hSqlCursor, CurrentDBClass.GetFieldName(1,hSqlCursor), true);
                }
               
            }
            else
            {
                dataValue = "Error";
            }

            // Restores the deleted-record setting and frees the statement parameters and cursor
            // before returning, on both the value branch and the "Error" branch.
            CurrentDBClass.ShowDeleted = TmpDelete;

            CurrentDBClass.ClearParams(hSql, hSqlCursor);
            return dataValue;
        }

        /// <summary>
        /// Executes the specified query statement.
        /// </summary>
        /// <param name="QueryStatement">The query statement.</param>
        /// <returns></returns>
        public int Execute(string QueryStatement)
        {
            // Runs a statement through the hSqlStatement path. When OutputFileFormat is TxtFile,
            // the rows are written to OutputFileName; for any other format only LastQueryRecCount
            // is updated. Return codes: 0 for success, -1 when there is no error holder or
            // preparation failed, -2 when validation rejects the text, -3 when there is no
            // statement handle, and -4 when execution gives no cursor.
            if (m_SqlError == null)
            {
                ObdalinObject64.Log.Error = "No sql object initialized";
                return -1;
            }

            // The star rewrite happens before preparation so that CreateSqlStatement receives the
            // adjusted text. CreateSqlStatement may change the text again through its ref
            // parameter.
            QueryStatement = addStaticKeywordToStarInSelect(QueryStatement);

            if (!PrepareSqlStatement(ref QueryStatement))
            {
                m_SqlError.Description = "Cannot prepare statement: " + CurrentDBClass.LastErrorMessage;
                return -1;
            }
            // Validation here sees the statement after CreateSqlStatement may have changed it.
            if (!ValidateQueryStatement(QueryStatement) )
            {
                m_SqlError.Description = "Cannot validate statement: " + CurrentDBClass.LastErrorMessage;
                return -2;
            }
            if (hSqlStatement.Equals( System.IntPtr.Zero))
            {
                m_SqlError.Description = "Cannot xsdf statement: " + CurrentDBClass.LastErrorMessage;
                return -3;
            }

            // A zero cursor means failure. The driver's error text is copied into LastErrorMessage
            // so that the description and the database class report the same message.
            IntPtr hSqlCursor = CurrentDBClass.ExecuteSqlStatement(hSqlStatement);
            if (hSqlCursor.Equals(System.IntPtr.Zero))
            {
                CurrentDBClass.LastErrorMessage = CurrentDBClass.GetError();
                m_SqlError.Description = "Cannot execute statement: " + CurrentDBClass.LastErrorMessage;

                return -4;
            }
            // The count is stored before any output, so callers can read it even when no file is
            // written.
            int CliRec = CurrentDBClass.GetRecordCount(hSqlCursor);
            int nbfield = CurrentDBClass.GetFieldsCount(hSqlCursor);
            LastQueryRecCount = CliRec;

            switch (OutputFileFormat)
            {
                case FileType.TxtFile:
                    FillTextFile(hSqlCursor, nbfield);
                    break;
            }

            // Closes the statement and its alias once output is done. FillTextFile has finished
            // reading the cursor before this point.
            CloseSqlStatement(hSqlStatement);
            CurrentDBClass.CloseAlias(hSqlStatement);

            return 0;
        }


        //REplace static in request
        /// <summary>
        /// Add static in select request when * is set
        /// </summary>
        private string addStaticKeywordToStarInSelect(string query)
        {
            // Only on the DBClass_SQL backend, a star lying between SELECT and FROM becomes
            // "{static} *". Regex.Split with a capturing group keeps each star as its own element.
            // For example, "SELECT * FROM T" splits into "SELECT ", "*" and " FROM T", then joins
            // back as "SELECT {static} * FROM T". Other backends get the query back unchanged.
            string query_tmp = query;
            if (CurrentDBClass.GetType() == typeof(DBClass_SQL))
            {
                string pattern = @"(\*)";
                string[] result = Regex.Split(query_tmp, pattern);
                bool has_been_modified = false;

                for (int i = 0; i < result.Length; i++)
                {
                    // A star element is changed only when the text before it contains SELECT and
                    // the text after it contains FROM, ignoring case. The words need not sit right
                    // next to the star.
                    if (result[i].IndexOf('*') == 0)
                    {
                        // Splitting with a capturing group leaves an element, possibly empty,
                        // after each star, so result[i + 1] exists whenever result[i] is a star.
                        if (i > 0 && i < result.Length)
                        {
                            if (result[i - 1].IndexOf("SELECT", StringComparison.InvariantCultureIgnoreCase) > -1 &&
                                result[i + 1].IndexOf("FROM", StringComparison.InvariantCultureIgnoreCase) > -1)
                            {
                                result[i] = "{static} *";
                                has_been_modified = true;
                            }
                        }
                    }
                }

                // Joining with no separator rebuilds the original text exactly, apart from the
                // replaced stars.
                if (has_been_modified)
                {
                    query_tmp = string.Join("", result);
                }
            }
            return query_tmp;
        }

        /// <summary>
        /// Wbs the SQL query2.
        /// </summary>
        /// <param name="QueryStatement">The query statement.</param>
        /// <param name="WithCallBack">if set to <c>true</c> [with call back].</param>
        /// <returns></returns>
        public int ExecuteSqlQuery2(string QueryStatement, bool WithCallBack = false, string docname = "")
        {
            // Runs a query through PrepareSqlStatement2 and hSql. When OutputFileFormat is
            // ExcelFile, the rows go to FillExcelSheet2 if docname is given and to FillExcelSheet
            // otherwise. Returns 0 on success. Returns -1 when preparation fails, the stop flag is
            // set, execution fails or a fill fails. A statement rejected by validation returns 0,
            // with the reason left in m_SqlError.
            IntPtr hSqlCursor = new IntPtr();
            int ErrNum;
            int nbfield = 0;
            string ErrDesc = "";
            int TmpDelete = 0;

            // Controle de validite de la requete
            if (!PrepareSqlStatement2(QueryStatement, docname))
            {
                // Requete non valide 
                return -1;
            }

            if (!ValidateQueryStatement(QueryStatement) )
            {
                // Requete non valide 
                return 0;
            }

            if (!hSqlCursor.Equals(( System.IntPtr.Zero)))
            {
                CurrentDBClass.CloseAlias(hSqlCursor);
            }

            //Masque les effaces
            TmpDelete = CurrentDBClass.ShowDeleted;
            // Deleted records are hidden during execution and filling; TmpDelete restores the
            // caller's setting on each return.
            CurrentDBClass.ShowDeleted = 0;

            hSqlCursor = CurrentDBClass.ExecuteSqlStatement(hSql, out ErrNum);

            if (ErrNum != 0)
            {
                ErrDesc = CurrentDBClass.GetError().Trim();
            }

            if (FinishProcess)
            {
                CurrentDBClass.ShowDeleted = TmpDelete;
                CurrentDBClass.ClearParams(hSql, hSqlCursor);
                return -1;
            }

            if (ErrNum != 0)
            {
                // The message combines translated texts 60 and 50 with the trimmed driver error,
                // in the user's language.
                m_SqlError.Description = MsgT(60) + "\r\n" + MsgT(50) + ErrDesc;
                CurrentDBClass.ClearParams(hSql, hSqlCursor);
                CurrentDBClass.ShowDeleted = TmpDelete;
                return -1;
            }

            // The fill methods loop over nbr_rec rows, so it must be read before filling.
            nbr_rec = CurrentDBClass.GetRecordCount(hSqlCursor, 1, out ErrNum);
            nbfield = CurrentDBClass.GetFieldsCount(hSqlCursor);

            switch (OutputFileFormat)
            {
                case FileType.ExcelFile:
                    // A non-empty document name selects FillExcelSheet2, which writes one row per
                    // range assignment and reports progress to the callback text box.
                    if (docname != "")
                    {
                        if (FillExcelSheet2(nbfield, hSqlCursor, WithCallBack, docname) == true)
                        {
                            CurrentDBClass.ShowDeleted = TmpDelete;
                            return 0;
                        }
                        else
                        {
                            CurrentDBClass.ShowDeleted = TmpDelete;
                            return -1;
                        }
                    }
                    if (FillExcelSheet(nbfield, hSqlCursor, WithCallBack) == true)
                    {
                        CurrentDBClass.ShowDeleted = TmpDelete;
                        return 0;
                    }
                    else
                    {
                        CurrentDBClass.ShowDeleted = TmpDelete;
                        return -1;
                    }
                    
                // No text file is produced on this path; the statement parameters and cursor are
                // simply released below.
                case FileType.TxtFile:
                    break;
                    
            }
            CurrentDBClass.ShowDeleted = TmpDelete;
         
            CurrentDBClass.ClearParams(hSql, hSqlCursor);
            return 0;
        }


        /// <summary>
        /// Fills the Excel sheet.
        /// </summary>
        /// <param name="nbrfield">The nbrfield.</param>
        /// <param name="PtrCursor">The PTR cursor.</param>
        /// <param name="IsCallBack">if set to <c>true</c> [is call back].</param>
        /// <returns></returns>
        private bool FillExcelSheet(long nbrfield, IntPtr PtrCursor, bool IsCallBack)
        {
            // Writes the cursor into the active worksheet one cell at a time, starting at the
            // active cell: an optional header row of field names, one row per record, then column
            // formatting by field type. Returns false when Excel or a workbook is missing, or when
            // the named target does not exist. Otherwise returns true, leaving pLastCurRow and
            // pLastCurCol at the last written row and the start column for a later Append.
            long row, nColumn, srows = 0, ncolumns = 0;
            int callBackRecNo;
            string[] colFields;
            Microsoft.Office.Interop.Excel.Workbook MyExcelWBook = null;
            // With an output file name, that workbook is used and opened if needed. Without one,
            // the running Excel's active workbook is required.
            if (OutputFileName != "")
            {
                // Verify that target file exist
                if (!CurrentDBClass.tableExists(OutputFileName))
                {
                    ObdalinObject64.Log.Error = "The target file doesn't exist !";
                    return false;
                }

                if (ExcelApp != null)
                {
                    // Verify that destination file isn't already open
                    if (!IsMyDestWorkbookIsOpen(OutputFileName.Substring(OutputFileName.LastIndexOf(@"\") + 1)))
                    {
                        // Alerts, redraw and recalculation are switched off only while the file
                        // opens, and restored right after.
                        ExcelApp.ScreenUpdating = false;
                        ExcelApp.DisplayAlerts = false;
                        ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual;
                        MyExcelWBook = ExcelApp.Workbooks.Open(OutputFileName, // workbook name
                            Type.Missing,       // The edit password for the workbook
                            Type.Missing,       // Read-only specifier
                            Type.Missing,       // Delimieter
                            Type.Missing,       // The write access password for the workbook
                            Type.Missing,       // repair
                            Type.Missing,       // scan
                            Type.Missing,       // XlPlatform
                            Type.Missing,       // Column Text parsing element
                            Type.Missing,       // Variable foreign language information used while parsing
                            Type.Missing,       // Executes only if value corresponding to Delimiter is true; specifies how escape characters are treated in range connections
                            Type.Missing,       // Executes only if value corresponding to Delimiter is true; specifies if the true line feed characters should be inserted
                            Type.Missing,       // Executes only if Editable is set to true- restores edits from a file that was not saved from a prior session. Use to recover documents from a crash
                            Type.Missing,       // unused
                            Type.Missing);

                        ExcelApp.ScreenUpdating = true;
                        ExcelApp.DisplayAlerts = true;
                        ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationAutomatic;
                    }
                    else
                    {
                        MyExcelWBook = ExcelApp.ActiveWorkbook;
                    }
                }
            }
            else
            {
                if (ExcelApp == null)
                {
                    m_SqlError.Description = "Excel is not running !";
                    return false;
                }
                if (ExcelApp.Workbooks.Count != 0)
                {
                    MyExcelWBook = ExcelApp.ActiveWorkbook;
                }
                else
                {
                    m_SqlError.Description = "No current workbook open !";
                    return false;
                }
            }

            // The start cell is the active cell; for example, selecting C5 gives row 5 and column
            // 3.
            srows = ExcelApp.ActiveWindow.ActiveCell.Row;
            nColumn = ExcelApp.ActiveWindow.ActiveCell.Column;

            // Overwrite clears the sheet only when the ClearSheet option is set. Append adds a
            // sheet only when NewSheet is set, and the added sheet becomes the active sheet used
            // below.
            if (OverWriteFile == Mode.Overwrite)
            {
                if (_Options.ClearSheet)
                {
                    _Options.EraseContentAndFormatSheet(ExcelApp);
                }
            }
            else
            {
                if (_Options.NewSheet)
                {
                    MyExcelWBook.Sheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
            }

            Microsoft.Office.Interop.Excel.Range excelRange = null,
                                                 DbRange = null;
            // The active sheet is read after any sheet has been added, so new data lands on that
            // new sheet.
            Microsoft.Office.Interop.Excel.Worksheet MyExcelWSheet = (Microsoft.Office.Interop.Excel.Worksheet)ExcelApp.ActiveSheet;

            // Ajout avec append, il faut decaler les colonnes et ignorer les build fields
            if (OverWriteFile == Mode.Append)
            {
                if (_Options.NewSheet)
                {
                    srows = ExcelApp.ActiveWindow.ActiveCell.Row;
                    nColumn = ExcelApp.ActiveWindow.ActiveCell.Column;
                }
                else
                {
                    // When continuing on the same sheet, writing resumes at the saved row and
                    // column of the previous fill, if there is one.
                    if (pLastCurRow != 0)
                    {
                        srows = pLastCurRow;
                    }
                    if (pLastCurCol != 0)
                    {
                        nColumn = pLastCurCol;
                    }
                }
            }

            callBackRecNo = 100;

            // A zero column or row is treated as 1, and the window is scrolled back to the start.
            ncolumns = nColumn;
            if (ncolumns == 0)
            {
                ncolumns = 1;
                ExcelApp.ActiveWindow.ScrollColumn = 1;
            }
            if (srows == 0)
            {
                ExcelApp.ActiveWindow.ScrollRow = 1;
                srows = 1;
            }

            row = 1;
            colFields = new string[nbrfield];

            // When continuing an earlier append on the same sheet, no header is written. The field
            // names are only collected so that values can be looked up by name.
            if ((_Options.NewSheet == false)
                && (OverWriteFile == Mode.Append)
                && (pLastCurRow != 0))
            {
                for (int x = 0; x < nbrfield; x++)
                {
                    colFields[x] = CurrentDBClass.GetFieldName(x + 1, PtrCursor);
                }
                pLastCurRow = pLastCurRow - 1;
            }
            else
            {
                for (int x = 0; x < nbrfield; x++)
                {

                    // Character fields get their whole column formatted as text ("@") before any
                    // value is written. Excel then keeps the strings as written instead of
                    // converting them to numbers or dates.
                    if (CurrentDBClass.GetFieldType(CurrentDBClass.GetFieldName(x + 1, PtrCursor), PtrCursor) == "C")
                    {
                        DbRange = MyExcelWSheet.Columns[ncolumns, Type.Missing] as Microsoft.Office.Interop.Excel.Range;
                        DbRange.NumberFormat = "@";
                        if (Marshal.IsComObject(DbRange)) Marshal.ReleaseComObject(DbRange);
                        DbRange = null;
                    }

                    excelRange = MyExcelWSheet.Cells[srows, ncolumns] as Microsoft.Office.Interop.Excel.Range;
                    // The header cell is written through FormulaArray and read back into
                    // colFields, so later lookups use the names as Excel stored them.
                    excelRange.FormulaArray = CurrentDBClass.GetFieldName(x + 1, PtrCursor);
                    excelRange.Interior.ColorIndex = 15;
                    colFields[x] = excelRange.FormulaArray;
                    ncolumns = ncolumns + 1;

                    // Each COM range is released right after use, so Excel does not hold
                    // references until garbage collection.
                    if (Marshal.IsComObject(excelRange)) Marshal.ReleaseComObject(excelRange);
                    excelRange = null;
                }

            }

            // Data starts one row below the header or below the saved last row. For example, a
            // header at row 5 puts the first record at row 6.
            srows = srows + 1;

            // The cursor is rewound, so the loop starts with the first record whatever was read
            // before.
            CurrentDBClass.MoveTop(PtrCursor);

            // Redraw and automatic calculation are off during the write loop and are switched back
            // on at the end.
            ExcelApp.ScreenUpdating = false;
            ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual;

            //Affichage par region
            bool stop = false;

            // Record Id_loop goes to sheet row Id_loop + srows, with its fields laid out left to
            // right from the start column. With srows 6, records 0, 1 and 2 go to rows 6, 7 and 8.
            for (Id_loop = 0; Id_loop < nbr_rec; Id_loop++)
            {
                ncolumns = nColumn;

                if (ncolumns == 0)
                {
                    ncolumns = 1;

                }
                row = 1;

                while (!(row > nbrfield))
                {
                    excelRange = MyExcelWSheet.Cells[Id_loop + srows, ncolumns] as Microsoft.Office.Interop.Excel.Range;
                    excelRange.FormulaArray = CurrentDBClass.GetFieldValue(PtrCursor, colFields[row - 1], true);

                    if (Marshal.IsComObject(excelRange)) Marshal.ReleaseComObject(excelRange);
                    excelRange = null;

                    ncolumns = ncolumns + 1;
                    row++;
                }
                // With callbacks on, the stop flag is checked after every 100th record. When it is
                // set, the loop ends before the cursor moves on.
                if (IsCallBack)
                {
                    // Maj du CallBack ?
                    if (((Id_loop + 1) % callBackRecNo == 0))
                    {
                        if (FinishProcess)
                        {
                            stop = true;
                        }
                    }
                }
                if (stop)
                {
                    break;
                }

                CurrentDBClass.MoveNext(PtrCursor);
                // For the first records only (indexes 0, 20, 40, 60, 80 and 100), the screen is
                // redrawn and pending window messages are processed. The first rows become visible
                // while the rest is written without redraw.
                if (Id_loop < 101 && Id_loop % 20 == 0)
                {
                    ExcelApp.ScreenUpdating = true;
                    System.Windows.Forms.Application.DoEvents();
                    ExcelApp.ScreenUpdating = false;
                }
            }

            // Saves the last written row for the next Append. With srows 6 and 10 records, Id_loop
            // ends at 10 and pLastCurRow becomes 9 + 6 = 15, the row of record 9.
            pLastCurRow = ((Id_loop - 1) + srows);
            pLastCurCol = nColumn;

            ncolumns = nColumn;
            if (ncolumns == 0)
            {
                ncolumns = 1;
            }

            // Columns are formatted after the data. Numeric fields get #,#0.00 and right
            // alignment, date fields get dd/mm/yyyy and right alignment, and each column is
            // auto-fitted to its content.
            for (long k = 0; k < nbrfield; k++)
            {
                DbRange = MyExcelWSheet.Columns[ncolumns, Type.Missing] as Microsoft.Office.Interop.Excel.Range;

                if (CurrentDBClass.GetFieldType(colFields[k], PtrCursor) == "N")
                {
                    DbRange.NumberFormat = "#,#0.00";
                    DbRange.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
                    DbRange.AutoFit();
                }
                else if (CurrentDBClass.GetFieldType(colFields[k], PtrCursor) == "D")
                {
                    DbRange.NumberFormat = "dd/mm/yyyy";
                    DbRange.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
                    DbRange.AutoFit();
                }
                else
                {
                    DbRange.AutoFit();
                }

                if (Marshal.IsComObject(DbRange)) Marshal.ReleaseComObject(DbRange);
                DbRange = null;

                ncolumns = ncolumns + 1;
            }

            colFields = null;

            ExcelApp.ScreenUpdating = true;
            ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationAutomatic;

            return true;
        }


        /// <summary>
        /// Fills the excel sheet2.
        /// </summary>
        /// <param name="nbrfield">The nbrfield.</param>
        /// <param name="PtrCursor">The PTR cursor.</param>
        /// <param name="IsCallBack">if set to <c>true</c> [is call back].</param>
        /// <returns></returns>
        private bool FillExcelSheet2(long nbrfield, IntPtr PtrCursor, bool IsCallBack, string docname)
        {

            // Uses the same placement and header rules as FillExcelSheet, with three differences.
            // Each record is written to its row with a single range assignment of an object array,
            // null values become empty strings, and progress goes to the callback text box instead
            // of the stop flag being tested. It also releases the worksheet and workbook COM
            // references before returning true.
            int RecNum, callBackRecNo;
            string[] colFields;

            long row, ncolumns, srows = 0, ncolumns_bis = 0;
            Microsoft.Office.Interop.Excel.Workbook MyExcelWBook = null;

            if (OutputFileName != "")
            {
                // A target path that names an existing folder is rejected. Otherwise the workbook
                // is opened, or activated if it is already open.
                if (Directory.Exists(OutputFileName))
                {
                    m_SqlError.Description = "The target file doesn't exist !";
                    return false;
                }
                if (ExcelApp != null)
                {
                    if (!IsMyDestWorkbookIsOpen(OutputFileName.Substring(OutputFileName.LastIndexOf(@"\") + 1)))
                    {
                        ExcelApp.ScreenUpdating = false;
                        ExcelApp.DisplayAlerts = false;
                        ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual;
                        MyExcelWBook = ExcelApp.Workbooks.Open(OutputFileName, // workbook name
                            Type.Missing,       // The edit password for the workbook
                            Type.Missing,       // Read-only specifier
                            Type.Missing,       // Delimieter
                            Type.Missing,       // The write access password for the workbook
                            Type.Missing,       // repair
                            Type.Missing,       // scan
                            Type.Missing,       // XlPlatform
                            Type.Missing,       // Column Text parsing element
                            Type.Missing,       // Variable foreign language information used while parsing
                            Type.Missing,       // Executes only if value corresponding to Delimiter is true; specifies how escape characters are treated in range connections
                            Type.Missing,       // Executes only if value corresponding to Delimiter is true; specifies if the true line feed characters should be inserted
                            Type.Missing,       // Executes only if Editable is set to true- restores edits from a file that was not saved from a prior session. Use to recover documents from a crash
                            Type.Missing,       // unused
                            Type.Missing);

                        ExcelApp.ScreenUpdating = true;
                        ExcelApp.DisplayAlerts = true;
                        ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationAutomatic;
                    }
                    else
                    {
                        MyExcelWBook = ExcelApp.ActiveWorkbook;
                    }
                }
            }
            else
            {
                if (ExcelApp == null)
                {
                    m_SqlError.Description = "Excel is not running !";
                    return false;
                }
                if (ExcelApp.Workbooks.Count != 0)
                {
                    MyExcelWBook = ExcelApp.ActiveWorkbook;
                }
                else
                {
                    m_SqlError.Description = "No current workbook open !";
                    return false;
                }
            }

            // Alerts, redraw and calculation stay off for the whole fill and are restored at the
            // end.
            m_ExcelApp.DisplayAlerts = false;
            m_ExcelApp.ScreenUpdating = false;
            ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual;

            srows = ExcelApp.ActiveWindow.ActiveCell.Row;
            ncolumns = ExcelApp.ActiveWindow.ActiveCell.Column;

            // In Overwrite mode a missing options object is only logged, and the sheet is not
            // cleared. Append mode reads NewSheet directly.
            if (OverWriteFile == Mode.Overwrite)
            {
                if (_Options == null)
                {
                    ObdalinObject64.Log.Error = "No options initialized";
                }
                else
                {
                    if (_Options.ClearSheet)
                    {
                        _Options.EraseContentAndFormatSheet(ExcelApp);
                    }
                }
            }
            else
            {
                if (_Options.NewSheet)
                {
                    MyExcelWBook.Sheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
            }

            Microsoft.Office.Interop.Excel.Range excelRange = null,
                                             DbRange = null;
            Microsoft.Office.Interop.Excel.Worksheet MyExcelWSheet = (Microsoft.Office.Interop.Excel.Worksheet)ExcelApp.ActiveSheet;

            // Ajout avec append, il faut decaler les colonnes et ignorer les build fields
            if (OverWriteFile == Mode.Append)
            {
                if (_Options.NewSheet)
                {
                    srows = ExcelApp.ActiveWindow.ActiveCell.Row;
                    ncolumns = ExcelApp.ActiveWindow.ActiveCell.Column;
                }
                else
                {
                    if (pLastCurRow != 0)
                    {
                        srows = pLastCurRow;
                    }
                    if (pLastCurCol != 0)
                    {
                        ncolumns = pLastCurCol;
                    }
                }
            }

            callBackRecNo = 100;

            ncolumns_bis = ncolumns;
            if (ncolumns_bis == 0)
            {
                ncolumns_bis = 1;
                ExcelApp.ActiveWindow.ScrollColumn = 1;
            }
            if (srows == 0)
            {
                ExcelApp.ActiveWindow.ScrollRow = 1;
                srows = 1;
            }

            row = 1;
            // One field name is kept per column; values are looked up by these names for every
            // record.
            colFields = new string[nbrfield];
            // Ajout avec append, il faut decaler les colonnes et ignorer les build fields
            if ((_Options.NewSheet == false) && (OverWriteFile == Mode.Append) && (pLastCurRow != 0))
            {
                for (int x = 0; x < nbrfield; x++)
                {
                    colFields[x] = CurrentDBClass.GetFieldName(x + 1, PtrCursor);
                }
                pLastCurRow = pLastCurRow - 1;
            }
            else
            {
                for (int x = 0; x < nbrfield; x++)
                {

                    if (CurrentDBClass.GetFieldType(CurrentDBClass.GetFieldName(x + 1, PtrCursor), PtrCursor) == "C")
                    {
                        DbRange = MyExcelWSheet.Columns[ncolumns_bis, Type.Missing] as Microsoft.Office.Interop.Excel.Range;
                        DbRange.NumberFormat = "@";
                        if (Marshal.IsComObject(DbRange)) Marshal.ReleaseComObject(DbRange);
                        DbRange = null;
                    }

                    excelRange = MyExcelWSheet.Cells[srows, ncolumns_bis] as Microsoft.Office.Interop.Excel.Range;
                    excelRange.FormulaArray = CurrentDBClass.GetFieldName(x + 1, PtrCursor);
                    excelRange.Interior.ColorIndex = 15;
                    colFields[x] = excelRange.FormulaArray;
                    ncolumns_bis = ncolumns_bis + 1;

                    if (Marshal.IsComObject(excelRange)) Marshal.ReleaseComObject(excelRange);
                    excelRange = null;
                }
            }

            srows = srows + 1;

            CurrentDBClass.MoveTop(PtrCursor);

            ExcelApp.ScreenUpdating = true;

            // For each record, a range is built from the start column to start column + field
            // count - 1 on row srows + Id_loop. For example, 4 fields from column 2 on row 10
            // cover B10:E10.
            for (Id_loop = 0; Id_loop < nbr_rec; Id_loop++)
            {
                RecNum = CurrentDBClass.RecNo(PtrCursor);


                ncolumns_bis = ncolumns;

                if (ncolumns_bis == 0)
                {
                    ncolumns_bis = 1;
                }

                // Values are gathered first and written with one set_Value call per row, which
                // takes far fewer COM calls than writing each cell separately.
                object[] excelValue = new object[nbrfield];

                Microsoft.Office.Interop.Excel.Range c1 = MyExcelWSheet.Cells[srows + Id_loop, ncolumns_bis] as Microsoft.Office.Interop.Excel.Range;
                Microsoft.Office.Interop.Excel.Range c2 = MyExcelWSheet.Cells[srows + Id_loop, ncolumns_bis + nbrfield - 1] as Microsoft.Office.Interop.Excel.Range;
                Microsoft.Office.Interop.Excel.Range TargetRange = MyExcelWSheet.get_Range(c1, c2);

                row = 1;
                while (!(row > nbrfield))
                {
                    object fieldValue = CurrentDBClass.GetFieldValue(PtrCursor, colFields[row - 1], true);
                    excelValue[row - 1] = "";
                    // A null field value is written as an empty string, so no array slot is left
                    // null.
                    if (fieldValue != null)
                        excelValue[row - 1] = fieldValue;
                    ncolumns_bis++;
                    row++;
                }
                // Write the excel file
                TargetRange.set_Value(Type.Missing, excelValue);

                if (IsCallBack)
                {
                    // Progress is sent every 100 records and on the last one, as the zero-based
                    // index and the total joined by ";". With 250 records the texts are "99;250",
                    // "199;250" and "249;250".
                    if ((Id_loop + 1) % callBackRecNo == 0 || Id_loop + 1 == nbr_rec)
                    {
                        // Any failure while writing to the text box is swallowed, so progress
                        // reporting cannot stop the fill.
                        try
                        {
                            if (m_pObj_callBack != null)
                            {
                                m_pObj_callBack.Text = Id_loop.ToString() + ';' + nbr_rec.ToString();
                            }
                        }
                        catch { }
                    }
                }

                CurrentDBClass.MoveNext(PtrCursor);
                if (Id_loop < 101 && Id_loop % 20 == 0)
                {
                    ExcelApp.ScreenUpdating = true;
                    System.Windows.Forms.Application.DoEvents();
                    ExcelApp.ScreenUpdating = false;
                }
                // The row's three range references are released on each pass, so COM references do
                // not pile up over many rows.
                if (Marshal.IsComObject(c1)) Marshal.ReleaseComObject(c1);
                c1 = null;

                if (Marshal.IsComObject(c2)) Marshal.ReleaseComObject(c2);
                c2 = null;

                if (Marshal.IsComObject(TargetRange)) Marshal.ReleaseComObject(TargetRange);
                TargetRange = null;
            }

            // Saves the last written row and the start column for a following Append, computed the
            // same way as in FillExcelSheet.
            pLastCurRow = ((Id_loop - 1) + srows);
            pLastCurCol = ncolumns;

            ncolumns_bis = ncolumns;
            if (ncolumns_bis == 0)
            {
                ncolumns_bis = 1;
            }

            for (int k = 0; k < nbrfield; k++)
            {
                DbRange = MyExcelWSheet.Columns[ncolumns_bis, Type.Missing] as Microsoft.Office.Interop.Excel.Range;

                if (CurrentDBClass.GetFieldType(colFields[k], PtrCursor) == "N")
                {
                    DbRange.NumberFormat = "#,#0.00";
                    DbRange.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
                    DbRange.AutoFit();
                }
                else if (CurrentDBClass.GetFieldType(colFields[k], PtrCursor) == "D")
                {
                    DbRange.NumberFormat = "dd/mm/yyyy";
                    DbRange.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
                    DbRange.AutoFit();
                }
                else
                {
                    DbRange.AutoFit();
                }

                if (Marshal.IsComObject(DbRange)) Marshal.ReleaseComObject(DbRange);
                DbRange = null;

                ncolumns_bis = ncolumns_bis + 1;
            }

            colFields = null;

            m_ExcelApp.DisplayAlerts = true;
            m_ExcelApp.ScreenUpdating = true;
            ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationAutomatic;

            // Releases the sheet and workbook references taken here; Excel and the open workbook
            // themselves stay as they are.
            if (Marshal.IsComObject(MyExcelWSheet)) Marshal.ReleaseComObject(MyExcelWSheet);
            MyExcelWSheet = null;
            if (Marshal.IsComObject(MyExcelWBook)) Marshal.ReleaseComObject(MyExcelWBook);
            MyExcelWBook = null;

            return true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Determines whether [is my dest workbook is open] [the specified my dest file].
        /// </summary>
        /// <param name="MyDestFile">My dest file.</param>
        /// <returns></returns>
        private bool IsMyDestWorkbookIsOpen(string MyDestFile)
        {
            // Looks for an open workbook whose name equals MyDestFile under String.CompareTo,
            // which is case-sensitive. Excel's Workbooks collection is 1-based, so i runs from 1
            // to Count. On a match it activates that workbook, which callers rely on when they
            // then use ActiveWorkbook.
            if (ExcelApp != null)
            {
                for (int i = 1; i <= ExcelApp.Workbooks.Count; i++)
                {
                    if (ExcelApp.Workbooks[i].Name.CompareTo(MyDestFile) == 0)
                    {
                        ExcelApp.Workbooks[i].Activate();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the text file.
        /// </summary>
        /// <param name="cursor">The cursor.</param>
        /// <param name="numfields">The numfields.</param>
        private void FillTextFile(IntPtr cursor, int numfields)
        {
			// Without an output file name nothing is written. Otherwise the file is created or
			// overwritten with one header line of field names, then one line per record. Fields
			// are separated by ";", values are trimmed, and nulls are written as empty text.
			if (string.IsNullOrEmpty(OutputFileName)) return;
            System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(OutputFileName);
            IList<string> colFields = new List<string>();
            string strLine = "";
            for (int i = 1; i < (numfields + 1); i++)
            {
                strLine = strLine + CurrentDBClass.GetFieldName(i, cursor) + ";";
                colFields.Add(CurrentDBClass.GetFieldName(i, cursor));
            }
            // Cuts off the trailing ";". For example, fields A and B give "A;B;", which becomes
            // "A;B".
            strLine = strLine.Substring(0, (strLine.Length - 1));
            streamWriter.WriteLine(strLine);

            // Reads from the first record until the end-of-selection flag is set, regardless of
            // the stored record count.
            CurrentDBClass.MoveTop(cursor);
            while (!CurrentDBClass.SelectionEof(cursor))
            {
                strLine = "";
                for (int i = 1; i < (numfields + 1); i++)
                    strLine = strLine + (CurrentDBClass.GetFieldValue(cursor, CurrentDBClass.GetFieldName(i, cursor), true) ?? "").ToString().Trim() + ";";

                strLine = strLine.Substring(0, (strLine.Length - 1));
                streamWriter.WriteLine(strLine);
                CurrentDBClass.MoveNext(cursor);
            }

            // Closing flushes the buffered lines to the file.
            streamWriter.Close();

        }
        
      
        /// <summary>
        /// Validates the query statement.
        /// </summary>
        /// <param name="QueryStatement">The query statement.</param>
        /// <returns></returns>
        public bool ValidateQueryStatement(string QueryStatement)
        {
            // Phrases that mark a non-SELECT statement. Any occurrence of one rejects the whole
            // query.
            string[] _tmp = "ALTER TABLE;COMMIT WORK;CREATE INDEX;CREATE PROCEDURE;CREATE TABLE;CREATE NEW;DELETE;DROP INDEX;DROP PROCEDURE;DROP TABLE;DROP NEW;EXECUTE PROCEDURE;GRANT;INSERT;REVOKE;ROLLBACK WORK;UPDATE".Split(';');

            // The text is upper-cased once so that the upper-case phrases match however the caller
            // wrote them.
            QueryStatement = QueryStatement.ToUpper();
            for (int x = 0; x < _tmp.Length; x++)
            {
                // Each phrase becomes a whole-word pattern with flexible spacing; for example,
                // "CREATE TABLE" becomes \bCREATE\s+TABLE\b. CREATE TABLE split by two spaces or a
                // line break still matches, while a name such as UPDATED does not. The whole text
                // is searched, quoted literals included.
                if (Regex.IsMatch(QueryStatement, @"\b" + _tmp[x].Replace(" ", @"\s+") + @"\b"))
                {
                    if (m_SqlError != null)
                    {
                        m_SqlError.Description = "Only SELECT queries are allowed";
                    }
                    return false;
                }
            }

            return true;
        }

        private bool PrepareSqlStatement(ref string statement)
        {

            // CreateSqlStatement takes the text by reference and may rewrite it. The handle is
            // kept in hSqlStatement for Execute, and a zero handle means failure.
            hSqlStatement = CurrentDBClass.CreateSqlStatement(ref statement);

            return !hSqlStatement.Equals(System.IntPtr.Zero);
        }

        /// <summary>
        /// Prepares the SQL statement2.
        /// </summary>
        /// <param name="SqlStatement">The SQL statement.</param>
        /// <param name="docname">The docname.</param>
        /// <returns></returns>
        private bool PrepareSqlStatement2(string SqlStatement, string docname)
        {
            // Builds hSql from the caller's text in several steps. It chooses the connection
            // (restricted account views or the dossier), then replaces each [ALIAS] with the
            // quoted file path of that table and sets table passwords. It then upper-cases the
            // statement, substitutes variables and CELLVALUE cell references, and prepares it.
            // Returns true only when PrepareSQL succeeds with a non-zero handle. On failure, hSql
            // is reset and the reason goes to m_SqlError.
            int iErr;

            string TableAlias, TableCpy, DictDir, tmpDictDir;
            string ProtectPassword2;
            int TableAliasLength = 0;


            // Double quotes become single quotes, so the only double quotes left later are those
            // put around table paths.
            SqlStatement = SqlStatement.Replace("\"", "'");

            // SocParam is read here, before the database class is checked, so it must be set even
            // for calls that fail later.
            DictDir = this.SocParam.PathName;
            tmpDictDir = this.SocParam.SocShortName;


            // Verify connection document
            hSql = new IntPtr();


            if (CurrentDBClass == null)
            {
                ObdalinObject64.Log.Error = "No DB class";
                return false;
            }
            // Connection dossier

            if (CurrentDBClass.GetHandleDossierConnection().Equals(System.IntPtr.Zero))
            {
                // Without an open dossier connection there is nothing to run against; message 70
                // reports that no dossier is open.
                hSql = new IntPtr();

                m_SqlError.Description = MsgT(70);
                return false;
            }


            //Some tables must be hidden depending on client' XMLWbs ACF/ACT rules
            //Accounts concerned : ACF, ACT
            if (MustCreateView(SqlStatement))
            {
                // Any open dictionary is closed first, so the connection below is made fresh.
                if (!CurrentDBClass.GetHandleDictionnary().Equals(System.IntPtr.Zero))
                {
                    CurrentDBClass.CloseAlias(CurrentDBClass.GetHandleDictionnary());
                }

                //Verify that ADD is not corrupt, in that specific case ObdalinWin will open a dialog box
                //We don't broadcast this corruption to excell calls
                //We can only show the restriction message.
                string p = @DictDir + @"\" + tmpDictDir.Trim() + ".add";
                // The dictionary file is named after the folder and the trimmed short company
                // name; for example, folder D and short name S give D\S.add. If the file is
                // missing, the restricted views cannot be used and the query is refused with
                // messages 80 and 90.
                if (CurrentDBClass.tableExists(p))
                {
                    // Connects to the dictionary as SYSTEM with the ProtectBy password; a status
                    // of 0 means the connection succeeded.
                    int Status = CurrentDBClass.ConnectWithUser(@DictDir + @"\" + tmpDictDir.Trim() + ".add", "SYSTEM", this.SocParam.ProtectBy, 1, 1);

                    if (Status == 0)
                    {
                        var cpy = Tools.Tools.String(256, " ");
                        var StringLength = new System.Text.ASCIIEncoding().GetBytes(cpy).Length;
                        // Both VIEWACF and VIEWACT must exist in the dictionary. If the lookup of
                        // either fails, the dictionary is closed and the query refused.
                        Status = CurrentDBClass.GetViewProperty("VIEWACF", out cpy, out StringLength);

                        if (Status != 0)
                        {
                            m_SqlError.Description = MsgT(80) + "\r\n" + MsgT(90);
                            if (!CurrentDBClass.GetHandleDictionnary().Equals(System.IntPtr.Zero))
                            {
                                CurrentDBClass.CloseAlias(CurrentDBClass.GetHandleDictionnary());
                            }
                            return false;
                        }

                        cpy = Tools.Tools.String(256, " ");
                        StringLength = new System.Text.ASCIIEncoding().GetBytes(cpy).Length;
                        Status = CurrentDBClass.GetViewProperty("VIEWACT", out cpy, out StringLength);

                        if (Status != 0)
                        {
                            m_SqlError.Description = MsgT(80) + "\r\n" + MsgT(90);
                            if (!CurrentDBClass.GetHandleDictionnary().Equals(System.IntPtr.Zero))
                            {
                                CurrentDBClass.CloseAlias(CurrentDBClass.GetHandleDictionnary());
                            }
                            return false;
                        }

                        // The user is asked to confirm because filtering through the views slows
                        // the query. Answering No refuses the query with an empty description.
                        DialogResult Response = System.Windows.Forms.MessageBox.Show(MsgT(80) + "\r\n" + MsgT(100) + "\r\n" + MsgT(110), "", MessageBoxButtons.YesNo);
                        if (Response == DialogResult.No)
                        {
                            m_SqlError.Description = "";

                            if (!CurrentDBClass.GetHandleDictionnary().Equals(System.IntPtr.Zero))
                            {
                                CurrentDBClass.CloseAlias(CurrentDBClass.GetHandleDictionnary());
                            }
                            return false;
                        }

                        // With views in use, the statement is created on the dictionary connection
                        // and the [ACF] and [ACT] aliases become the view names. For example,
                        // SELECT * FROM [ACF] becomes SELECT * FROM VIEWACF, and the text is
                        // upper-cased along the way.
                        iErr = CurrentDBClass.CreateSQLStatement(CurrentDBClass.GetHandleDictionnary(), out hSql);
                        SqlStatement = SqlStatement.ToUpper().Replace("[ACF]", "VIEWACF");
                        SqlStatement = SqlStatement.ToUpper().Replace("[ACT]", "VIEWACT");

                    }
                    else
                    {
                        m_SqlError.Description = MsgT(80) + "\r\n" + MsgT(90);
                        return false;
                    }
                }
                else
                {
                    m_SqlError.Description = MsgT(80) + "\r\n" + MsgT(90);
                    return false;
                }
            }
            else
            {
                // Without restricted accounts, the statement is created directly on the dossier
                // connection.
                iErr = CurrentDBClass.CreateSQLStatement(CurrentDBClass.GetHandleDossierConnection(), out hSql);
            }


            // Replace/check table names in the query statement
            TableCpy = @DictDir + @"\" + tmpDictDir.Trim() + "_*.DBF";

            // Up to 99 table handles are requested. The count is passed by pointer, and the loop
            // uses its value after the call.
            int tables_number = 99;
            IntPtr[] tablesHandle = new IntPtr[tables_number];
            ProtectPassword2 = "";
            int tablesNumber = 99;

            unsafe
            {

                iErr = CurrentDBClass.GetAllTables(ref tablesHandle, &tablesNumber);

                for (int i = 0; i <tablesNumber; i++)
                {
                    // The alias length goes in by pointer with 11 as the buffer size. The returned
                    // alias is cut to the length left in TableAliasLength and upper-cased.
                    TableAliasLength = 11;

                    TableAlias = Tools.Tools.String(TableAliasLength, " ");
                    int* MyTableAliasLength = &TableAliasLength;
                    TableAlias = CurrentDBClass.GetTableAliasFromHandle(tablesHandle[i], MyTableAliasLength);
                    if (TableAlias != "")
                        TableAlias = TableAlias.Substring(0, TableAliasLength).ToUpper();

                    // Each alias that appears in brackets in the statement is replaced by its
                    // table's universal path in double quotes. The statement is upper-cased in the
                    // process.
                    if (!(SqlStatement.ToUpper().IndexOf("[" + TableAlias.ToUpper() + "]") == -1))
                    {
                        SqlStatement = SqlStatement.ToUpper().Replace("[" + TableAlias.ToUpper() + "]", "\"" + Tools.Tools.GetUniversalPath(CurrentDBClass.BaseName(TableAlias)) + "\"");

                        //Table is protected
                        if (TableAlias.ToUpper() == "USERS")
                        {
                        }
                        else 
                            if (this.SocParam.ProtectBy.Trim() != "")
                            {
                                // A USERS alias does not set the password itself. Any other
                                // matched alias sets it from ProtectBy when that is not blank.
                                ProtectPassword2 = this.SocParam.ProtectBy;
                            }
                        

                        // With a password, encryption is enabled on the statement and the password
                        // is registered for that table's path.
                        if (ProtectPassword2.Trim() != "")
                        {
                            iErr = CurrentDBClass.EnableEncryption(hSql, ProtectPassword2);
                            iErr = CurrentDBClass.SetTablePassword(hSql, Tools.Tools.GetUniversalPath(CurrentDBClass.BaseName(TableAlias)), ProtectPassword2);
                        }
                    }
                }
             }
            
            // Prepare the SQL2 statement
            SqlStatement = SqlStatement.ToUpper();
            //use the VariablesSQL.cs file, we'll can replace any VARIABLES by a value here.
            //ex: [CENTRALREPORTACCOUNT], [CURRENTBOOKYEARNUMBER], [CURRENTBOOKYEARINDICE], [ISFULLBOOKYEARREPORT],
            //[PREVIOUSBOOKYEARCURRENCYRATE], [PREVIOUSBOOKYEARCURRENCY], [CURRENTBOOKYEARCURRENCY]

            string s_tmp = SqlStatement;
            // Variables are substituted after upper-casing, which is why the placeholders in
            // ReplaceVariables are upper-case. CELLVALUE references are resolved last, so values
            // read from cells are inserted as the sheet holds them, not upper-cased.
            s_tmp = ReplaceVariables(s_tmp);
            ReplaceCellValueExcelbyValue2(ref s_tmp, docname);
            SqlStatement = s_tmp;

            // Success needs both a zero error code and a non-zero handle. Otherwise hSql is
            // cleared and the driver's error text becomes the description.
            iErr = CurrentDBClass.PrepareSQL(hSql, SqlStatement);

            if ((iErr == 0) && (hSql.Equals(System.IntPtr.Zero) == false))
            {
                m_SqlError.Description = "";
                return true;
            }
            else
            {
                hSql = new IntPtr();
                m_SqlError.Description = CurrentDBClass.GetError();
                return false;
            }
        }


        /// <summary>
        /// Replaces the variables.
        /// </summary>
        /// <param name="Query_stat">The query_stat.</param>
        /// <returns></returns>
        private string ReplaceVariables(string Query_stat)
        {
            // Replaces each upper-case placeholder with the value VariablesSQL returns for its
            // key. Placeholders that do not appear in the text are left alone. The closing bracket
            // is part of each placeholder, so a shorter name never matches inside a longer one.
            Query_stat = Query_stat.Replace("[CENTRALREPORTACCOUNT]", VariablesSQL.GetVariablesSQL("CentralReportAccount"));
            Query_stat = Query_stat.Replace("[CURRENTBOOKYEARNUMBER]", VariablesSQL.GetVariablesSQL("CurrentBookYearNumber"));
            Query_stat = Query_stat.Replace("[CURRENTBOOKYEARINDICE]", VariablesSQL.GetVariablesSQL("CurrentBookyearIndice"));
            Query_stat = Query_stat.Replace("[ISFULLBOOKYEARREPORT]", VariablesSQL.GetVariablesSQL("IsFullBookyearReport"));
            Query_stat = Query_stat.Replace("[PREVIOUSBOOKYEARCURRENCYRATE]", VariablesSQL.GetVariablesSQL("PreviousBookyearCurrencyRate"));
            Query_stat = Query_stat.Replace("[PREVIOUSBOOKYEARCURRENCY]", VariablesSQL.GetVariablesSQL("PreviousBookyearCurrency"));
            Query_stat = Query_stat.Replace("[CURRENTBOOKYEARCURRENCY]", VariablesSQL.GetVariablesSQL("CurrentBookyearCurrency"));
            return Query_stat;
        }
        
        /// <summary>
        /// Replaces the status of the cell value excelby value2.
        /// </summary>
        /// <param name="Query_stat">The query_stat.</param>
        /// <param name="docname">The docname.</param>
        private void ReplaceCellValueExcelbyValue2(ref string Query_stat, string docname)
        {
            // Replaces each CELLVALUE(address) in the text with the contents of that cell on the
            // active sheet. For example, with B2 holding 100, WHERE AMOUNT > CELLVALUE(B2) becomes
            // WHERE AMOUNT > 100. Blank text, a missing Excel instance or a missing sheet leave
            // the text unchanged.
            if (Query_stat.Trim() == "")
            {
                return;
            }
            if (m_ExcelApp == null)
            {
                ObdalinObject64.Log.Error = "No Excell App";
                return;
            }

            int z, i, k;
            Microsoft.Office.Interop.Excel.Worksheet Sheet = (Microsoft.Office.Interop.Excel.Worksheet)ExcelApp.ActiveSheet;
            if (Sheet == null)
            {
                ObdalinObject64.Log.Error = "No Excell sheet open";
                return;
            }

            // The search starts at index 1; z then moves past each occurrence that has been
            // handled.
            z = 1;
            while (true)
            {
                i = Query_stat.IndexOf(@"CELLVALUE", z);

                if (i == -1)
                {
                    return;
                }
                // k walks forward from just after the keyword. Spaces are skipped and an opening
                // parenthesis starts the address. Any other character ends the scan of this
                // occurrence without a change.
                k = i + @"CELLVALUE".Length;
                z = i + 1;

                
                bool PremierePartie = false;
                while (k < Query_stat.Length && PremierePartie == false)
                {
                    int j;
                    bool IsDone;
                    switch (Query_stat.Substring(k, 1))
                    {
                        case @"(":
                            j = k + 1;
                            k++;
                            IsDone = false;
                            while ((k < Query_stat.Length) && (IsDone == false))
                            {
                                switch (Query_stat.Substring(k, 1))
                                {
                                    case @")":
                                        // Recherche du nom de cellule CELLVALUE('B2')
                                        string cell_name = Query_stat.Substring(j, k - j);
                                        // The text between the parentheses is used as it stands as
                                        // the range address on the active sheet.
                                        Microsoft.Office.Interop.Excel.Range r = Sheet.get_Range(cell_name, Type.Missing) as Microsoft.Office.Interop.Excel.Range;
                                        string s = "";
                                        if (r != null)
                                        {
                                            try
                                            {
                                                // The cell's FormulaArray is taken as text. If that
                                                // conversion raises a binder or invocation error,
                                                // the reference is replaced by an empty string.
                                                s = (string)r.FormulaArray;
                                            }
                                            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
                                            {
                                            }
                                            catch (TargetInvocationException)
                                            {

                                            }
                                            if (Marshal.IsComObject(r)) Marshal.ReleaseComObject(r);
                                            r = null;
                                        }

                                        // Everything from the keyword through the closing
                                        // parenthesis is replaced by the cell text. The next
                                        // search starts at the end of the inserted text, so text
                                        // taken from the cell is not scanned again.
                                        Query_stat = Query_stat.Substring(0, i) + s + Query_stat.Substring(k + 1);
                                        z = i + (s ?? "").Length;
                                        IsDone = true;
                                        break;
                                    default:
                                        k++;
                                        break;
                                }

                            }
                            break;
                        case " ":
                            k++;
                            break;
                        default:
                            PremierePartie = true;
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Determines whether [is access to account restricted] [the specified account identifier].
        /// </summary>
        /// <param name="SqlStatement">The SQL statement.</param>
        /// <returns></returns>
        private bool MustCreateView(string SqlStatement)
        {
            // Restricted views are never needed when IsAccessToAllAccounts is set. Otherwise they
            // are needed whenever the statement names [ACF] or [ACT], compared in upper case, so
            // [acf] counts too.
            if (IsAccessToAllAccounts)
                return false;

            //Check access to ACF 
            if (SqlStatement.ToUpper().IndexOf("[ACF]") != -1)
            {
                return true;
            }

            //Check access to ACT 
            if (SqlStatement.ToUpper().IndexOf("[ACT]") != -1)
            {
                return true;
            }


            return false;
        }


        /// <summary>
        /// Translates the MSG.
        /// </summary>
        /// <param name="NumMsg">The num MSG.</param>
        /// <returns></returns>
        private string MsgT(int NumMsg)
        {
            // Returns message NumMsg in the user's language: Language "N" gives Dutch, "E" gives
            // English, and any other value gives French. A number not listed gives an empty
            // string, and _user must be set.
            string Msg_French = "";
            string Msg_Dutsch = "";
            string Msg_English = "";


            string TranslatedMsg = "";
            switch (NumMsg)
            {
                case 30:
                    Msg_French = "La requête n'est pas valide, enregistrement annulé !";
                    Msg_Dutsch = "Het verzoek is niet geldig, registratie afgelast !";
                    Msg_English = "The request is not valid, registration is canceled !";
                    break;
                case 40:
                    Msg_French = "Requête SQL";
                    Msg_Dutsch = "SQL Verzoeken";
                    Msg_English = "SQL request";
                    break;
                case 50:
                    Msg_French = "Description de l'erreur: ";
                    Msg_Dutsch = "Beschrijving van de fout: ";
                    Msg_English = "Error description: ";
                    break;
                case 60:
                    Msg_French = "Une erreur s'est produite pendant l'exécution de la requête";
                    Msg_Dutsch = "Een fout is ontstaan tijdens het uitvoeren van het verzoek";
                    Msg_English = "An error has occurred during the execution of the query";
                    break;
                case 70:
                    Msg_French = "Pas de dossier ouvert";
                    Msg_Dutsch = "Geen dossier open";
                    Msg_English = "No dossier opened";
                    break;
                case 80:
                    Msg_French = "La requête concerne des tables qui contiennent des comptes confidentiels auxquels vous n'avez pas accès.";
                    Msg_Dutsch = "Het verzoek betreft tabellen met vertrouwelijke rekeningen en u heeft geen toegang tot deze rekeningen.";
                    Msg_English = "The request is for tables that contain confidential accounts to which you do not have access.";
                    break;
                case 90:
                    Msg_French = "Vous devez d'abord effectuer une réorganisation du dossier afin de pouvoir lancer ce type de requête";
                    Msg_Dutsch = "U moet het dossier reorganiseren alvorens dit type van verzoek te kunnen starten";
                    Msg_English = "You must first perform a reorganization of the file in order to run this type of query";
                    break;

                case 100:
                    Msg_French = "L'exécution de la présente requête va être ralentie par une opération de filtrage des données.";
                    Msg_Dutsch = "Het uitvoeren van het huidige verzoek gaat verdraagt worden door het filteren van de gegevens.";
                    Msg_English = "The execution of this query will be slowed by an operation of data filtering.";
                    break;

                case 110:
                    Msg_French = "Souhaitez-vous lancer la requête ?";
                    Msg_Dutsch = "Wenst u het verzoek te starten ?";
                    Msg_English = "Would you run the query ?";
                    break;

            }

           
            switch (_user.Language)
            {
                case @"N":  // Dutch
                    TranslatedMsg = Msg_Dutsch;
                    break;
                case @"E":  // English
                    TranslatedMsg = Msg_English;
                    break;
                default:
                    TranslatedMsg = Msg_French;
                    break;
            }

            return TranslatedMsg;

        }

        #endregion

        #region Rencontre Ado - Visual Basic


        /// <summary>
        /// Closes the SQL statement.
        /// </summary>
        /// <param name="hCursor">h cursor.</param>
        private void CloseSqlStatement(IntPtr hCursor)
        {
            // Releases Execute's statement handle through the database class.
            CurrentDBClass.CloseSqlStatement(hCursor);
        }

        /// <summary>
        /// Closes the cursor.
        /// </summary>
        /// <param name="hCursor">h cursor.</param>
        private void CloseCursor(IntPtr hCursor)
        {
            // Releases a cursor by closing its alias through the database class.
            CurrentDBClass.CloseAlias(hCursor);
        }

        /// <summary>
        /// Determines whether [is file wb SQL exist] [the specified path_name].
        /// </summary>
        /// <param name="path_name">The path_name.</param>
        /// <returns></returns>
        public bool IsFileWbSqlExist(string path_name)
        {
            // Adds a trailing backslash when it is missing, so folder X gives X\WbSql.DBF. A null
            // or empty path checks the bare name WbSql.DBF. Without a database class the answer is
            // false.
            if (!String.IsNullOrEmpty(path_name))
            {
                if (!path_name.EndsWith(@"\"))
                {
                    path_name += @"\";
                }
            }

            if (CurrentDBClass != null)
            {
                return CurrentDBClass.tableExists(path_name + @"WbSql.DBF");
            }
            return false;

        }
        /// <summary>
        /// Creates the file SQL.
        /// </summary>
        /// <param name="path_name">The path_name.</param>
        /// <returns></returns>
        public bool CreateFileSql(string path_name)
        {
            // Creates the table of saved queries, WbSql with alias SQL, with the fields IDSTR
            // (character, 100), QUERYSTR (character, 255) and COMMENT (memo). On the DBClass_SQL
            // backend, an existing WbSql.DBF in the given folder is imported and two indexes are
            // built. The result is the creation result, or the import result when an import took
            // place.
            bool _ret_ = false;

            if (!String.IsNullOrEmpty(path_name))
            {
                if (!path_name.EndsWith(@"\"))
                {
                    path_name += @"\";
                }
            }

            string path = path_name;

            if (CurrentDBClass == null)
            {
                ObdalinObject64.Log.Error = "No DB object";
                return _ret_;
            }

            DBClass_ADS.FileStructure fst = new DBClass_ADS.FileStructure();

            // The SQL backend takes no folder path; the other backends create the table inside the
            // given folder.
            fst.Path = CurrentDBClass.GetType() == typeof(DBClass_SQL) ? "" : path;
            fst.Name = "WbSql";
            fst.Alias = "SQL";

            //création des champs
            fst.sx_CreateField("IDSTR", "C", 100, 0);
            fst.sx_CreateField("QUERYSTR", "C", 255, 0);
            fst.sx_CreateField("COMMENT", "M", 10, 0);

            _ret_ = CurrentDBClass.CreateNewTable(fst, false);


            // Specific with rencontre
            // An existing DBF table is imported, then the table is reopened to create its indexes.
            if (CurrentDBClass.GetType() == typeof(DBClass_SQL))
            {
                // An existing DBF table in the folder is migrated into the new table, and the
                // import's success replaces the creation result.
                if (File.Exists(Path.Combine(path_name, "WbSql.DBF")))
                {
                    _ret_ = MigrateWbSqlDBFtoSQL(Path.Combine(path_name, "WbSql.DBF"));
                }
                CurrentDBClass.FileClose("SQL");
                // The table is reopened exclusively under alias SQL because the indexes are built
                // on the open alias.
                CurrentDBClass.OpenFileExternal("SQL", "WbSql.DBF", "EXCLUSIVE", false, false, false);
                CurrentDBClass.ActivateAlias("SQL");

                //Création des index sur les champs id et idstr
                DBClass_ADS.IndexStructure idx1 = new DBClass_ADS.IndexStructure("SQL", "ID", "WbSql.CDX", "iif(.not. deleted(),upper(IDSTR),space(100))", DBClass_ADS.IndexStructure.IndexType.idxNone, DBClass_ADS.IndexStructure.IndexDirection.idxAscend);
                // Both indexes use the key upper(IDSTR) for live records and 100 spaces, the width
                // of IDSTR, for deleted ones. ID is a plain ascending index and IDUNIQUE a unique
                // one, both stored in WbSql.CDX.
                IntPtr hndl = IntPtr.Zero;
                CurrentDBClass.CreateNewIndexes(idx1, hndl);

                DBClass_ADS.IndexStructure idx2 = new DBClass_ADS.IndexStructure("SQL", "IDUNIQUE", "WbSql.CDX", "iif(.not. deleted(),upper(IDSTR),space(100))", DBClass_ADS.IndexStructure.IndexType.idxUnique, DBClass_ADS.IndexStructure.IndexDirection.idxAscend);
                hndl = IntPtr.Zero;
                CurrentDBClass.CreateNewIndexes(idx2, hndl);

                //fermeture du fichier.
                CurrentDBClass.FileClose("SQL");
            }

            return _ret_;
        }

        /// <summary>
        /// Migrates the Wb SQL DB to SQL.
        /// </summary>
        /// <param name="path">The path.</param>
        private bool MigrateWbSqlDBFtoSQL(string path)
        {

            // Imports the DBF file at path into the WBSQL table, only on the DBClass_SQL backend.
            // ImportTable returning 0 means success; other backends always get false.
            bool bret = false;
            if (CurrentDBClass.GetType() == typeof(DBClass_SQL))
            {
                bret = (CurrentDBClass.ImportTable(2, path, "WBSQL") == 0) ;
            }

            return bret;

        }
        #endregion

    }
}
