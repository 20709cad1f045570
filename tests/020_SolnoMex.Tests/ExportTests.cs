/*
 * Drives the Excel exports of the company object the way Excel's macros call them, against a
 * Company fixture whose ActiveSheet is read back by Company.Rows. Rows gives one pipe-joined
 * string per row over the given number of columns. Most tests load field definitions, pick a range
 * with Item("from,to") and call ExportXL2. A new workbook is added between exports, so each export
 * is read from its own sheet. Transaction exports write from a worker thread, so those tests poll
 * IsThreadRunning before reading. Further tests cover period ranges, analytical plans, user
 * tables, sorting, number formats, cleanup after a failed export and SQL queries written to sheets
 * or to a named workbook.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace SolnoMex.Tests
{
    /// <summary>The exports into Excel, called as Excel's macros call them, read back from the sheet.</summary>
    public class ExportTests
    {
        [Fact]
        public void Accounts_customers_and_suppliers_of_a_range_are_written_to_the_sheet()
        {
            using (var company = new Company())
            {
                var obdalin = company.Obdalin;
                obdalin.LoadFieldDefs();

                // The range 400000 to 604000 takes the three accounts that lie between them, in
                // number order, each with TYPE 3.
                obdalin.Accounts.Item("400000,604000").ExportXL2("");
                Assert.Equal(new[] { "TYPE|NUMBER|NAME1", "3|400000|Customers", "3|440000|Suppliers", "3|604000|Purchases" }, Company.Rows(company.ActiveSheet, 3));
                // A new workbook gives the next export a fresh ActiveSheet, so rows of the
                // previous export are not read again.
                company.Excel.Workbooks.Add();
                obdalin.Customers.Item("C001,C999").ExportXL2("");
                Assert.Equal(new[] { "TYPE|NUMBER|NAME1", "1|C001|Alpha SA", "1|C002|Beta SARL" }, Company.Rows(company.ActiveSheet, 3));
                company.Excel.Workbooks.Add();
                obdalin.Suppliers.Item("S001,S999").ExportXL2("");
                Assert.Equal(new[] { "TYPE|NUMBER|NAME1", "2|S001|Gamma BV", "2|S002|Delta AG" }, Company.Rows(company.ActiveSheet, 3));
            }
        }

        [Fact]
        public void An_export_starts_at_the_column_of_the_active_cell()
        {
            using (var company = new Company())
            {
                var obdalin = company.Obdalin;
                obdalin.LoadFieldDefs();
                // With NewSheet and ClearSheet off, the export writes into the active sheet from
                // the selected cell. B1 is selected, so column A stays empty, which shows as the
                // leading empty field of every row read.
                obdalin.Options.NewSheet = false;
                obdalin.Options.ClearSheet = false;
                company.Excel.ActiveWorkbook.Sheets.Add();
                ((Microsoft.Office.Interop.Excel.Range)company.ActiveSheet.Cells[1, 2]).Select();

                obdalin.Accounts.Item("400000,440000").ExportXL2("");
                Assert.Equal(new[] { "|TYPE|NUMBER|NAME1|INVISIBLE", "|3|400000|Customers|False", "|3|440000|Suppliers|False" }, Company.Rows(company.ActiveSheet, 5));

                company.Excel.Workbooks.Add();
                company.Excel.ActiveWorkbook.Sheets.Add();
                ((Microsoft.Office.Interop.Excel.Range)company.ActiveSheet.Cells[1, 2]).Select();
                // Book year 1 with periods 01 to 06 limits account 400000 to its two VEN
                // documents.
                obdalin.AccountTrans.TheBookyearNum = 1;
                obdalin.AccountTrans.PeriodRange = "01,06";
                AccountTransaction account = obdalin.AccountTrans.Item("400000,400000");
                // ExportXL2 returns while its worker may still be writing, so the loop waits for
                // it before the sheet is read.
                account.ExportXL2("");
                while (account.IsThreadRunning()) System.Threading.Thread.Sleep(20);
                Assert.Equal(new[] { "|DOCTYPE|DBKCODE|DOCNUMBER|ACCOUNTGL|ACCOUNTRP", "|1|VEN|1|400000|C001", "|1|VEN|2|400000|C002" }, Company.Rows(company.ActiveSheet, 6));
            }
        }

        [Fact]
        public void The_transactions_of_an_account_over_a_period_are_exported_and_balanced()
        {
            using (var company = new Company())
            {
                var obdalin = company.Obdalin;
                obdalin.LoadFieldDefs();
                obdalin.AccountTrans.TheBookyearNum = 1;
                obdalin.AccountTrans.PeriodRange = "01,06";
                AccountTransaction account = obdalin.AccountTrans.Item("400000,400000");

                account.ExportXL2("");
                while (account.IsThreadRunning()) System.Threading.Thread.Sleep(20);
                Assert.Equal(new[] { "DOCTYPE|DBKCODE|DOCNUMBER|ACCOUNTGL|ACCOUNTRP", "1|VEN|1|400000|C001", "1|VEN|2|400000|C002" }, Company.Rows(company.ActiveSheet, 5));
                // Balance uses the selection made by Item, with the book year and period range set
                // before it. The customer C001 over periods 01 to 12 gives 1290.
                Assert.Equal(1710m, account.Balance());

                obdalin.CustomerTrans.TheBookyearNum = 1;
                obdalin.CustomerTrans.PeriodRange = "01,12";
                Assert.Equal(1290m, obdalin.CustomerTrans.Item("C001,C001").Balance());
            }
        }

        [Fact]
        public void A_period_number_outside_the_book_year_is_refused_and_the_closing_period_99_kept()
        {
            using (var company = new Company())
            {
                company.Obdalin.AccountTrans.TheBookyearNum = 1;
                // Period 20 lies outside the book year, so the setter refuses it and the property
                // then reads "1000". The closing period 99 is kept as given.
                company.Obdalin.AccountTrans.PeriodRange = "20,20";
                Assert.Equal("1000", company.Obdalin.AccountTrans.PeriodRange);
                company.Obdalin.AccountTrans.PeriodRange = "99,99";
                Assert.Equal("99,99", company.Obdalin.AccountTrans.PeriodRange);
            }
        }

        [Fact]
        public void The_list_of_an_analytical_section_is_written_with_its_section_name()
        {
            using (var company = new Company())
            {
                // The analytical files are opened only for a licensed analytical module (the
                // module check refuses here): what OpenBookYear opens after it.
                foreach (string table in new[] { "ANF", "ANT", "ANMEMO" }) company.Obdalin.m_DB.FileOpen(table, "1");

                // Lists analytical section 1. GetRange skips the first two rows read, and the rest
                // are the header and the section's entries, each carrying its section name.
                company.Obdalin.AnalyticalTrans.ExportListeOfAnalyticalPlan2(1);

                var rows = Company.Rows(company.ActiveSheet, 4);
                Assert.Equal(new[] { "Section|Referency|Name|Category", "Departments|ADMIN|Administration|OVERHEAD", "Departments|SALES|Sales office|DIRECT" }, rows.GetRange(2, rows.Count - 2));
            }
        }

        [Fact]
        public void The_bookings_of_an_analytical_section_show_positive_amounts_as_debit_and_negative_ones_as_credit()
        {
            using (var company = new Company())
            {
                foreach (string table in new[] { "ANF", "ANT", "ANMEMO" }) company.Obdalin.m_DB.FileOpen(table, "1");
                // The debit (AMOUNT) and credit (AMOUNT1) columns of the analytical field definitions.
                var fields = new Fields();
                // Fields keeps its definitions in the private m_Items list. Reflection reaches it
                // so the debit and credit columns can be added without loading all field
                // definitions.
                var items = (List<FieldDef>)typeof(Fields).GetField("m_Items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fields);
                foreach (string name in new[] { "AMOUNT", "AMOUNT1" }) items.Add(new FieldDef { Name = name, Caption = name, Visible = true, Expression = "", Format = "0", GetFieldType = "Numeric" });
                company.Obdalin.AnalyticalTrans.FieldS = fields;
                Analytical plan = company.Obdalin.AnalyticalTrans.Item("ADMIN,ADMIN");
                // Plan 1 over the whole book year: the last two rows are ADMIN's bookings, 250 in
                // the debit column and the negative amount shown as 40 in the credit column.
                plan.DeterminePlan = 1;
                plan.AllBookyear = true;

                plan.ExportXL2("");

                var rows = Company.Rows(company.ActiveSheet, 4);
                Assert.Equal(new[] { "ADMIN|Administration|250|0", "ADMIN|Administration|0|40" }, rows.GetRange(rows.Count - 2, 2));
            }
        }

        [Fact]
        public void A_user_table_is_written_for_its_category_only()
        {
            using (var company = new Company())
            {
                company.Obdalin.LoadFieldDefs();

                // The range A to Z on Civilities gives only the rows of the CIVILITY category.
                company.Obdalin.Tables.Civilities.Item("A,Z").ExportXL2("");

                Assert.Equal(new[] { "IDCAT|ID|NAME1", "CIVILITY|MR|Mister", "CIVILITY|MRS|Madam" }, Company.Rows(company.ActiveSheet, 3));
            }
        }

        [Fact]
        public void A_sorted_export_sorts_its_own_rows_and_leaves_the_next_column_in_place()
        {
            using (var company = new Company())
            {
                var obdalin = company.Obdalin;
                obdalin.LoadFieldDefs();
                obdalin.Options.NewSheet = obdalin.Options.ClearSheet = false;
                // A new sheet with notes on rows 2 to 4 of the column right of the block.
                void Notes(int col) { company.Excel.ActiveWorkbook.Sheets.Add(); for (int r = 2; r <= 4; r++) ((Microsoft.Office.Interop.Excel.Range)company.ActiveSheet.Cells[r, col]).Value2 = "n" + r; }

                // Notes go in the column right of each block: column 4 after the three civilities
                // columns, column 5 after the four account columns, and column 11 after the ten
                // transaction columns.
                Notes(4);
                TableUser civilities = obdalin.Tables.Civilities.Item("A,Z");
                // SortOrder counts columns from 1, so 3 sorts on NAME1 and Madam comes before
                // Mister. The notes n2 to n4 stay on their rows, so the sort covers only the
                // block's own columns.
                civilities.SortOrder = 3;
                civilities.ExportXL2("");
                Assert.Equal(new[] { "IDCAT|ID|NAME1|", "CIVILITY|MRS|Madam|n2", "CIVILITY|MR|Mister|n3", "|||n4" }, Company.Rows(company.ActiveSheet, 4));

                Notes(5);
                obdalin.Accounts.SortOrder = 3;
                obdalin.Accounts.Item("400000,604000").ExportXL2("");
                // Sorted on NAME1, Purchases comes before Suppliers, and the notes in column 5
                // keep their places.
                Assert.Equal(new[] { "TYPE|NUMBER|NAME1|INVISIBLE|", "3|400000|Customers|False|n2", "3|604000|Purchases|False|n3", "3|440000|Suppliers|False|n4" }, Company.Rows(company.ActiveSheet, 5));

                Notes(11);
                obdalin.AccountTrans.TheBookyearNum = 1;
                obdalin.AccountTrans.PeriodRange = "01,12";
                // SortOrder 5 sorts the transactions on ACCOUNTRP, the fifth column.
                obdalin.AccountTrans.SortOrder = 5;
                AccountTransaction account = obdalin.AccountTrans.Item("400000,400000");
                account.ExportXL2("");
                while (account.IsThreadRunning()) Thread.Sleep(20);
                // Of each row, only field 4, ACCOUNTRP, and field 10, the note column, are kept
                // for comparison.
                var rows = Company.Rows(company.ActiveSheet, 11).ConvertAll(r => r.Split('|')[4] + "|" + r.Split('|')[10]);
                Assert.Equal(new[] { "ACCOUNTRP|", "C001|n2", "C001|n3", "C002|n4" }, rows.GetRange(0, 4));
                Notes(11);
                // After the report export, column 11 holds only the notes on rows 2 to 4, so that
                // export also leaves the column right of its block alone.
                account.ExportExcelWithReport2("");
                while (account.IsThreadRunning()) Thread.Sleep(20);
                Assert.Equal(new[] { "", "n2", "n3", "n4", "" }, Company.Rows(company.ActiveSheet, 11).ConvertAll(r => r.Split('|')[10]));
            }
        }

        [Fact]
        public void A_balance_is_written_with_the_decimals_and_separators_of_its_column_format()
        {
            // The format's decimals set the rounding, so 1234.56 with no decimals gives 1,235.
            // Thousands separators appear even with the plain "0" format, and with several
            // sections the first one is used.
            Assert.Equal("1,234.56", Tools.Tools.FormatDecimalToExcelString(1234.56m, "#,##0.00"));
            Assert.Equal("1,235", Tools.Tools.FormatDecimalToExcelString(1234.56m, "#,##0"));
            Assert.Equal("1,235", Tools.Tools.FormatDecimalToExcelString(1234.56m, "0"));
            Assert.Equal("1,234.56", Tools.Tools.FormatDecimalToExcelString(1234.56m, "#,##0.00[Black];[Red]-#,##0.00[Black]"));
        }

        [Fact]
        public void A_user_table_export_returns_only_once_its_worker_has_written_every_row()
        {
            using (var company = new Company())
            {
                company.Obdalin.LoadFieldDefs();
                TableUser civilities = company.Obdalin.Tables.Civilities.Item("A,Z");
                // Each field read now takes 50 ms. The worker is slow enough that rows read right
                // after ExportXL2 returns show whether the export waited for it.
                civilities.Db = new WaitingTables(civilities.Db);

                civilities.ExportXL2("");
                List<string> rows = Company.Rows(company.ActiveSheet, 3);
                // The worker is let finish before the tables close, whenever the export returned.
                ((Thread)typeof(Classes.Inner_Object.Data).GetField("m_Thread", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(civilities)).Join();

                Assert.Equal(new[] { "IDCAT|ID|NAME1", "CIVILITY|MR|Mister", "CIVILITY|MRS|Madam" }, rows);
            }
        }

        [Fact]
        public void A_user_table_export_that_fails_on_a_memo_column_reports_it_and_gives_Excel_back_its_screen_and_calculation()
        {
            using (var company = new Company(notes: true))
            {
                company.Obdalin.LoadFieldDefs();
                // Into the sheet as it is (clearing it would switch screen and calculation back on).
                company.Obdalin.Options.NewSheet = company.Obdalin.Options.ClearSheet = false;
                // Log is reached through the class name, so its Error is shared by every instance
                // and is emptied before the export.
                ObdalinObject64.Log.Error = "";

                // The engine reads a memo column as null, which the export cannot write.
                company.Obdalin.Tables.Civilities.Item("A,Z").ExportXL2("");

                Assert.NotEqual("", company.Obdalin.LastErrorMessage());
                // After the failure, screen updating and automatic calculation are back on.
                Assert.True(company.Excel.ScreenUpdating);
                Assert.Equal(Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationAutomatic, company.Excel.Calculation);
            }
        }

        /// <summary>
        /// The company's tables, read through a layer that waits a moment at each field, as the
        /// export's worker waits in each call to Excel in its own process.
        /// </summary>
        sealed class WaitingTables : Tools.DBClass_ADS
        {
            /// <summary>
            /// The wrapped table layer, to which every call below is passed.
            /// </summary>
            readonly Tools.DBClass_ADS m_Tables;
            public WaitingTables(Tools.DBClass_ADS tables) { m_Tables = tables; }
            public override void ActivateQuery(string queryname) => m_Tables.ActivateQuery(queryname);
            public override void MoveTop() => m_Tables.MoveTop();
            public override bool SelectionEof() => m_Tables.SelectionEof();
            public override void MoveNext() => m_Tables.MoveNext();
            /// <summary>
            /// Only GetFieldValue waits. Query activation and navigation are passed on unchanged.
            /// </summary>
            public override object GetFieldValue(string fieldname) { Thread.Sleep(50); return m_Tables.GetFieldValue(fieldname); }
        }

        [Fact]
        public void A_free_query_and_a_saved_query_are_written_the_second_into_the_named_workbook()
        {
            using (var company = new Company())
            {
                SqlClass sql = company.Obdalin.Sql;
                // Initialize comes before the first query. ExecuteSqlQuery2 returns 0 on success
                // and writes the header and rows to the active sheet.
                sql.Initialize();

                Assert.Equal(0, sql.ExecuteSqlQuery2("SELECT NUMBER, NAME1 FROM [ACF] WHERE NUMBER >= '6'"));
                Assert.Equal(new[] { "NUMBER|NAME1", "604000|Purchases", "700000|Sales" }, Company.Rows(company.ActiveSheet, 2));

                WbApiUtilities utilities = company.Obdalin.Utilities;
                // SaveNewQuery stores the statement under a name. SeekSelectedQuery returns it
                // padded, hence the Trim below.
                Assert.True(utilities.SaveNewQuery("CUSTOMERS", "SELECT NUMBER, NAME1 FROM [CSF] WHERE TYPE = '1'"));
                string output = Path.Combine(company.Install.Root, "Customers.xlsx");
                // An empty file is created at the output path before it is set as OutputFileName.
                // The result then lands in a workbook named after that file.
                File.WriteAllText(output, "");
                sql.OutputFileName = output;
                Assert.Equal(0, sql.ExecuteSqlQuery2(utilities.SeekSelectedQuery("CUSTOMERS").Trim()));
                Assert.Equal("Customers.xlsx", company.Excel.ActiveWorkbook.Name);
                Assert.Equal(new[] { "NUMBER|NAME1", "C001|Alpha SA", "C002|Beta SARL" }, Company.Rows(company.ActiveSheet, 2));
            }
        }

        [Fact]
        public void Each_appended_query_starts_right_below_the_last_one()
        {
            using (var company = new Company())
            {
                SqlClass sql = company.Obdalin.Sql;
                sql.Initialize();
                // In Append mode each result goes below the last one and the header is written
                // once. Three runs of the two-row query fill rows 2 to 7, and row 8 stays empty.
                sql.OverWriteFile = Mode.Append;

                for (int i = 0; i < 3; i++)
                    Assert.Equal(0, sql.ExecuteSqlQuery2("SELECT NUMBER FROM [ACF] WHERE NUMBER >= '6'"));

                var column = new string[8];
                for (int r = 1; r <= 8; r++) column[r - 1] = System.Convert.ToString(((Microsoft.Office.Interop.Excel.Range)company.ActiveSheet.Cells[r, 1]).Value2)?.Trim();
                Assert.Equal(new[] { "NUMBER", "604000", "700000", "604000", "700000", "604000", "700000", null }, column);
            }
        }

        [Fact]
        public void A_query_added_on_a_table_starts_on_its_own_first_record()
        {
            using (var company = new Company())
            {
                SqlClass sql = company.Obdalin.Sql;
                // ACT is first moved to its first record. AddQuery returns 2 here, and its
                // selection starts on its own first matching record, document 2, the first with
                // PERIOD above 03.
                sql.MoveAbsolutePos(1, "ACT");

                Assert.Equal(2, sql.AddQuery("ACT", "LATER", "GL", "PERIOD > '03'", 0, "", "", ""));
                Assert.Equal("2", sql.GetFieldValue("DOCNUMBER").ToString().Trim());
            }
        }
    }
}
