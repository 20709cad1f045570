/*
 * Builds a temporary folder with an empty organisation file and a users.dbf holding one SYSTEM
 * row, starts a SQL Server instance whose data lives under that folder, and points the wizard's
 * SQL connection page at it. The first test moves through the real form with Next, select-all and
 * Next, then presses the test button twice and compares the message box texts with the localized
 * resources. The second test builds the page alone from shared properties and checks the
 * connection builder it returns. Dispose stops the server before it removes the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Obdalin.Database.Migration.UserControls;
using Xunit;

namespace Obdalin.Database.Migration.Tests
{
    /// <summary>The wizard's SQL page tests the connection it is given, on the SQL Server stand-in (stubs/SqlServer).</summary>
    public class SqlConnectionPageTests : IDisposable
    {
        const string SaPassword = "Wiz!Sa2022";
        /// <summary>
        /// Expected texts are looked up in the form assembly's own resources, so the assertions
        /// follow the translations rather than fixed English.
        /// </summary>
        static readonly ResourceManager Strings = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(MigrationForm).Assembly);
        /// <summary>
        /// The GUID suffix gives each test instance its own folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "012sql_" + Guid.NewGuid().ToString("N"));
        readonly SqlServerStandIn.SqlServer server;

        public SqlConnectionPageTests()
        {
            // An org folder holding a .org file is what the first page's organisation-path checks
            // look for.
            Directory.CreateDirectory(Path.Combine(dir, "org"));
            File.WriteAllText(Path.Combine(dir, "org", "company.org"), "");
            // users.dbf with one company folder, made through the engine on the Advantage client stand-in
            var db = new Obdalin.Database.BrideVio { TypeOfConnection = "ADS" };
            int conn = 0, h = 0;
            Assert.Equal(0, db.Connect26(dir, 1, ref conn));
            // The field list defines NAME and CODESOC as 15-character fields and PATH as a
            // 254-character field, the shape the wizard reads.
            Assert.Equal(0, db.CreateTable(conn, Path.Combine(dir, "users.dbf"), "users", 2, 1, 0, 2, 0, "NAME,C,15;CODESOC,C,15;PATH,C,254", ref h));
            db.AppendRecord(h);
            // SetString takes an explicit length, equal here to the text's length, for example 6
            // for SYSTEM.
            db.SetString(h, "NAME", "SYSTEM", 6);
            db.SetString(h, "CODESOC", "ALPHA", 5);
            db.SetString(h, "PATH", "/data/alpha", 11);
            // The tables are closed and the connection dropped before any form opens, so the
            // wizard can open users.dbf itself.
            db.CloseAllTables();
            db.Disconnect(conn);
            // The tests never use a fixed port: they read the listening port from server.Port
            // afterwards.
            server = new SqlServerStandIn.SqlServer(0, Path.Combine(dir, "sql"), SaPassword);
            server.Start();
        }

        public void Dispose()
        {
            // The server goes first because its files sit under dir/sql, which the next line
            // deletes.
            server.Dispose();
            Directory.Delete(dir, true);
        }

        [DisplayFact]
        public void TestButton_ReportsTheConnectionResult()
        {
            using (var form = new MigrationForm(new[] { "serial=12345678", "usersfile=" + Path.Combine(dir, "users.dbf"), "orgpath=" + Path.Combine(dir, "org"), "norcmessage=true", "language=en" }))
            {
                form.Show();
                // The same Next button is pressed again after select-all, and that second press
                // reaches the SQL page.
                Button next = (Button)form.Controls.Find("buttonNext", true).Single();
                next.PerformClick();
                ((Button)form.Controls.Find("btnselectall", true).Single()).PerformClick();
                next.PerformClick();

                var page = form.Controls.OfType<UC_SqlConnectionInfo>().Single();
                ((ComboBox)page.Controls.Find("ComboBoxAuthType", true).Single()).SelectedIndex = UC_SqlConnectionInfo.SQL_AUTH;
                // The "host,port" form is how a SQL Server data source names a non-default port.
                page.Controls.Find("TextBoxServer", true).Single().Text = "127.0.0.1," + server.Port;
                page.Controls.Find("TextBoxUser", true).Single().Text = "sa";
                var password = page.Controls.Find("TextBoxPassword", true).Single();
                Button test = (Button)page.Controls.Find("BtnTestSql", true).Single();

                // Both presses use the same page and server and change only the password, so any
                // difference in outcome comes from the login alone.
                password.Text = SaPassword;
                List<string> ok = WizardTests.AnswerDialogs(test.PerformClick);
                password.Text = "wrong";
                List<string> refused = WizardTests.AnswerDialogs(test.PerformClick);

                // Exactly one box is expected on success, holding the connectionOK text and
                // nothing else.
                Assert.Equal(new[] { Strings.GetString("connectionOK", new CultureInfo("en")) }, ok);
                Assert.Single(refused);
                // A refusal is shown as the connectionFailed text, then " : ", then the server's
                // own error message.
                Assert.StartsWith(Strings.GetString("connectionFailed", new CultureInfo("en")) + " : ", refused[0]);
                Assert.Contains("Login failed for user 'sa'", refused[0]);
            }
        }

        [DisplayFact]
        public void WindowsAuthentication_DropsTheSqlCredentials()
        {
            // The connection string starts out carrying SQL credentials, so the assertions can
            // show that Windows authentication removes them.
            var properties = new Obdalin.Database.Migration.Classes.SharedProperties { ConnectionString = "Data Source=127.0.0.1," + server.Port + ";User ID=sa;Password=" + SaPassword };
            using (var page = new UC_SqlConnectionInfo(properties))
            {
                ((ComboBox)page.Controls.Find("ComboBoxAuthType", true).Single()).SelectedIndex = UC_SqlConnectionInfo.WIN_AUTH;

                // The builder is taken straight from the page, with no dialog and no connection
                // attempt.
                var builder = page.GetConnectionBuilder();
                Assert.True(builder.IntegratedSecurity);
                Assert.Equal("", builder.UserID);
                Assert.Equal("", builder.Password);
            }
        }
    }
}
