/*
 * Lays out a throwaway installation of the accounting program under a fresh temporary folder for
 * the export tests, then removes it again. The constructor works in a fixed order. It first
 * creates the folders, the ini, the empty Obdalin.exe and the Org files copied from beside the
 * test assembly. Then, over one BrideVio ADS connection, it builds every DBF table with its rows
 * and index tags, and it writes the registry entries last. Table is the one helper all table steps
 * share: it turns a field list into a new table and appends the given rows. Dispose deletes both
 * registry keys and then the folder tree.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Obdalin.Database;
using Xunit;

namespace FAIA.Tests
{
    /// <summary>
    /// The accounting program's installation as the export finds it: the registry entries naming it,
    /// ObdaLin.ini (no serial: none is made here), users.dbf with company DEMO and DEMO's DBF tables
    /// (accounts, customers, suppliers, journals, VAT codes, entries), the placeholder Obdalin.exe and
    /// Resources\Org (balance file, chart of accounts). Removed on Dispose.
    /// </summary>
    sealed class Installation : IDisposable
    {
        // Above the versions other runs may leave: the engine takes the installation of the highest version.
        const string Version = "99.9";
        /// <summary>
        /// Per-user key that receives MainPath; Dispose deletes this same key tree, so the name
        /// must stay shared between the two.
        /// </summary>
        const string MainPathKey = @"Software\VB and VBA Program Settings\Obdalin\Installation";
        /// <summary>
        /// Root holds everything this fixture writes; Folder is the installation, Company the DEMO
        /// data folder inside it, and Output a sibling under Root that is created empty here.
        /// </summary>
        public readonly string Root, Folder, Company, Output;

        public Installation()
        {
            // Eight hex characters of a new GUID keep concurrent or repeated runs apart, giving
            // for example %TEMP%\faia-1a2b3c4d.
            Root = Path.Combine(Path.GetTempPath(), "faia-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Folder = Path.Combine(Root, "obdalin");
            Company = Path.Combine(Folder, "DEMO");
            Output = Path.Combine(Root, "out");
            // CreateDirectory also makes the missing parents, so this one call creates Root,
            // Folder and Company.
            Directory.CreateDirectory(Company);
            Directory.CreateDirectory(Output);
            Directory.CreateDirectory(Path.Combine(Folder, "Resources", "Org"));
            // The engine takes the drive root from windir, which Mono does not set.
            Environment.SetEnvironmentVariable("windir", Path.Combine(Root, "windows"));
            // Log_Path points at Root, so whatever the engine logs lands inside the tree that
            // Dispose deletes.
            File.WriteAllText(Path.Combine(Folder, "ObdaLin.ini"), "[Install]\r\n[OfficeApi]\r\nLog_Path=" + Root + "\r\n");
            // An empty file: the code only needs it to exist at this path.
            File.WriteAllText(Path.Combine(Folder, "Obdalin.exe"), "");
            // The Org files come from a Resources\Org folder next to the test assembly; File.Copy
            // would throw on an existing name, which cannot happen in this freshly created folder.
            string org = Path.Combine(Path.GetDirectoryName(typeof(Installation).Assembly.Location), "Resources", "Org");
            foreach (string file in Directory.GetFiles(org))
                File.Copy(file, Path.Combine(Folder, "Resources", "Org", Path.GetFileName(file)));

            // One connection rooted at Folder serves every CreateTable and OpenTable below; it is
            // closed only after the last index tag.
            var db = new BrideVio { TypeOfConnection = "ADS" };
            int conn = 0;
            // BrideVio calls report 0 on success; asserting each one makes the fixture stop at the
            // failing step instead of leaving a test to fail later on half-built data.
            Assert.Equal(0, db.Connect26(Folder, 1, ref conn));
            // The first user's PATH is the Company folder, which ties company DEMO to the folder
            // made here; both rows have the five fields in the declared order.
            Table(db, conn, Path.Combine(Folder, "users.dbf"), "NAME,C,15;CODESOC,C,15;PASSWORD,C,15;PATH,C,254;LANGUAGE,C,1",
                  new[] { "SYSTEM", "DEMO", "", Company, "E" }, new[] { "ANNA", "DEMO", "SECRET", "1".PadRight(40, '0'), "E" });
            // The chart of accounts is itself a DBF; its numbers 6 and 7 are the values DEMO_ACF's
            // REFPCN column refers to.
            Table(db, conn, Path.Combine(Folder, "Resources", "Org", "ACF_LUX_2020.org"), "NUMBER,C,10;NAME,C,60",
                  new[] { "6", "Charges" }, new[] { "7", "Income" });

            // Company DEMO: book years 2024 and 2025 (PERDATE: the opening, the start of each of its 12 periods, the end);
            // the entries of both years and both journals lie interleaved in ACT, the first one in the second journal.
            Table(db, conn, Path.Combine(Company, "DEMO_PARAM.DBF"), "ID,C,30;VALUE,C,254;VALUEEXT,C,254",
                  new[] { "BOOKYEARCOUNT", "2", "" }, new[] { "BOOKYEAR1.SHORTLABEL", "2024", "" }, new[] { "BOOKYEAR1.PERIODCOUNT", "12", "" },
                  new[] { "BOOKYEAR1.PERDATE", "01012024" + string.Concat(Enumerable.Range(1, 12).Select(m => "01" + m.ToString("00") + "2024")) + "31122024", "" },
                  new[] { "BOOKYEAR2.SHORTLABEL", "2025", "" }, new[] { "BOOKYEAR2.PERIODCOUNT", "12", "" },
                  new[] { "BOOKYEAR2.PERDATE", "01012025" + string.Concat(Enumerable.Range(1, 12).Select(m => "01" + m.ToString("00") + "2025")) + "31122025", "" },
                  new[] { "SOCNAME", "Demo Trading SA", "" }, new[] { "SHORTNAME", "DEMO", "" }, new[] { "SocCountry", "LUX", "" }, new[] { "LEGISLATION", "LUX", "" });
            // Four accounts, two with REFPCN 6 and two with 7; purchases and sales carry V17, the
            // code DEMO_CODEVAT defines.
            Table(db, conn, Path.Combine(Company, "DEMO_ACF.DBF"), "NUMBER,C,10;NAME11,C,40;TYPE,C,1;ISINBY1,L,1;ISINBY2,L,1;REFPCN,C,10;VATCODE,C,5;ISLOCKED,L,1",
                  new[] { "400000", "Customers", "3", "T", "T", "6", "", "F" }, new[] { "440000", "Suppliers", "3", "T", "T", "6", "", "F" },
                  new[] { "604000", "Purchases", "3", "T", "T", "6", "V17", "F" }, new[] { "700000", "Sales", "3", "T", "T", "7", "V17", "F" });
            // TYPE 1 rows are the customers C001 and C002 and the TYPE 2 row is supplier S001;
            // these numbers reappear as ACCOUNTRP in DEMO_ACT.
            Table(db, conn, Path.Combine(Company, "DEMO_CSF.DBF"), "TYPE,C,1;NUMBER,C,10;NAME1,C,40;VATNUMBER,C,20;COUNTRY,C,3",
                  new[] { "1", "C001", "Client Alpha", "LU12345613", "LU" }, new[] { "1", "C002", "Client Beta", "LU15027442", "LU" },
                  new[] { "2", "S001", "Supplier Gamma", "BE0123456749", "BE" });
            // One journal table per book year, DEMO_DBK_01 and DEMO_DBK_02, each holding the same
            // VEN and ACH rows.
            foreach (string year in new[] { "01", "02" })
                Table(db, conn, Path.Combine(Company, "DEMO_DBK_" + year + ".DBF"), "DBKID,C,6;DBKDESC,C,40;DBKTYPE,C,1;DBKTYPE2,C,1",
                      new[] { "VEN", "Sales journal", "2", "" }, new[] { "ACH", "Purchase journal", "1", "" });
            // RATE is numeric but is written as text like every column, because Table fills each
            // field through SetString.
            Table(db, conn, Path.Combine(Company, "DEMO_CODEVAT.DBF"), "CODE,C,5;DESC1,C,40;RATE,N,6,2",
                  new[] { "V17", "VAT 17%", "17" }, new[] { "V3", "VAT 3%", "3" });
            // Each document is two lines that sum to zero, for example Invoice 1 is 1170.00 on
            // 400000 and -1170.00 on 700000. BOOKYEAR 1 or 2 selects BOOKYEAR1 or BOOKYEAR2 in
            // DEMO_PARAM, and DATEDOC is written as yyyyMMdd.
            Table(db, conn, Path.Combine(Company, "DEMO_ACT.DBF"),
                  "DOCTYPE,C,1;DBKCODE,C,6;DBKTYPE,C,1;DOCNUMBER,C,8;DOCORDER,C,3;ACCOUNTGL,C,10;ACCOUNTRP,C,10;BOOKYEAR,C,1;PERIOD,C,2;DATEDOC,D,8;AMOUNTEUR,N,15,2;VATCODE,C,5;COMMENT,C,40",
                  new[] { "1", "ACH", "1", "2", "001", "440000", "S001", "2", "02", "20250210", "-234.00", "", "Purchase 2" },
                  new[] { "2", "VEN", "2", "1", "001", "400000", "C001", "1", "03", "20240315", "1170.00", "", "Invoice 1" },
                  new[] { "2", "VEN", "2", "1", "002", "700000", "", "1", "03", "20240315", "-1170.00", "V17", "Invoice 1" },
                  new[] { "1", "ACH", "1", "1", "001", "440000", "S001", "1", "04", "20240410", "-585.00", "", "Purchase 1" },
                  new[] { "1", "ACH", "1", "1", "002", "604000", "", "1", "04", "20240410", "585.00", "V17", "Purchase 1" },
                  new[] { "2", "VEN", "2", "2", "001", "400000", "C002", "2", "03", "20250320", "351.00", "", "Invoice 2" },
                  new[] { "1", "ACH", "1", "2", "002", "604000", "", "2", "02", "20250210", "234.00", "V17", "Purchase 2" },
                  new[] { "2", "VEN", "2", "2", "002", "700000", "", "2", "03", "20250320", "-351.00", "V17", "Invoice 2" });
            // These tables have no rows; they are created so that each exists and can take its tag
            // in the loop below.
            foreach (string name in new[] { "ZIPCODE", "CURRENCY", "TABLE", "COUNTRY", "MEMO" })
                Table(db, conn, Path.Combine(Company, "DEMO_" + name + ".DBF"), "CODE,C,10;NAME1,C,40");
            // The structural indexes (.CDX beside each table) of the tags the engine and the export use.
            foreach (string[] tag in new[] { new[] { "PARAM", "ID", "UPPER(ID)" }, new[] { "ACF", "GLNUMBER1", "TYPE+NUMBER" }, new[] { "CSF", "NUMBER", "TYPE+NUMBER" },
                                             new[] { "ACT", "ACCOUNTGL", "ACCOUNTGL+DTOS(DATEDOC)" }, new[] { "DBK_01", "ID", "DBKTYPE" }, new[] { "DBK_02", "ID", "DBKTYPE" },new[] { "CODEVAT", "CODE", "CODE" },
                                             new[] { "ZIPCODE", "CODE", "CODE" }, new[] { "CURRENCY", "CODE", "CODE" }, new[] { "TABLE", "CODE", "CODE" },
                                             new[] { "COUNTRY", "CODE", "CODE" }, new[] { "MEMO", "CODE", "CODE" } })
            {
                // h receives the table handle; index receives a handle that nothing here reads.
                int h = 0, index = 0;
                // The table is opened with tag[0] as its alias. tag[1] names the index tag and
                // tag[2] is its key; for example ACT gets ACCOUNTGL, keyed on the account followed
                // by DTOS(DATEDOC).
                Assert.Equal(0, db.OpenTable(conn, Path.Combine(Company, "DEMO_" + tag[0] + ".DBF"), tag[0], 2, 1, 0, 0, 0, ref h));
                Assert.Equal(0, db.CreateIndex(h, "", tag[1], tag[2], "", "", 0, ref index));
                // Each table is closed right after its tag, so at most one table is open at a time
                // on the connection.
                Assert.Equal(0, db.CloseTable(h));
            }
            // Disconnect runs only once every table has been created, filled and indexed.
            db.Disconnect(conn);
            // The engine opens it as USERS.dbf (one file on Windows, whose names ignore letter case).
            File.Copy(Path.Combine(Folder, "users.dbf"), Path.Combine(Folder, "USERS.dbf"));

            // The version is part of the key path; the value ends in a backslash, and the per-user
            // MainPath below has the same form.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Obdalin\Obdalin\" + Version))
                key.SetValue("ObdalinPath", Folder + "\\");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(MainPathKey))
                key.SetValue("MainPath", Folder + "\\");
        }

        static void Table(BrideVio db, int conn, string path, string fields, params string[][] rows)
        {
            int h = 0;
            // The alias is the file name without its extension, for example DEMO_ACT for
            // DEMO_ACT.DBF.
            Assert.Equal(0, db.CreateTable(conn, path, Path.GetFileNameWithoutExtension(path), 2, 1, 0, 2, 0, fields, ref h));
            // For example "CODE,C,5;DESC1,C,40;RATE,N,6,2" gives the names CODE, DESC1 and RATE.
            string[] names = Array.ConvertAll(fields.Split(';'), f => f.Split(',')[0]);
            foreach (string[] row in rows)
            {
                // AppendRecord adds the blank record that the SetString calls then fill; the
                // record is unlocked before the next one is appended.
                Assert.Equal(0, db.AppendRecord(h));
                for (int i = 0; i < names.Length; i++)
                    Assert.Equal(0, db.SetString(h, names[i], row[i], row[i].Length));
                db.UnlockRecord(h, 0);
            }
            Assert.Equal(0, db.CloseTable(h));
        }

        /// <summary>
        /// DeleteSubKeyTree with false does not throw when a key is already gone, and an
        /// IOException on the folder is swallowed, so Dispose does not throw on these failures.
        /// </summary>
        public void Dispose()
        {
            // The registry keys go before the folder, so even when the folder cannot be deleted,
            // no key still names it.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Obdalin\Obdalin\" + Version, false);
            Registry.CurrentUser.DeleteSubKeyTree(MainPathKey, false);
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
