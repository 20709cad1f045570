/*
 * Exposes a COM-visible account list that filters records from the Db layer by account type and
 * key range, and exports the selection into the active Excel sheet. Number and Range build the
 * shared "LIST" query with a one-character key prefix per account type; ExportXL2Thread later
 * activates that same query, so one of them must run before an export. ExportXL2 runs the export
 * on a worker thread while pumping UI messages, and progress goes to an optional callback TextBox.
 * Secret accounts get their totals and balances masked unless IsAccessToAllAccounts is set. The
 * fieldvalue overloads read a single field through the alias matching the account type.
 */
using SolnoMex.Classes.Inner_Object;

using System;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop.Forms;
using Range = Microsoft.Office.Interop.Excel.Range;
using TextBox = Microsoft.Vbe.Interop.Forms.TextBox;

namespace SolnoMex;

/// <summary>
/// COM-visible class with a fixed GUID, built on Data, which supplies Db, SocParam, m_FieldS,
/// m_Type, m_sValue, m_Thread and the cancel flag used below.
/// </summary>
[System.Runtime.InteropServices.Guid("b94928e4-d463-4490-831c-1ddbf24c82cb")]
[System.Runtime.InteropServices.ComVisible(true)]
public class Compte : Data, ICompte {
    /// <summary>
    /// Optional TextBox that receives "row;total" progress text during an export; null means no
    /// progress is reported.
    /// </summary>
    protected TextBox m_pObj_callBack;

    /// <summary>
    /// Stores the progress target read by ExportXL2Thread; call it before ExportXL2 for progress to
    /// show.
    /// </summary>
    public void InitializeCallBack(TextBox CallbackObject) {
        m_pObj_callBack = CallbackObject;
    }

    /// <summary>
    /// When true, the export appends a SUM row under the numeric columns.
    /// </summary>
    private bool m_bCalcSum = false;
    /// <summary>
    /// 1-based column within the exported block to sort ascending on; 0 or less means no sort.
    /// </summary>
    private int m_nSortOrder = 0;
    /// <summary>
    /// When false, secret accounts have their totals, SOLDE and REPORT values masked with
    /// asterisks.
    /// </summary>
    private bool m_BIsAccessToAllAccounts = false;
    private Options m_Options = null;

    /// <summary>
    /// When true, Range keeps only records whose year totals are not both zero.
    /// </summary>
    private bool m_bOnlyBooked = false;
    private bool m_bWithInvisible = false;
    /// <summary>
    /// Lower and upper key bounds per account type: row index is m_Type (0, 1 or 2), column 0 is
    /// the start and column 1 the end.
    /// </summary>
    private string[,] pScope = new string[3, 2];
    private Application m_ExcelApp = null;

    public Compte() { }

    public int AccountType {
        get { return m_Type; }
        set { m_Type = value; }
    }

    public bool nCalcSum {
        get { return m_bCalcSum; }
        set { m_bCalcSum = value; }
    }

    public int nSortOrder {
        get { return m_nSortOrder; }
        set { m_nSortOrder = value; }
    }

    public bool IsAccessToAllAccounts {
        get { return m_BIsAccessToAllAccounts; }
        set { m_BIsAccessToAllAccounts = value; }
    }

    public Options Options {
        get { return m_Options; }
        set { m_Options = value; }
    }

    /// <summary>
    /// Setting a non-empty value builds a one-key "LIST" query and positions on it. The key is the
    /// number with a prefix: "1" for type 1, "2" for type 2, "3" for type 0. For example, type 1
    /// with "400000" queries from "1400000" to "1400000" and seeks "1400000". A failed seek only
    /// logs a warning. The seek uses the trimmed value but the query bounds do not.
    /// </summary>
    public string Number {
        get { return m_sValue; }
        set {
            m_sValue = value;
            if (Db != null && value != "") {
                switch (AccountType) {
                    case 1: // Public Const CENTRALIZATIONCUST = 1
                        Db.AddQuery("CSF", "LIST", "NUMBER", "", 0, "1" + value, "1" + value, "");
                        Db.ActivateQuery("LIST");
                        if (!Db.SeekKey("1" + value.Trim()))
                            ObdalinObject64.Log.Warning("number seek not found");
                        break;
                    case 2: // Public Const CENTRALIZATIONLIAB = 2
                        Db.AddQuery("CSF", "LIST", "NUMBER", "", 0, "2" + value, "2" + value, "");
                        Db.ActivateQuery("LIST");
                        if (!Db.SeekKey("2" + value.Trim()))
                            ObdalinObject64.Log.Warning("number seek not found");
                        break;
                    case 0: // Public Const CENTRALIZATIONGL = 0
                        // For the general ledger the index name carries the year index, such as
                        // GLNUMBER2; without SocParam no query is built and the seek runs on
                        // whatever query is active.
                        if (SocParam != null) {
                            Db.AddQuery("ACF", "LIST", "GLNUMBER"+ SocParam.SigIndiceOfYear(0).ToString(), "", 0, "3" + value, "3" + value, "");
                            Db.ActivateQuery("LIST");
                        }
                        if (!Db.SeekKey("3" + value.Trim()))
                            ObdalinObject64.Log.Warning("number seek not found");
                        break;
                }
            }
            
        }
    }

    public bool OnlyBooked {
        get { return m_bOnlyBooked; }
        set { m_bOnlyBooked = value; }
    }

    public bool WithInvisible {
        get { return m_bWithInvisible; }
        set { m_bWithInvisible = value; }
    }

    /// <summary>
    /// Write-only setter taking a list whose first and second items become the lower and upper
    /// account bounds for the current type. It rebuilds "LIST" with a filter condition but does not
    /// activate it. m_Type must be 0, 1 or 2 to index pScope.
    /// </summary>
    public string Range {
        set {
            pScope[m_Type, 0] = Tools.Tools.GetItemFromList(value, 1).Trim();
            pScope[m_Type, 1] = Tools.Tools.GetItemFromList(value, 2).Trim();

            // Clears any scope left on the current table before the new query is added.
            Db.sx_SetScope("", "");
            string sCondition;
            // With year index 2 and both OnlyBooked true and WithInvisible false, the condition
            // becomes "TOTDEB2<>0 .OR. TOTCRE2<>0 .AND. INVISIBLE = False".
            if (OnlyBooked)
                sCondition = ("TOTDEB" + SocParam.SigIndiceOfYear(0).ToString()).Trim() + "<>0 .OR. TOTCRE" + SocParam.SigIndiceOfYear(0).ToString().Trim() + "<>0";
            else
                sCondition = "";

            if (!WithInvisible) {
                if (sCondition.Trim() != "")
                    sCondition += " .AND. INVISIBLE = False";
                else
                    sCondition = " INVISIBLE = False";
            }

            // Uses the same key prefixes as Number: "1" for type 1, "2" for type 2, "3" for type
            // 0. An account type outside 0 to 2 adds no query.
            switch (AccountType) {
                case 1: 
                    Db.AddQuery("CSF", "LIST", "NUMBER", sCondition, 0, "1" + pScope[1, 0], "1" + pScope[1, 1], "");
                    break;
                case 2: 
                    Db.AddQuery("CSF", "LIST", "NUMBER", sCondition, 0, "2" + pScope[2, 0], "2" + pScope[2, 1], "");
                    break;
                case 0: 
                    Db.AddQuery("ACF", "LIST", "GLNUMBER"+ SocParam.SigIndiceOfYear(0).ToString(), sCondition, 0, "3" + pScope[0, 0], "3" + pScope[0, 1], "");
                    break;
            }
        }
    }

    public Application ExcelApp {
        get { return m_ExcelApp; }
        set { m_ExcelApp = value; }
    }

    public void ExportXL() { }

    /// <summary>
    /// Starts ExportXL2Thread and spins DoEvents until it ends, so the calling UI stays responsive
    /// and the call still returns only after the export. Exceptions raised here are written to the
    /// console, not rethrown. docname is kept in m_sExtraValue.
    /// </summary>
    public void ExportXL2(string docname) {
        m_sExtraValue = docname;
        m_Thread = new Thread(ExportXL2Thread);
        try {
            m_Thread.Start();
            while (m_Thread.IsAlive) {
                System.Windows.Forms.Application.DoEvents();
            }
            m_Thread.Abort();
            m_Thread = null;
        } catch (Exception e) {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Fills the active sheet from the "LIST" query in these steps: a title row, column formats,
    /// one array write per record, alignment and autofit, an optional sort, and an optional sum
    /// row. Excel screen updating and automatic calculation are switched off for the run and are
    /// restored only when the export reaches its end.
    /// </summary>
    void ExportXL2Thread() {
        long row;
        long NumCol;
        long LCol;
        long col = 0;
        int i = 0;
        string sNumberOfReport = "";
        long nCount;
        bool bPasWeAllowedToSeeTheData = false;
        int nSocParamIndexOfYear = 0;
        TextBox CallbackObject = null;

        // The year index chooses both which total fields are read and which SOLDE/REPORT formula
        // applies below; with no SocParam it stays 0 and those computed columns stay blank.
        if (SocParam != null)
            nSocParamIndexOfYear = SocParam.SigIndiceOfYear(0);

        if (m_ExcelApp is null) {
            ObdalinObject64.Log.Error = "No excel object";
            return;
        }

        if (m_Options is null) {
            ObdalinObject64.Log.Error = "No option object";
            return;
        }

        // Looks up the general-ledger account whose GLCENTRAL key is "REP67". Its NUMBER is kept
        // so that, in the SOLDE column, this account shows the Solde67 total instead of its own
        // balance.
        Db.AddQuery("ACF", "SEEKREP67", "GLCENTRAL"+ nSocParamIndexOfYear.ToString(), "", 0, "REP67", "REP67", "NO COMMENT");
        Db.ActivateQuery("SEEKREP67");
        Db.MoveTop();
        if (Db.SeekKey("REP67"))
            sNumberOfReport = Db.sx_GetString("NUMBER");

        if (m_ExcelApp is null) {
            System.Windows.Forms.MessageBox.Show(SolnoMex.LanguageSwitcher.Translate(0, "F"));
        } else {
            if (m_pObj_callBack != null) {
                try {
                    CallbackObject = m_pObj_callBack;
                } catch  {
                }
            }
            // Switching off redraw and recalculation avoids a refresh on every cell write; both
            // are switched back on near the end.
            m_ExcelApp.ScreenUpdating = false;
            m_ExcelApp.Calculation = XlCalculation.xlCalculationManual;
            Workbooks Wbk = m_ExcelApp.Workbooks;
            // With no open workbook, a new one is created with three sheets so ActiveWorkbook is
            // not null.
            if (Wbk.Count == 0) {
                m_ExcelApp.SheetsInNewWorkbook = 3;
                Wbk.Add();
            }
            Workbook WkBk = m_ExcelApp.ActiveWorkbook;
            Sheets Shts = WkBk.Sheets;
            // NewSheet adds a sheet, which becomes the active sheet that receives the data;
            // otherwise the active sheet is reused and is cleared only if ClearSheet is set.
            if (m_Options.NewSheet) {
                Shts.Add();
            } else {
                if (m_Options.ClearSheet)
                    ResetSheet();
            }
            // At least two sheets are kept.
            if (Shts.Count < 2)
                Shts.Add();
            Worksheet WSheet = (Worksheet)m_ExcelApp.ActiveSheet;
            Range SelCell = m_ExcelApp.ActiveCell;
            // The export is anchored at the active cell. NumCol records the first row, for the
            // sort and sum ranges, and LCol records the first column.
            row = SelCell.Row;
            NumCol = row;
            LCol = SelCell.Column;
            // Relies on Number or Range having built the "LIST" query beforehand.
            Db.ActivateQuery("LIST");
            if (this.Options.WithTitle) {
                // Title row: each visible field's name goes in a grey cell, and its caption is
                // appended to the cell comment. AddComment throws when a comment already exists,
                // and that error is ignored so the caption is added to the existing text.
                for (i = 1; i <= m_FieldS.Count; i++) {
                    if (m_FieldS.Item(i).Visible) {
                        Range Cell = WSheet.Cells[row, LCol + col] as Range;
                        Cell.FormulaArray = m_FieldS.Item(i).Name;
                        // Formatting cell
                        Cell.Interior.ColorIndex = 15;
                        try {
                            Cell.AddComment(System.Reflection.Missing.Value);
                        } catch  {
                        }
                        Cell.Comment.Text(Cell.Comment.Text(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value).ToString() + m_FieldS.Item(i).Caption, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                        col++;
                        if (System.Runtime.InteropServices.Marshal.IsComObject(Cell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Cell);
                        Cell = null;
                    }
                }
                row++;
            }
            col = 0;
            for (i = 1; i <= m_FieldS.Count; i++) {
                if (m_FieldS.Item(i).Visible) {
                    // Sets each visible column's number format before any data is written, so
                    // values are formatted as they arrive.
                    Range Cell = WSheet.Columns[LCol + col] as Range;
                    Cell.NumberFormat = m_FieldS.Item(i).Format;
                    col++;
                    if (System.Runtime.InteropServices.Marshal.IsComObject(Cell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Cell);
                    Cell = null;
                }
            }
            Db.MoveTop();
            // Total record count, used only as the second part of the progress text.
            nCount = Db.SelectionRecCount;
            Range Cells = WSheet.Cells;
            while (!Db.SelectionEof()) {
                // Starting col at -LCol makes Arr[LCol + col] start at Arr[0]; the same LCol + col
                // sum selects sheet columns elsewhere.
                col = -LCol;
                // One slot per field, visible or not, matching the width of the target range.
                object[] Arr = new object[m_FieldS.Count];
                // The row block starts at the column of the active cell and spans m_FieldS.Count
                // cells, matching the Arr length.
                Range StartCell = Cells[row, LCol] as Range;
                Range EndCell = Cells[row, LCol + m_FieldS.Count - 1] as Range;
                Range Range = WSheet.Range[StartCell, EndCell];
                for (i = 1; i <= m_FieldS.Count; i++) {
                    // LCol + col indexes Arr while col starts at -LCol, so the first visible
                    // field lands in Arr[0]. Cells are filled in field
                    // order, and an invisible field leaves its slot empty without moving col.
                    Arr[LCol + col] = "";
                    if (m_FieldS.Item(i).Visible) {
                        // A field with no Expression is read straight from the record. With an
                        // Expression, only SOLDE and REPORT are computed; any other computed field
                        // stays "".
                        if (m_FieldS.Item(i).Expression.Trim() == "") {
                            // On this branch, with restricted access and no SECRET value or a true
                            // one, the year totals are masked and bPasWeAllowedToSeeTheData is set,
                            // which later masks the column sums too.
                            if (!IsAccessToAllAccounts && (Db.GetFieldValue("ACF->SECRET") == null || Convert.ToBoolean(Db.GetFieldValue("ACF->SECRET")))) {
                                if (m_FieldS.Item(i).Name == "TOTDEB1" || m_FieldS.Item(i).Name == "TOTCRE1" || m_FieldS.Item(i).Name == "TOTDEB2" || m_FieldS.Item(i).Name == "TOTCRE2" || m_FieldS.Item(i).Name == "TOTCUR2" || m_FieldS.Item(i).Name == "TOTCUR1") {
                                    bPasWeAllowedToSeeTheData = true;
                                    Arr[LCol + col] = "***********************";
                                } else {
                                    Arr[LCol + col] = Tools.Tools.FormatValueToExcelString(Db.GetFieldValue(m_FieldS.Item(i).Name), m_FieldS.Item(i).Format);
                                }
                            } else {
                                if (m_FieldS.Item(i).Name == "LASTREMDAT") {
                                    // LASTREMDAT is written as its plain string form, without the
                                    // Format used for numeric fields.
                                    Arr[LCol + col] = Db.GetFieldValue(m_FieldS.Item(i).Name).ToString();
                                } else if (m_FieldS.Item(i).GetFieldType.CompareTo("Numeric") == 0) {
                                    Arr[LCol + col] = Tools.Tools.FormatValueToExcelString(Db.GetFieldValue(m_FieldS.Item(i).Name), m_FieldS.Item(i).Format);
                                } else {
                                    object FieldValue = Db.GetFieldValue(m_FieldS.Item(i).Name);
                                    // DateTime values are passed as objects so Excel stores a real
                                    // date; other values are written as text with trailing spaces
                                    // trimmed.
                                    if (FieldValue.GetType().ToString().ToUpper() != "SYSTEM.DATETIME") {
                                        Arr[LCol + col] = FieldValue.ToString().TrimEnd();
                                    } else {
                                        Arr[LCol + col] = FieldValue;
                                    }
                                }
                            }
                        } else {
                            // SOLDE treats a null SECRET as not secret, while the plain totals and
                            // REPORT mask on a null SECRET; SOLDE masking also does not set
                            // bPasWeAllowedToSeeTheData.
                            if (m_FieldS.Item(i).Name.Trim() == "SOLDE") {
                                object SecretValue = Db.GetFieldValue("ACF->SECRET");
                                bool bSecret = false;
                                if (SecretValue != null)
                                    bSecret = Convert.ToBoolean(SecretValue);
                                if (!IsAccessToAllAccounts & bSecret) {
                                    Arr[LCol + col] = "**********************";
                                } else {
                                    // Year index 1 shows only the year-1 balance TOTDEB1 -
                                    // TOTCRE1, and a conversion error leaves the cell blank. Year
                                    // index 2 is handled per account type. Any other index leaves
                                    // "".
                                    switch (nSocParamIndexOfYear) {
                                        case 1:
                                            try {
                                                double dDeb = Convert.ToDouble(Db.GetFieldValue("TOTDEB1").ToString());
                                                double dCre = Convert.ToDouble(Db.GetFieldValue("TOTCRE1").ToString());

                                                Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(dDeb - dCre, m_FieldS.Item(i).Format);
                                            } catch  {
                                            }
                                            break;
                                        case 2:
                                            switch (AccountType) {
                                                case 1:
                                                case 2:
                                                    // Customer and supplier balance = year-1 balance +
                                                    // year-2 balance. For example, TOTDEB1 1000, TOTCRE1
                                                    // 400, TOTDEB2 50 and TOTCRE2 20 give 630. When
                                                    // IsYear1BEFYear2EUR is true, the year-1 part is
                                                    // first divided by 40.3399 and rounded to 2
                                                    // decimals: 600 / 40.3399 gives 14.87, plus 30 gives
                                                    // 44.87.
                                                    if (!SocParam.IsYear1BEFYear2EUR) {
                                                        Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Db.GetDoubleValue("TOTDEB1") - Db.GetDoubleValue("TOTCRE1") + (Db.GetDoubleValue("TOTDEB2") - Db.GetDoubleValue("TOTCRE2")), m_FieldS.Item(i).Format);
                                                    } else {
                                                        Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Math.Round((Db.GetDoubleValue("TOTDEB1") - Db.GetDoubleValue("TOTCRE1")) / 40.3399, 2) + (Db.GetDoubleValue("TOTDEB2") - Db.GetDoubleValue("TOTCRE2")), m_FieldS.Item(i).Format);
                                                    }
                                                    break;

                                                case 0:
                                                    // General ledger accounts: the REP67 account shows
                                                    // Solde67, accounts whose number starts with 6 or 7
                                                    // show only the year-2 balance, and all others
                                                    // combine both years as above.
                                                    if (Db.GetFieldValue("NUMBER").ToString() == sNumberOfReport) {
                                                        if (!SocParam.IsYear1BEFYear2EUR) {
                                                            Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Solde67, m_FieldS.Item(i).Format);
                                                        } else {
                                                            Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Math.Round(Solde67 / 40.3399, 2), m_FieldS.Item(i).Format);
                                                        }
                                                    } else if (Db.GetFieldValue("NUMBER").ToString().Substring(0, 1) == "6" || Db.GetFieldValue("NUMBER").ToString().Substring(0, 1) == "7") {
                                                        Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Db.GetDoubleValue("TOTDEB2") - Db.GetDoubleValue("TOTCRE2"), m_FieldS.Item(i).Format);
                                                    } else {
                                                        if (!SocParam.IsYear1BEFYear2EUR) {
                                                            Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Db.GetDoubleValue("TOTDEB1") - Db.GetDoubleValue("TOTCRE1") + (Db.GetDoubleValue("TOTDEB2") - Db.GetDoubleValue("TOTCRE2")), m_FieldS.Item(i).Format);
                                                        } else {
                                                            Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Math.Round((Db.GetDoubleValue("TOTDEB1") - Db.GetDoubleValue("TOTCRE1")) / 40.3399, 2) + (Db.GetDoubleValue("TOTDEB2") - Db.GetDoubleValue("TOTCRE2")), m_FieldS.Item(i).Format);
                                                        }
                                                    }
                                                    break;
                                            }

                                            break;
                                    }
                                }
                            } else {
                                if (m_FieldS.Item(i).Name.Trim() == "REPORT") {
                                    // REPORT masks under the same rule as the plain totals:
                                    // restricted access and a null or true SECRET.
                                    if (!IsAccessToAllAccounts && (Db.GetFieldValue("ACF->SECRET") == null || Convert.ToBoolean(Db.GetFieldValue("ACF->SECRET")))) {
                                        Arr[LCol + col] = "*******************";
                                    } else {
                                        // REPORT is the carried-forward year-1 balance. With year
                                        // index 1 it is always "0". With index 2 it is TOTDEB1 -
                                        // TOTCRE1, converted and rounded as for SOLDE when
                                        // IsYear1BEFYear2EUR is set.
                                        switch (nSocParamIndexOfYear) {
                                            case 1:
                                                Arr[LCol + col] = "0";
                                                break;
                                            case 2:
                                                if (!SocParam.IsYear1BEFYear2EUR) {
                                                    Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Db.GetDoubleValue("TOTDEB1") - Db.GetDoubleValue("TOTCRE1"), m_FieldS.Item(i).Format);
                                                } else {
                                                    Arr[LCol + col] = Tools.Tools.FormatDecimalToExcelString(Math.Round((Db.GetDoubleValue("TOTDEB1") - Db.GetDoubleValue("TOTCRE1")) / 40.3399, 2), m_FieldS.Item(i).Format);
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        col++;
                    }
                }
                // Writes the whole record into the row in a single COM call; the per-row cell
                // references are then released so Excel objects do not pile up.
                Range.Value = Arr;
                Db.MoveNext();
                row += 1;
                if (System.Runtime.InteropServices.Marshal.IsComObject(Range)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Range);
                Range = null;
                if (System.Runtime.InteropServices.Marshal.IsComObject(EndCell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(EndCell);
                EndCell = null;
                if (System.Runtime.InteropServices.Marshal.IsComObject(StartCell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(StartCell);
                StartCell = null;

                // Progress and cancellation are checked only when the sheet row is a multiple of
                // 100. For example, starting at row 5, the first check comes at row 100, so a
                // cancel can leave up to 99 more rows written.
                if (row % 100 == 0) {
                    if (CallbackObject != null)
                        CallbackObject.Text = row.ToString() + ";" + nCount.ToString();
                    if (m_pCancelProcess) break;
                }
            }
            
            col = 0;
            for (i = 1; i <= m_FieldS.Count; i++) {
                if (m_FieldS.Item(i).Visible) {
                    Range Cell = WSheet.Columns[LCol + col] as Range;
                    if (Cell != null) {
                        // VATNUMBER columns are left-aligned and numeric fields are right-aligned,
                        // and each visible column is then auto-sized.
                        if (m_FieldS.Item(i).Name == "VATNUMBER")
                            Cell.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                        // For numbers '
                        if (m_FieldS.Item(i).GetFieldType.CompareTo("Numeric") == 0)
                            Cell.HorizontalAlignment = XlHAlign.xlHAlignRight;
                        Cell.AutoFit();
                        if (System.Runtime.InteropServices.Marshal.IsComObject(Cell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Cell);
                        Cell = null;
                    }
                    col++;
                }
            }
            // NumCol is moved past the title row so the header is not sorted. The range runs from
            // the first data row to the last written row (row - 1) and spans the visible columns,
            // with no header detection.
            if (nSortOrder > 0) {
                if (m_Options.WithTitle)
                    NumCol += 1;
                Range StartCell = Cells[NumCol, LCol] as Range;
                Range EndCell = Cells[row - 1, LCol + col - 1] as Range;
                Range Range = WSheet.Range[StartCell, EndCell];
                Range.Sort(Range.Columns[nSortOrder], XlSortOrder.xlAscending, System.Reflection.Missing.Value, System.Reflection.Missing.Value, XlSortOrder.xlAscending, System.Reflection.Missing.Value, XlSortOrder.xlAscending, XlYesNoGuess.xlNo, System.Reflection.Missing.Value, System.Reflection.Missing.Value, XlSortOrientation.xlSortColumns, XlSortMethod.xlPinYin, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal);
                if (System.Runtime.InteropServices.Marshal.IsComObject(Range)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Range);
                Range = null;
                if (System.Runtime.InteropServices.Marshal.IsComObject(EndCell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(EndCell);
                Range = null;
                if (System.Runtime.InteropServices.Marshal.IsComObject(StartCell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(StartCell);
                Range = null;
            }
            // Sum cells are placed from sheet column 1 onward, one per visible field, whatever
            // column the export started in.
            LCol = 1;
            if (nCalcSum) {
                for (i = 1; i <= m_FieldS.Count; i++) {
                    if (m_FieldS.Item(i).Visible) {
                        if (Db.sx_FieldType(m_FieldS.Item(i).Name) == "I" || Db.sx_FieldType(m_FieldS.Item(i).Name) == "N" || m_FieldS.Item(i).Name.Trim() == "REPORT" || m_FieldS.Item(i).Name.Trim() == "SOLDE") {
                            Range Cell = WSheet.Cells[row + 1, LCol] as Range;
                            // The formula is in R1C1 form: NumCol 2, row 10 and LCol 1 give
                            // "=SUM(R2C1:R10C1)". Once any total has been masked, every sum cell
                            // shows asterisks unless full access is granted.
                            if (IsAccessToAllAccounts || !bPasWeAllowedToSeeTheData) {
                                Cell.FormulaArray = "=SUM(R" + NumCol.ToString() + "C" + LCol.ToString() + ":R" + row.ToString() + "C" + LCol.ToString() + ")";
                                Cell.Interior.ColorIndex = 15;
                            } else {
                                Cell.FormulaArray = "*********************";
                                Cell.Interior.ColorIndex = 15;
                            }
                            if (System.Runtime.InteropServices.Marshal.IsComObject(Cell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Cell);
                            Cell = null;
                        }
                        LCol += 1;
                    }
                }
            }
            // Restores Excel's display and calculation, then releases the COM references held for
            // the whole export.
            m_ExcelApp.ScreenUpdating = true;
            m_ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;
            if (System.Runtime.InteropServices.Marshal.IsComObject(Cells)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Cells);
            Cells = null;
            if (System.Runtime.InteropServices.Marshal.IsComObject(SelCell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(SelCell);
            SelCell = null;
            if (System.Runtime.InteropServices.Marshal.IsComObject(WSheet)) System.Runtime.InteropServices.Marshal.ReleaseComObject(WSheet);
            WSheet = null;
            if (System.Runtime.InteropServices.Marshal.IsComObject(Shts)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Shts);
            Shts = null;
            if (System.Runtime.InteropServices.Marshal.IsComObject(WkBk)) System.Runtime.InteropServices.Marshal.ReleaseComObject(WkBk);
            WkBk = null;
            if (System.Runtime.InteropServices.Marshal.IsComObject(Wbk)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Wbk);
            Wbk = null;
        }
    }

    /// <summary>
    /// Sums TOTDEB1 - TOTCRE1 over the general-ledger keys bounded by "36" and "37" in the current
    /// year's GLNUMBER index. It is read from inside the export loop, so it saves the record
    /// number, then reactivates "LIST" and moves back to that record. Without that, the export loop
    /// would continue on the UPD67 selection.
    /// </summary>
    private double Solde67 {
        get {
            int backupindex;
            double d = 0;
            backupindex = Db.RecNo();
            Db.AddQuery("ACF", "UPD67", "GLNUMBER"+ SocParam.SigIndiceOfYear(0).ToString(), "", 0, "36", "37", "NO COMMENT");
            Db.ActivateQuery("UPD67");
            Db.MoveTop();
            while (!Db.SelectionEof()) {
                d += Db.GetDoubleValue("TOTDEB1") - Db.GetDoubleValue("TOTCRE1");
                Db.MoveNext();
            }
            Db.ActivateQuery("LIST");
            Db.MoveAbsolute(backupindex);
            return d;
        }
    }

    /// <summary>
    /// Clears the active sheet through Options.EraseContentAndFormatSheet while Excel alerts are
    /// suppressed, then puts the sheet's previous name back. It requires m_Options to be set.
    /// </summary>
    public void ResetSheet() {
        if (m_ExcelApp is null) {
            ObdalinObject64.Log.Error = "No Excel object";
            return;
        }

        m_ExcelApp.DisplayAlerts = false;
        string sName;
        Window ActiveWin = m_ExcelApp.ActiveWindow;
        Worksheet ActiveSht = (Worksheet)ActiveWin.ActiveSheet;
        Workbook Wbk = m_ExcelApp.ActiveWorkbook;
        Sheets Shts = m_ExcelApp.ActiveWorkbook.Sheets;
        sName = ActiveSht.Name;
        ActiveSht.Select();
        if (Shts.Count >= 1)
            m_Options.EraseContentAndFormatSheet(m_ExcelApp);
        ActiveSht.Name = sName;

        m_ExcelApp.DisplayAlerts = true;
        if (System.Runtime.InteropServices.Marshal.IsComObject(Shts)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Shts);
        Shts = null;
        if (System.Runtime.InteropServices.Marshal.IsComObject(Wbk)) System.Runtime.InteropServices.Marshal.ReleaseComObject(Wbk);
        Wbk = null;
        if (System.Runtime.InteropServices.Marshal.IsComObject(ActiveSht)) System.Runtime.InteropServices.Marshal.ReleaseComObject(ActiveSht);
        ActiveSht = null;
        if (System.Runtime.InteropServices.Marshal.IsComObject(ActiveWin)) System.Runtime.InteropServices.Marshal.ReleaseComObject(ActiveWin);
        ActiveWin = null;
    }

    /// <summary>
    /// Reads one field of the current record by name, through the alias chosen by AccountType:
    /// "CLI" for 1, "FOU" for 2, "ACF" for 0. Any other type, or a null value, returns "".
    /// </summary>
    public string fieldvalue(string FieldNameorNum) {
        string FieldName;
        string Alias;
        FieldName = FieldNameorNum;
        Alias = "";
        switch (AccountType) {
            case 1: // Public Const CENTRALIZATIONCUST = 1
                Alias = "CLI";
                break;
            case 2: // Public Const CENTRALIZATIONLIAB = 2
                Alias = "FOU";
                break;
            case 0: // Public Const CENTRALIZATIONGL = 0
                Alias = "ACF";
                break;
            default:
                break;
        }
        
        if (Alias != "") {
            Db.ActivateAlias(Alias);
            object returnvalue = Db.GetFieldValue(FieldName);
            if (returnvalue != null)
                return returnvalue.ToString();
        }

        return "";
    }

    /// <summary>
    /// Same as the string overload, but the argument is a 1-based position in m_FieldS that is
    /// turned into the field name before the alias lookup.
    /// </summary>
    public string fieldvalue(int FieldNameorNum) {
        string FieldName;
        string Alias;
        int Num;

        FieldName = "";
        Num = 0;
        Num = Convert.ToInt32(FieldNameorNum);
        FieldName = m_FieldS.Item(Num).Name;
        Alias = "";

        switch (AccountType) {
            case 1: // Public Const CENTRALIZATIONCUST = 1
                Alias = "CLI";
                break;
            case 2: // Public Const CENTRALIZATIONLIAB = 2
                Alias = "FOU";
                break;
            case 0: // Public Const CENTRALIZATIONGL = 0
                Alias = "ACF";
                break;
             default:
                break;
        }
        
        if (Alias != "") {
            Db.ActivateAlias(Alias);
            object returnvalue = Db.GetFieldValue(FieldName);
            if (returnvalue != null)
                return returnvalue.ToString();
        }

        return "";
    }
}
