/*
 * Creates a company in DBF tables through BrideVio: parameters, third parties, VAT codes,
 * accounting entries, journals for two book years, and Intrastat document headers and lines for
 * one purchase. It then opens the company the way the declaration form does and generates arrival
 * or dispatch declarations, reading the rows back as the form's DataTable. The helpers must be
 * called in order: Open sets the shared properties and opens the database, then Generate picks a
 * regime and creates, loads and closes the declaration. The tests cover which entries are
 * declared, the default and per-document field values, how credit notes are treated with one or
 * two flows, and saving edited rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Obdalin.Database;
using Obdalin.Intrastat.Classes;
using Obdalin.Intrastat.Enumerators;
using Xunit;

namespace ObdalinIntrastat.Tests
{
    /// <summary>
    /// The declaration generated from a company folder made here (DBF tables through BrideVio's
    /// ADS mode on the Advantage client stand-in), read back as the declaration form shows it.
    /// </summary>
    public class IntrastatGeneratorTests : IDisposable
    {
        /// <summary>
        /// Every company table name starts with this code, for example TST_ACT.DBF.
        /// </summary>
        private const string Code = "TST";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "intrastat-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The setup helpers share this engine and the connection handle below, and the constructor
        /// disconnects before any test opens the company.
        /// </summary>
        private readonly BrideVio ads = new BrideVio { TypeOfConnection = "ADS" };
        private int conn;
        /// <summary>
        /// Open assigns this. Dispose uses ?. so that a test failing before Open does not also
        /// throw during cleanup.
        /// </summary>
        private SharedProperties properties;

        public IntrastatGeneratorTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "INTRASTAT"));
            Assert.Equal(0, ads.Connect26(dir, 1, ref conn));
            MakeCompany();
            ads.CloseAllTables();
            ads.Disconnect(conn);
        }

        public void Dispose()
        {
            // The declaration database is closed before the folder is deleted, since its tables
            // live inside it.
            properties?.database.wbDatabaseFolder.CloseAllTables();
            properties?.database.CloseDatabase();
            Directory.Delete(dir, true);
        }

        private int Table(string file, string fields, params (string tag, string expr)[] tags)
        {
            int h = 0, idx = 0;
            // The table's alias is its file name without extension, for example TST_CSF for
            // TST_CSF.DBF.
            Assert.Equal(0, ads.CreateTable(conn, Path.Combine(dir, file), Path.GetFileNameWithoutExtension(file).Replace("INTRASTAT/", ""), 4, 1, 0, 2, 0, fields, ref h));
            foreach (var (tag, expr) in tags)
                Assert.Equal(0, ads.CreateIndex(h, "", tag, expr, "", "", 0, ref idx));
            return h;
        }

        private void Row(int h, params object[] values)
        {
            Assert.Equal(0, ads.AppendRecord(h));
            // values alternate field name and value, so they are read two at a time.
            for (int i = 0; i < values.Length; i += 2)
            {
                string field = (string)values[i];
                // Only double, bool and string values match a case. An int such as 1000 would
                // write nothing, which is why amounts are written as 1000.0.
                switch (values[i + 1])
                {
                    case double d: Assert.Equal(0, ads.SetDouble(h, field, d)); break;
                    // Logical fields take 1 for true and 0 for false.
                    case bool b: Assert.Equal(0, ads.SetLogical(h, field, b ? 1 : 0)); break;
                    case string s: Assert.Equal(0, ads.SetString(h, field, s, s.Length)); break;
                }
            }
        }

        /// <summary>
        /// Book year 1 is 2021, 2 is 2022; both hold the same March entries. Journals: ACH purchases
        /// (type 0), NCA purchase credit notes (1), VEN sales (2), NCV sales credit notes (3).
        /// </summary>
        private void MakeCompany()
        {
            int param = Table(Code + "_PARAM.DBF", "ID,C,30;VALUE,C,100;VALUEEXT,C,100", ("ID", "ID"));
            Row(param, "ID", "BOOKYEARCOUNT", "VALUE", "2");
            Row(param, "ID", "BOOKYEAR1.PERDATE", "VALUE", "0101202131122021");
            Row(param, "ID", "BOOKYEAR2.PERDATE", "VALUE", "0101202231122022");

            // The index expression TYPE+NUMBER looks up a third party by type and number together.
            int csf = Table(Code + "_CSF.DBF", "TYPE,C,1;NUMBER,C,10;COUNTRY,C,2", ("NUMBER", "TYPE+NUMBER"));
            Row(csf, "TYPE", "2", "NUMBER", "FRSUP", "COUNTRY", "FR");
            Row(csf, "TYPE", "1", "NUMBER", "LUCUS", "COUNTRY", "LU");
            Row(csf, "TYPE", "1", "NUMBER", "USCUS", "COUNTRY", "US");

            int codevat = Table(Code + "_CODEVAT.DBF", "CODE,C,4;ISTAT,L,1", ("CODE", "CODE"));
            // ICG is flagged for Intrastat and ICS is not, which is what keeps entry 103 out.
            Row(codevat, "CODE", "ICG", "ISTAT", true);
            Row(codevat, "CODE", "ICS", "ISTAT", false);

            int act = Table(Code + "_ACT.DBF", "DBKID,C,4;BOOKYEAR,C,1;PERIOD,C,2;DBKCODE,C,6;DOCNUMBER,C,8;ACCOUNTRP,C,10;COMMENT,C,40;VATCODE,C,4;VATBASE,N,15,2",
                ("JNL", "DBKID+BOOKYEAR+PERIOD+DOCNUMBER"));
            // The header and line tables sit in the INTRASTAT subfolder, and their BOOKYEAR is two
            // characters ("01"), while the accounting table uses one ("1").
            int head = Table("INTRASTAT/" + Code + "_DOCHEAD.dbf", "BOOKYEAR,C,2;DBKCODE,C,6;DOCNUMBER,C,8;COUNTRY,C,2;EXPEDIT,C,1;DLVTERM,C,3;REGIO,C,1;TRANSACT,C,2;VATNUMBER,C,15");
            int det = Table("INTRASTAT/" + Code + "_DOCDET.dbf", "BOOKYEAR,C,2;DBKCODE,C,6;DOCNUMBER,C,8;STATID,C,8;WEIGHT,N,15,2;QTY,N,15,2;AMOUNT,N,15,2;ORIGIN,C,2");
            foreach (string year in new[] { "1", "2" })
            {
                // Each book year has its own journal table, for example TST_DBK_01.DBF, with the
                // same four journals.
                int dbk = Table(Code + "_DBK_0" + year + ".DBF", "DBKID,C,4;DBKCODE,C,6;DBKTYPE,C,1");
                Row(dbk, "DBKID", "0001", "DBKCODE", "ACH", "DBKTYPE", "0");
                Row(dbk, "DBKID", "0002", "DBKCODE", "NCA", "DBKTYPE", "1");
                Row(dbk, "DBKID", "0003", "DBKCODE", "VEN", "DBKTYPE", "2");
                Row(dbk, "DBKID", "0004", "DBKCODE", "NCV", "DBKTYPE", "3");

                // Purchase 101 from accounting only; purchase 102 has document lines; 103 is not an
                // Intrastat VAT code; 104 is in April.
                Row(act, "DBKID", "0001", "BOOKYEAR", year, "PERIOD", "03", "DBKCODE", "ACH", "DOCNUMBER", "101", "ACCOUNTRP", "FRSUP", "COMMENT", "Steel", "VATCODE", "ICG", "VATBASE", 1000.0);
                Row(act, "DBKID", "0001", "BOOKYEAR", year, "PERIOD", "03", "DBKCODE", "ACH", "DOCNUMBER", "102", "ACCOUNTRP", "FRSUP", "COMMENT", "Tools", "VATCODE", "ICG", "VATBASE", 500.0);
                Row(act, "DBKID", "0001", "BOOKYEAR", year, "PERIOD", "03", "DBKCODE", "ACH", "DOCNUMBER", "103", "ACCOUNTRP", "FRSUP", "COMMENT", "Services", "VATCODE", "ICS", "VATBASE", 300.0);
                Row(act, "DBKID", "0001", "BOOKYEAR", year, "PERIOD", "04", "DBKCODE", "ACH", "DOCNUMBER", "104", "ACCOUNTRP", "FRSUP", "COMMENT", "April", "VATCODE", "ICG", "VATBASE", 200.0);
                Row(act, "DBKID", "0002", "BOOKYEAR", year, "PERIOD", "03", "DBKCODE", "NCA", "DOCNUMBER", "201", "ACCOUNTRP", "FRSUP", "COMMENT", "Steel back", "VATCODE", "ICG", "VATBASE", 100.0);
                Row(act, "DBKID", "0003", "BOOKYEAR", year, "PERIOD", "03", "DBKCODE", "VEN", "DOCNUMBER", "301", "ACCOUNTRP", "LUCUS", "COMMENT", "Machines", "VATCODE", "ICG", "VATBASE", 2500.0);
                Row(act, "DBKID", "0003", "BOOKYEAR", year, "PERIOD", "03", "DBKCODE", "VEN", "DOCNUMBER", "302", "ACCOUNTRP", "USCUS", "COMMENT", "Export", "VATCODE", "ICG", "VATBASE", 700.0);
                Row(act, "DBKID", "0004", "BOOKYEAR", year, "PERIOD", "03", "DBKCODE", "NCV", "DOCNUMBER", "401", "ACCOUNTRP", "LUCUS", "COMMENT", "Machine back", "VATCODE", "ICG", "VATBASE", 250.0);

                // The document number is right-aligned in 8 characters, while the accounting entry
                // stores "102". The expected rows show that the two still match. EXPEDIT and
                // TRANSACT are left empty so the defaults apply.
                Row(head, "BOOKYEAR", "0" + year, "DBKCODE", "ACH", "DOCNUMBER", "     102", "COUNTRY", "DE", "EXPEDIT", "", "DLVTERM", "FCA", "REGIO", "2", "TRANSACT", "", "VATNUMBER", "DE123456789");
                // The first line's statistical code is the one Open adds to the code table, so
                // only this line gets a unit.
                Row(det, "BOOKYEAR", "0" + year, "DBKCODE", "ACH", "DOCNUMBER", "     102", "STATID", "82055100", "WEIGHT", 12.5, "QTY", 3.0, "AMOUNT", 300.0, "ORIGIN", "CN");
                Row(det, "BOOKYEAR", "0" + year, "DBKCODE", "ACH", "DOCNUMBER", "     102", "STATID", "82032000", "WEIGHT", 4.0, "QTY", 2.0, "AMOUNT", 200.0, "ORIGIN", "DE");
            }
        }

        /// <summary>What the declaration form does: opens the company and picks the period.</summary>
        private void Open(string legislation, string civilPeriod, int flowCount = 1)
        {
            // The book year is chosen from the end of the civil period, and the fiscal period is
            // that year plus "03". For "032022" this gives "0203" for both the start and the end.
            string year = civilPeriod.EndsWith("2021") ? "01" : "02";
            properties = new SharedProperties
            {
                CompagnyPath = dir, CompagnyCode = Code, Legislation = legislation, CivilPeriodTo = civilPeriod,
                FiscalPeriodFrom = year + "03", FiscalPeriodTo = year + "03", flowCount = flowCount,
                fret = 2, dlvTerm = 0, region = 0, transactionType = 0,
            };
            // The unit "p/st" is given for 82055100 only, so 82032000 ends up with an empty unit.
            properties.dtIntrastatCodes.Rows.Add("82055100", "p/st");
            // The database is built from these properties, and InitConnection must succeed before
            // ObdalinData, which also takes the properties, is created.
            properties.database = new WbDatabase(properties);
            Assert.True(properties.database.InitConnection());
            properties.obdalinData = new ObdalinData(properties);
        }

        /// <summary>Generates the declaration of a regime and loads it as the form shows it.</summary>
        private DataTable Generate(ComboItemEnum.RegimeEnum regime)
        {
            properties.regimeSelected = regime;
            var intrastat = new IntrastatData(properties);
            // The declaration is created, loaded and closed, and each step must return true. The
            // DataTable is returned after the close, so the rows stay readable without the table
            // open.
            Assert.True(intrastat.CreateIntrastatTableFromObdalin());
            Assert.True(intrastat.LoadIntrastat());
            Assert.True(intrastat.CloseIntrastatTable());
            Assert.True(File.Exists(intrastat.GetIntrastatPathFile()));
            return intrastat.dataTable;
        }

        /// <summary>
        /// This returns every row of a document number, since documents with goods lines give one
        /// row per line.
        /// </summary>
        private static DataRow[] Doc(DataTable t, string number) => t.Rows.Cast<DataRow>().Where(r => (string)r["NUMBER"] == number).ToArray();

        [Fact]
        public void Generate_DeclaresTheMonthsIntrastatEntries_FromDocumentsOrAccounting()
        {
            Open("BE", "032022");
            DataTable arrivals = Generate(ComboItemEnum.RegimeEnum.ARRIVAL);

            // 101 from accounting, 102's two goods lines from its documents, 201 the credit note;
            // 103 (not Intrastat), 104 (April) and the sales journals stay out.
            Assert.Equal(new[] { "101", "102", "102", "201" }, arrivals.Rows.Cast<DataRow>().Select(r => (string)r["NUMBER"]).OrderBy(n => n));

            DataRow acc = Doc(arrivals, "101").Single();
            Assert.Equal("ACH", acc["JNL"]);
            Assert.Equal("FR", acc["COUNTRY"]);
            Assert.Equal("FRSUP", acc["CUSTID"]);
            Assert.Equal("Steel", acc["LIB"]);
            // Amounts are compared as decimals, for example 1000m for the VATBASE entered as
            // 1000.0.
            Assert.Equal(1000m, acc["AMOUNT"]);
            Assert.Equal("3", acc["EXPEDIT"]);    // road: the third freight choice
            Assert.Equal("EXW", acc["DLVTERM"]);
            Assert.Equal("1", acc["REGIO"]);      // Flanders
            Assert.Equal("11", acc["TRANSACT"]);  // the first 2022 transaction nature
            Assert.Equal("", acc["STATID"]);

            // After sorting by STATID, lines[0] is 82032000 and lines[1] is 82055100, the coded
            // line with weight 12.5 and origin CN.
            DataRow[] lines = Doc(arrivals, "102").OrderBy(r => (string)r["STATID"]).ToArray();
            Assert.Equal(new[] { "82032000", "82055100" }, lines.Select(r => (string)r["STATID"]));
            Assert.All(lines, r => Assert.Equal("DE", r["COUNTRY"]));
            Assert.All(lines, r => Assert.Equal("FCA", r["DLVTERM"]));   // the document's own term
            Assert.All(lines, r => Assert.Equal("2", r["REGIO"]));
            Assert.All(lines, r => Assert.Equal("3", r["EXPEDIT"]));     // empty on the document: the default
            Assert.All(lines, r => Assert.Equal("11", r["TRANSACT"]));
            Assert.All(lines, r => Assert.Equal("DE123456789", r["VATNUMBER"]));
            Assert.Equal(12.5m, lines[1]["WEIGHT"]);
            Assert.Equal(300m, lines[1]["AMOUNT"]);
            Assert.Equal("CN", lines[1]["ORIGIN"]);
            Assert.Equal("p/st", lines[1]["UNIT"]);
            Assert.Equal("", lines[0]["UNIT"]);

            // With one flow a credit note is declared under 99600000.
            Assert.Equal("99600000", Doc(arrivals, "201").Single()["STATID"]);

            // A second Generate on the same Open switches to dispatches, which take the sales and
            // sales credit note journals.
            DataTable dispatches = Generate(ComboItemEnum.RegimeEnum.EXPEDITION);
            Assert.Equal(new[] { "301", "302", "401" }, dispatches.Rows.Cast<DataRow>().Select(r => (string)r["NUMBER"]).OrderBy(n => n));
            Assert.Equal("LU", Doc(dispatches, "301").Single()["COUNTRY"]);
            Assert.Equal("", Doc(dispatches, "302").Single()["COUNTRY"]);   // not an Intrastat country
            // The generated declaration file is written into the company's INTRASTAT folder.
            Assert.True(File.Exists(Path.Combine(dir, "INTRASTAT", "IS29032022.DBF")));
        }

        /// <summary>
        /// Each row gives a legislation and period, the expected width of the TRANSACT column, and
        /// the codes expected for a normal entry and for returned goods. The same legislation, BE,
        /// gives width 1 for book year 1 and width 2 for book year 2.
        /// </summary>
        [Theory]
        [InlineData("BE", "032021", 1, "1", "2")]
        [InlineData("BE", "032022", 2, "11", "21")]
        [InlineData("LU", "032021", 2, "11", "21")]
        public void Generate_WithTwoFlows_TurnsCreditNotesAround_InTheLegislationsTransactionCodes(string legislation, string period, int width, string sale, string returned)
        {
            Open(legislation, period, flowCount: 2);
            DataTable arrivals = Generate(ComboItemEnum.RegimeEnum.ARRIVAL);

            // Arrivals take purchases and the sales credit notes (goods coming back).
            Assert.Equal(new[] { "101", "102", "102", "401" }, arrivals.Rows.Cast<DataRow>().Select(r => (string)r["NUMBER"]).OrderBy(n => n));
            // The column width is read from the AdsSize extended property of the loaded DataTable.
            Assert.Equal(width, arrivals.Columns["TRANSACT"].ExtendedProperties["AdsSize"]);
            Assert.Equal(sale, Doc(arrivals, "101").Single()["TRANSACT"]);
            DataRow back = Doc(arrivals, "401").Single();
            Assert.Equal(returned, back["TRANSACT"]);
            // Returned goods keep an empty STATID here, where the one-flow case puts 99600000.
            Assert.Equal("", back["STATID"]);
            // The region is a Belgian field only.
            Assert.Equal(legislation == "BE" ? "1" : "", Doc(arrivals, "101").Single()["REGIO"]);
        }

        [Fact]
        public void SaveDataToTable_WritesTheEditedRowsBackToTheDeclaration()
        {
            Open("BE", "032022");
            properties.regimeSelected = ComboItemEnum.RegimeEnum.ARRIVAL;
            var intrastat = new IntrastatData(properties);
            Assert.True(intrastat.CreateIntrastatTableFromObdalin());
            Assert.True(intrastat.LoadIntrastat());
            // Row 0's weight is changed and row 1 is deleted. AcceptChanges then removes the
            // deleted row, leaving three of the four arrival rows.
            intrastat.dataTable.Rows[0]["WEIGHT"] = 42m;
            intrastat.dataTable.Rows[1].Delete();
            intrastat.dataTable.AcceptChanges();
            Assert.True(intrastat.modifiedValues);

            // Saving writes the edited table back and clears modifiedValues. Reloading then reads
            // three rows, with the edited weight of 42 in the first.
            Assert.True(intrastat.SaveDataToTable());
            Assert.False(intrastat.modifiedValues);
            Assert.True(intrastat.LoadIntrastat());
            Assert.Equal(3, intrastat.dataTable.Rows.Count);
            Assert.Equal(42m, intrastat.dataTable.Rows[0]["WEIGHT"]);
            Assert.True(intrastat.CloseIntrastatTable());
        }
    }
}
