using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SolnoMex.Tools;
using Xunit;

namespace SolnoMex.Tests
{
    /// <summary>
    /// A DBF company DEMO (book year 2024) in an installation without a serial, opened in
    /// ObdalinObject64 as Excel's macros do, with the Excel stand-in handed in where the engine
    /// looks for the running Excel. Login and OpenDossier stop at their serial checks (which stay
    /// in force); the session then begins behind them: it sets the state the lines after each
    /// check would set and calls what runs after (OpenBookYear).
    /// </summary>
    sealed class Company : IDisposable
    {
        public readonly Installation Install = new Installation(withUsers: false);
        public readonly string Path;
        public readonly ObdalinObject64 Obdalin = new ObdalinObject64();
        public readonly Microsoft.Office.Interop.Excel.Application Excel = new Microsoft.Office.Interop.Excel.Application();

        /// <param name="notes">The user tables (TABLE) carry a memo column NOTE.</param>
        public Company(bool notes = false)
        {
            Path = System.IO.Path.Combine(Install.Folder, "data", "DEMO");
            Directory.CreateDirectory(Path);
            Installation.WriteDbf(System.IO.Path.Combine(Install.Folder, "users.dbf"),
                new[] { ("NAME", 'C', 15), ("CODESOC", 'C', 15), ("PASSWORD", 'C', 15), ("PATH", 'C', 80), ("LANGUAGE", 'C', 1) },
                new List<object[]> { new object[] { "SYSTEM", "DEMO", "", Path, "E" }, new object[] { "ANNA", "DEMO", "SECRET", "1".PadRight(40, '0'), "E" } });
            var code = ("CODE", 'C', 10); var name = ("NAME1", 'C', 40);
            // The book year's period labels, 8 characters each: opening, 12 months, closing.
            string perLib = string.Concat(Array.ConvertAll("Opening,January,February,March,April,May,June,July,August,Sept.,October,November,December,Year-end".Split(','), m => m.PadRight(8)));
            Table("PARAM", new[] { ("ID", 'C', 30), ("VALUE", 'C', 120) }, new List<object[]> {
                new object[] { "BOOKYEARCOUNT", "1" }, new object[] { "BOOKYEAR1.SHORTLABEL", "2024" }, new object[] { "BOOKYEAR1.PERIODCOUNT", "12" }, new object[] { "BOOKYEAR1.PERLIB", perLib },
                new object[] { "SOCNAME", "Demo Trading" }, new object[] { "SHORTNAME", "DEMO" }, new object[] { "ISANA", "1" },
                new object[] { "SigGlParamZoneCount", "1" }, new object[] { "SigGlParamZone1.Params", "NAME=ZONANA1,TIT1=Departments,LEN=5" } },
                ("ID", "UPPER(ID)"));
            // Keys: general accounts "3" + number, customers "1" and suppliers "2" + number.
            Table("ACF", new[] { ("TYPE", 'C', 1), ("NUMBER", 'C', 8), name, ("INVISIBLE", 'L', 1) }, new List<object[]> {
                new object[] { "3", "400000", "Customers", "F" }, new object[] { "3", "440000", "Suppliers", "F" },
                new object[] { "3", "604000", "Purchases", "F" }, new object[] { "3", "700000", "Sales", "F" } },
                ("GLNUMBER1", "TYPE+NUMBER"));
            Table("CSF", new[] { ("TYPE", 'C', 1), ("NUMBER", 'C', 10), name, ("INVISIBLE", 'L', 1) }, new List<object[]> {
                new object[] { "1", "C001", "Alpha SA", "F" }, new object[] { "1", "C002", "Beta SARL", "F" },
                new object[] { "2", "S001", "Gamma BV", "F" }, new object[] { "2", "S002", "Delta AG", "F" } },
                ("NUMBER", "TYPE+NUMBER"));
            Table("ACT", new[] { ("DOCTYPE", 'C', 1), ("DBKCODE", 'C', 6), ("DOCNUMBER", 'C', 8), ("ACCOUNTGL", 'C', 8), ("ACCOUNTRP", 'C', 10),
                                 ("BOOKYEAR", 'C', 1), ("PERIOD", 'C', 2), ("DATEDOC", 'D', 8), ("AMOUNTEUR", 'N', 15), ("ISMATCHED", 'L', 1) },
                new List<object[]> {
                    new object[] { "1", "VEN", "1", "400000", "C001", "1", "03", "20240315", "1210", "F" },
                    new object[] { "3", "VEN", "1", "700000", "", "1", "03", "20240315", "-1210", "F" },
                    new object[] { "1", "VEN", "2", "400000", "C002", "1", "04", "20240410", "500", "F" },
                    new object[] { "1", "VEN", "3", "400000", "C001", "1", "11", "20241120", "80", "F" } },
                ("GL", "ACCOUNTGL+BOOKYEAR+PERIOD"), ("GLCUSTSUPP", "DOCTYPE+ACCOUNTRP+BOOKYEAR+PERIOD"));
            Table("ANF", new[] { ("TYPE", 'C', 1), ("NUMBER", 'C', 10), name, ("CATEGORY", 'C', 10) }, new List<object[]> {
                new object[] { "1", "ADMIN", "Administration", "OVERHEAD" }, new object[] { "1", "SALES", "Sales office", "DIRECT" },
                new object[] { "2", "CAR1", "Delivery van", "FLEET" } },
                ("NUMBER", "TYPE+NUMBER"));
            // Analytical bookings, keyed section (padded to its length, 5) + book year + period.
            Table("ANT", new[] { ("NUMBER", 'C', 5), ("BOOKYEAR", 'C', 1), ("PERIOD", 'C', 2), ("AMOUNT", 'N', 15) }, new List<object[]> {
                new object[] { "ADMIN", "1", "03", "250" }, new object[] { "ADMIN", "1", "04", "-40" } },
                ("GLANA1", "NUMBER+BOOKYEAR+PERIOD"));
            var tableFields = new List<(string, char, int)> { ("IDCAT", 'C', 10), ("ID", 'C', 10), name };
            if (notes) tableFields.Add(("NOTE", 'M', 10));
            Table("TABLE", tableFields.ToArray(), new List<object[]> {
                new object[] { "CIVILITY", "MR", "Mister", "" }, new object[] { "CIVILITY", "MRS", "Madam", "" }, new object[] { "PAYCODE", "30D", "30 days", "" } },
                ("IDCAT", "IDCAT+ID"));
            Table("COUNTRY", new[] { ("ID", 'C', 3), name }, new List<object[]> { new object[] { "BE", "Belgium" }, new object[] { "LU", "Luxembourg" } }, ("ID", "ID"));
            foreach (string t in new[] { "ZIPCODE", "CURRENCY", "CODEVAT", "MEMO", "DBK_01", "ANMEMO" })
                Table(t, new[] { code, name }, new List<object[]>());

            Assert.Equal(InitializationReturnValue.Succeeded, Obdalin.Init());
            // The saved-query folder, as the workbook names it.
            Obdalin.setpath = Install.Folder;

            Assert.Equal(LoginReturnValue.CannotFoundSerial, Obdalin.Login("ANNA", "SECRET", "E"));
            LoginBehindCheck("ANNA", "SECRET");
            // OpenDossier checks the password and opens PARAM, then reads the serial: none, so it stops.
            Assert.Throws<ArgumentOutOfRangeException>(() => Obdalin.OpenDossier("DEMO"));
            // Before that, it looked for the running Excel (none to find here): Excel as it would
            // have found it, with one workbook open.
            Excel.Workbooks.Add();
            Set(Obdalin, "m_ExcelApp", Excel);
            Obdalin.Accounts.ExcelApp = Obdalin.Customers.ExcelApp = Obdalin.Suppliers.ExcelApp = Obdalin.Sql.ExcelApp = Excel;
            Obdalin.AnalyticalTrans.ExcelApp = Excel;
            OpenDossierBehindCheck();
            Assert.Equal(BookYearReturnValue.Succeeded, Obdalin.OpenBookYear("2024"));
        }

        /// <summary>Writes DEMO_name.DBF and builds its index tags (tag, key) into DEMO_name.CDX.</summary>
        void Table(string table, (string, char, int)[] fields, List<object[]> rows, params (string Tag, string Key)[] tags)
        {
            string file = System.IO.Path.Combine(Path, "DEMO_" + table + ".DBF");
            Installation.WriteDbf(file, fields, rows);
            if (tags.Length == 0) return;
            var db = new DBClass_ADS();
            db.Initialize(Path, "LOCAL");
            db.CurrentIniFile = new Ini { FileName = Install.IniPath };
            db.CurrentSocParam = new SocParam { PathName = Path, Name = "DEMO" };
            Assert.True(db.OpenFileExternal(table, file, "EXCLUSIVE", false, false, false));
            foreach (var tag in tags)
                Assert.True(db.CreateNewIndexes(new DBClass_ADS.IndexStructure(table, tag.Tag, System.IO.Path.ChangeExtension(file, ".CDX"), tag.Key, DBClass_ADS.IndexStructure.IndexType.idxNone)));
            db.FileClose(table);
        }

        /// <summary>What Login sets after its serial check: the user, the USERS table, the company list.</summary>
        void LoginBehindCheck(string user, string password)
        {
            var users = Obdalin.m_DBUsers;
            var u = new User { m_CurrentDBClass = users, Name = user, Password = password };
            Assert.True(users.OpenFileExternal("USERS", System.IO.Path.Combine(Install.Folder, "users.dbf"), "SHARED", false, false, true));
            users.ActivateAlias("USERS");
            users.USER = u;
            Obdalin.m_User = u;
            var companies = new Dossiers { m_currentDB = users, m_User = u, MainPath = Tools.Tools.GetObdalinPath(), LoginSucceeded = Obdalin.LoginSucceeded };
            companies.Init();
            Set(Obdalin, "m_Companies", companies);
            var analytical = new SocParamAnalytical { Param = Obdalin.Socparam, LoginSucceeded = Obdalin.LoginSucceeded };
            Set(Obdalin, "m_Analytical", analytical);
            Obdalin.AnalyticalTrans.SocParam = Obdalin.Socparam;
            Obdalin.AnalyticalTrans.ParamAna = analytical;
            Obdalin.Utilities.CurrentSocParam = Obdalin.Socparam;
            u.Language = u.GetLanguageOfCurrentUser(user);
            Set(Obdalin, "m_WbLanguage", u.Language);
        }

        /// <summary>
        /// What OpenDossier sets after its serial switch, in the state of the switch's "1" branch
        /// with a module list naming no module (so every module check refuses).
        /// </summary>
        void OpenDossierBehindCheck()
        {
            var socParam = Obdalin.Socparam; var db = Obdalin.m_DB; var param = Obdalin.Param;
            bool all = (bool)Get(Obdalin, "m_bIsAccessToAllAccounts");
            socParam.NEWVOUCHER = true; socParam.NEWMODULE_NUMBER = "";
            socParam.ObdalinIni = (Ini)Get(Obdalin, "m_ObdalinIni"); socParam.LoginSucceeded = Obdalin.LoginSucceeded;
            param.ShowArchivedBookyears = false; param.CurrentSocParam = socParam; param.LoginSucceeded = Obdalin.LoginSucceeded;
            if (!string.IsNullOrEmpty(db.MainPath)) param.MainPath = db.MainPath;
            param.FillCollectionOfBookyears();
            Obdalin.Sql.IsAccessToAllAccounts = all;
            var transactions = new List<AccountTransactions>();
            for (int type = 0; type < 3; type++)
                transactions.Add(new AccountTransactions { SocParam = socParam, CurrentDB = db, Param = param, Type = type, Genre = 2, ExcelApp = Excel, Options = Obdalin.Options, IsAccessToAllAccounts = all });
            Obdalin.AccountTrans = transactions[0]; Obdalin.CustomerTrans = transactions[1]; Obdalin.SupplierTrans = transactions[2];
            Obdalin.Accounts.IsAccessToAllAccounts = Obdalin.Customers.IsAccessToAllAccounts = Obdalin.Suppliers.IsAccessToAllAccounts = all;
            Obdalin.Tables = new SolnoMex.Tables { SocParam = socParam, CurrentDB = db, ExcelApp = Excel, Options = Obdalin.Options };
            Obdalin.Analytical.Param = socParam;
        }

        /// <summary>The values of a sheet's rows, trimmed, columns joined by "|".</summary>
        public static List<string> Rows(Microsoft.Office.Interop.Excel.Worksheet sheet, int columns)
        {
            var rows = new List<string>();
            for (int r = 1; r <= 60; r++)
            {
                var cells = new string[columns];
                for (int c = 1; c <= columns; c++) cells[c - 1] = Convert.ToString(((Microsoft.Office.Interop.Excel.Range)sheet.Cells[r, c]).Value2)?.Trim();
                if (Array.Exists(cells, v => !string.IsNullOrEmpty(v))) rows.Add(string.Join("|", cells));
            }
            return rows;
        }

        public Microsoft.Office.Interop.Excel.Worksheet ActiveSheet => (Microsoft.Office.Interop.Excel.Worksheet)Excel.ActiveSheet;

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static object Get(object o, string field) => o.GetType().GetField(field, Any).GetValue(o);
        static void Set(object o, string field, object value) => o.GetType().GetField(field, Any).SetValue(o, value);

        public void Dispose()
        {
            // The tables and cursors the session opened are closed, as the engine lists at most
            // 99 open tables and a later session's would drop out of that list.
            foreach (DBClass_ADS db in new[] { Obdalin.m_DB, Obdalin.m_DBUsers })
            {
                object bride = Get(Get(db, "m_Engine"), "mBrideVio");
                bride.GetType().GetMethod("CloseAllTables").Invoke(bride, null);
            }
            Install.Dispose();
        }
    }
}
