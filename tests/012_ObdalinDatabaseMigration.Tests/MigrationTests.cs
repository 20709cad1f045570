/*
 * Builds a DBF installation in a temporary folder through BrideVio on the "ADS" connection type.
 * It holds a users table whose SYSTEM row points at folder "alpha", the PARAM and ACF tables of
 * that folder with an index each, and an empty company.org in "org". It then starts a SqlServer on
 * a port of its own choosing. The test fills in the MigrationForm wizard through its controls. It
 * checks the files left on disk and the databases created on the server. Dispose stops the server
 * and deletes the whole folder.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Obdalin.Database.Migration.UserControls;
using Xunit;

namespace Obdalin.Database.Migration.Tests
{
    /// <summary>The wizard migrates a DBF company folder into SQL Server (the stand-in stubs/SqlServer) and ends on the summary.</summary>
    public class MigrationTests : IDisposable
    {
        /// <summary>
        /// The sa password the server is started with. It is reused on the wizard's SQL login page
        /// and for the test's own connection.
        /// </summary>
        const string SaPassword = "Mig!Sa2022";
        /// <summary>
        /// Reads the form assembly's Strings resources, so the expected message text matches what
        /// the wizard shows in English.
        /// </summary>
        static readonly ResourceManager Strings = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(MigrationForm).Assembly);
        // an installation under a path with capitals (the index files keep their case)
        readonly string dir = Path.Combine(Path.GetTempPath(), "012Mig_" + Guid.NewGuid().ToString("N"));
        readonly SqlServerStandIn.SqlServer server;

        public MigrationTests()
        {
            string folder = Path.Combine(dir, "alpha");
            Directory.CreateDirectory(Path.Combine(dir, "org"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(dir, "org", "company.org"), "");
            // users.dbf naming the folder, and the folder's PARAM and ACF tables, made through the engine on the Advantage client stand-in
            var db = new Obdalin.Database.BrideVio { TypeOfConnection = "ADS" };
            // Connect26, CreateTable and CreateIndex fill these handles by ref, and each returns 0
            // on success.
            int conn = 0, h = 0, idx = 0;
            Assert.Equal(0, db.Connect26(dir, 1, ref conn));
            // Each field is given as name, type and width, with fields separated by semicolons.
            Assert.Equal(0, db.CreateTable(conn, Path.Combine(dir, "users.dbf"), "users", 2, 1, 0, 2, 0, "NAME,C,15;CODESOC,C,15;PATH,C,254", ref h));
            db.AppendRecord(h);
            db.SetString(h, "NAME", "SYSTEM", 6);
            db.SetString(h, "CODESOC", "alpha", 5);
            // The absolute folder path. After migration the same row must hold this path behind a
            // "<SQL>" prefix.
            db.SetString(h, "PATH", folder, folder.Length);
            Assert.Equal(0, db.CreateTable(conn, Path.Combine(folder, "alpha_param.dbf"), "PARAM", 2, 1, 0, 2, 0, "ID,C,25;VALUE,C,60;VALUEEXT,C,60", ref h));
            // Indexing on ID also writes the alpha_param.cdx file that the backup zip is expected
            // to contain.
            Assert.Equal(0, db.CreateIndex(h, "", "ID", "ID", "", "", 0, ref idx));
            foreach (var param in new[] { new[] { "LEGISLATION", "BEL" }, new[] { "ASKINTRASTAT", "0" }, new[] { "ISSETPR", "0" }, new[] { "BOOKYEARCOUNT", "1" }, new[] { "BOOKYEAR1.SHORTLABEL", "2023" } })
            {
                db.AppendRecord(h);
                db.SetString(h, "ID", param[0], param[0].Length);
                db.SetString(h, "VALUE", param[1], param[1].Length);
            }
            Assert.Equal(0, db.CreateTable(conn, Path.Combine(folder, "alpha_acf.dbf"), "ACF", 2, 1, 0, 2, 0, "NUMBER,C,10;TYPE,C,1;NAME1,C,40", ref h));
            Assert.Equal(0, db.CreateIndex(h, "", "NUMBER", "NUMBER", "", "", 0, ref idx));
            // Two accounts that the test reads back from the migrated ACF table, in NUMBER order.
            foreach (var account in new[] { new[] { "400000", "Clients" }, new[] { "700000", "Ventes" } })
            {
                db.AppendRecord(h);
                db.SetString(h, "NUMBER", account[0], account[0].Length);
                db.SetString(h, "TYPE", "3", 1);
                db.SetString(h, "NAME1", account[1], account[1].Length);
            }
            // Closing the tables and the connection releases the files before the wizard opens
            // them.
            db.CloseAllTables();
            db.Disconnect(conn);
            server = new SqlServerStandIn.SqlServer(0, Path.Combine(dir, "sql"), SaPassword);
            server.Start();
        }

        public void Dispose()
        {
            // The server is disposed first because its data lives under dir, which is deleted
            // next.
            server.Dispose();
            Directory.Delete(dir, true);
        }

        [DisplayFact]
        public void Next_MigratesTheFolderAndEndsOnTheSummary()
        {
            string folder = Path.Combine(dir, "alpha");
            // Points the wizard at the users table and forces English, so the finish message
            // matches the "en" resource.
            using (var form = new MigrationForm(new[] { "usersfile=" + Path.Combine(dir, "users.dbf"), "norcmessage=true", "language=en" }))
            {
                form.Show();
                Button next = (Button)form.Controls.Find("buttonNext", true).Single();
                // the serial and the org folder typed on the first page
                foreach (var (box, text) in new[] { ("textBoxLicense", "12345678"), ("textORGFile", Path.Combine(dir, "org")) })
                {
                    Control typed = form.Controls.Find(box, true).Single();
                    typed.Focus();
                    typed.Text = text;
                    next.Focus();
                }
                // The first Next leaves the license page, select-all ticks every folder, and the
                // second Next opens the SQL connection page.
                next.PerformClick();
                ((Button)form.Controls.Find("btnselectall", true).Single()).PerformClick();
                next.PerformClick();
                var page = form.Controls.OfType<UC_SqlConnectionInfo>().Single();
                ((ComboBox)page.Controls.Find("ComboBoxAuthType", true).Single()).SelectedIndex = UC_SqlConnectionInfo.SQL_AUTH;
                page.Controls.Find("TextBoxServer", true).Single().Text = "127.0.0.1," + server.Port;
                page.Controls.Find("TextBoxUser", true).Single().Text = "sa";
                page.Controls.Find("TextBoxPassword", true).Single().Text = SaPassword;

                // The only dialog text expected during the run is the finish message.
                List<string> boxes = WizardTests.AnswerDialogs(() =>
                {
                    next.PerformClick();
                    var watch = Stopwatch.StartNew();
                    // Pumps the message loop until Next is enabled again or three minutes pass.
                    // The 20 ms sleep keeps the wait from spinning.
                    while (!next.Enabled && watch.Elapsed < TimeSpan.FromMinutes(3)) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                });
                Assert.Equal(new[] { Strings.GetString("msgMigrationFinish", new CultureInfo("en")) }, boxes);
                next.PerformClick();

                Assert.True(form.Controls.OfType<UC_Summary>().Single().Visible);
                Assert.True(File.Exists(Path.Combine(dir, "alpha", "folder.data")));   // the folder now points at its SQL database
                Assert.Single(Directory.GetFiles(Path.Combine(dir, "org"), "*.data"));    // and the org folder at the shared one
                // its tables and their indexes are zipped, then deleted
                Assert.Empty(Directory.GetFiles(Path.Combine(dir, "alpha"), "*.dbf").Concat(Directory.GetFiles(Path.Combine(dir, "alpha"), "*.cdx")));
                // The backup zip sits under BackupMigration. Names are sorted ordinally so the
                // check does not depend on the order of entries in the zip.
                using (var zip = System.IO.Compression.ZipFile.OpenRead(Directory.GetFiles(Path.Combine(dir, "alpha", "BackupMigration"), "*.zip").Single()))
                    Assert.Equal(new[] { "alpha_acf.cdx", "alpha_acf.dbf", "alpha_param.cdx", "alpha_param.dbf" }, zip.Entries.Select(x => x.FullName).OrderBy(x => x, StringComparer.Ordinal));
                using (var c = new SqlConnection("Data Source=127.0.0.1," + server.Port + ";User ID=sa;Password=" + SaPassword))
                {
                    c.Open();
                    var databases = new List<string>();
                    using (var r = new SqlCommand("SELECT name FROM sys.databases ORDER BY name", c).ExecuteReader())
                        while (r.Read()) databases.Add(r.GetString(0));
                    Assert.Contains("ObdalinClassicDB", databases);
                    // The folder's database name joins the folder name with the serial typed on
                    // the first page.
                    Assert.Contains("alpha_12345678", databases);   // the folder's database: folder name and serial
                    c.ChangeDatabase("alpha_12345678");
                    var accounts = new List<string>();
                    using (var r = new SqlCommand("SELECT NUMBER, NAME1 FROM ACF ORDER BY NUMBER", c).ExecuteReader())
                        while (r.Read()) accounts.Add(r.GetString(0).Trim() + " " + r.GetString(1).Trim());
                    Assert.Equal(new[] { "400000 Clients", "700000 Ventes" }, accounts);
                    // the users table keeps one SYSTEM row for the folder, now pointing at SQL
                    c.ChangeDatabase("ZALRINEX_LIC_12345678");
                    var rows = new List<string>();
                    using (var r = new SqlCommand("SELECT CODESOC, PATH FROM Users WHERE NAME = 'SYSTEM'", c).ExecuteReader())
                        while (r.Read()) rows.Add(r.GetString(0).Trim() + " " + r.GetString(1).Trim());
                    // The SYSTEM row keeps CODESOC "alpha", and its PATH is now "<SQL>" followed
                    // by the old folder path.
                    Assert.Equal(new[] { "alpha <SQL>" + folder }, rows);
                }
            }
        }
    }
}
