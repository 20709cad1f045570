/*
 * Tests the migration wizard's start page. They feed it input from the command line, from registry
 * keys under the current user and the local machine, and from an Obdalin.ini file in a temporary
 * folder. AnswerDialogs runs an action and uses a timer on the message loop to close each message
 * box it opens, collecting the texts. Tests compare those texts and the control texts with the
 * localized resources. Registry tests note which keys existed beforehand and delete only what they
 * created, and parallel runs are turned off for the assembly. A second class, UsersDbfTests,
 * builds a users.dbf and checks the folder list on the next page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using Obdalin.Database.Migration;
using Obdalin.Database.Migration.Classes;
using Obdalin.Database.Migration.UserControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obdalin.Database.Migration.Tests
{
    /// <summary>Windows Forms needs an X display under Mono: these tests run under xvfb-run and are skipped without DISPLAY.</summary>
    public sealed class DisplayFactAttribute : FactAttribute
    {
        /// <summary>
        /// Setting Skip in the constructor makes xUnit report the test as skipped rather than
        /// failed when no display is set.
        /// </summary>
        public DisplayFactAttribute() { if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) Skip = "needs an X display (xvfb-run)"; }
    }

    public sealed class DisplayTheoryAttribute : TheoryAttribute
    {
        public DisplayTheoryAttribute() { if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) Skip = "needs an X display (xvfb-run)"; }
    }

    public class WizardTests : IDisposable
    {
        static readonly ResourceManager Strings = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(MigrationForm).Assembly);
        /// <summary>
        /// Culture defaults to English. Passing another name, such as "nl", reads that translation
        /// of the same key.
        /// </summary>
        static string Text(string key, string culture = "en") => Strings.GetString(key, new CultureInfo(culture));

        readonly string dir = Path.Combine(Path.GetTempPath(), "012tests_" + Guid.NewGuid().ToString("N"));

        public WizardTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "org"));
            // users.data is empty because the start page tests check only that the file exists and
            // what extension it has.
            File.WriteAllText(Path.Combine(dir, "users.data"), "");
            File.WriteAllText(Path.Combine(dir, "org", "company.org"), "");
        }

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>Runs the action while answering every message box it opens with OK; returns their texts.</summary>
        internal static List<string> AnswerDialogs(Action action)
        {
            var texts = new List<string>();
            // This is the Windows Forms timer, whose Tick runs on the UI thread. It still fires
            // while the action is blocked in a modal box, because that box runs its own message
            // loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied into an array first, because closing a box changes
                // Application.OpenForms while the loop is running.
                foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // A form with a private msgbox_text field is taken to be Mono's MessageBox. A
                    // CustomMessageBox gives its text through its first Label. Any other form,
                    // such as the wizard itself, is left alone by the continue.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);   // Mono's MessageBox form
                    if (text != null) texts.Add((string)text.GetValue(box));
                    else if (box is CustomMessageBox) texts.Add(box.Controls.OfType<Label>().First().Text);
                    else continue;
                    // Setting DialogResult on a modal form closes it, which lets the blocked
                    // action go on.
                    box.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            // The finally stops the timer even when the action throws, as it does when an
            // assertion inside it fails.
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Controls.Find searches nested controls, and Single throws when the name matches no
        /// control or more than one, so a renamed control fails loudly.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        [DisplayFact]
        public void Start_TakesTheCommandLineAndLanguage()
        {
            string users = Path.Combine(dir, "users.data"), org = Path.Combine(dir, "org");
            // The arguments mix forms on purpose: "-serial" followed by its value as a separate
            // token, a "--" prefix, plain key=value, and "TRUE" in upper case.
            using (var form = new MigrationForm(new[] { "language=fr", "-serial", "12345678", "usersfile=" + users, "--orgpath=" + org, "norcmessage=TRUE" }))
            {
                // Show goes through AnswerDialogs because showing the form can open the warning
                // box. Without it the test would block.
                List<string> boxes = AnswerDialogs(form.Show);

                Assert.Empty(boxes);   // norcmessage=true: no warning box
                Assert.Equal(Text("applicationTitle", "fr"), form.Text);
                Assert.NotEqual(Text("applicationTitle"), form.Text);
                Assert.Equal(Text("btnNext", "fr"), Find<Button>(form, "buttonNext").Text);
                Assert.Equal("Français", Find<ComboBox>(form, "comboLanguage").Text);
                // The start page is the only UserControl on the form before Next is pressed.
                var page = form.Controls.OfType<UC_MigrationStart>().Single();
                Assert.Equal("12345678", Find<TextBox>(page, "textBoxLicense").Text);
                Assert.Equal(users, Find<TextBox>(page, "textBoxUserFile").Text);
                Assert.Equal(org, Find<TextBox>(page, "textORGFile").Text);
                // all three came from the command line: the first page is locked
                Assert.False(Find<TextBox>(page, "textBoxLicense").Enabled);
            }
        }

        [DisplayFact]
        public void Start_ReadsRegistryAndObdalinIni()
        {
            string users = Path.Combine(dir, "users");
            Directory.CreateDirectory(users);
            File.WriteAllText(Path.Combine(users, "users.data"), "");
            // The ini file sits in dir, the folder that the registry MainPath below points to. It
            // names the users folder and the serial.
            File.WriteAllText(Path.Combine(dir, "Obdalin.ini"), "[Install]\nUserPath=" + users + "\nSerial=87654321\n");
            const string parent = @"SOFTWARE\VB and VBA Program Settings", root = parent + @"\Obdalin";
            // Cleanup depends on this flag: it removes the whole parent key only when the test
            // created that key.
            bool parentExisted = Registry.CurrentUser.OpenSubKey(parent) != null;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(root + @"\Installation")) key.SetValue("MainPath", dir);
                // The assertions expect LastLanguage "N" to select the Dutch (nl) texts.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(root + @"\Accounting")) key.SetValue("LastLanguage", "N");

                // With no arguments, the language, serial and users file must all come from the
                // registry and the ini file, and the warning box is not suppressed.
                using (var form = new MigrationForm(new string[0]))
                {
                    List<string> boxes = AnswerDialogs(form.Show);

                    // The warning uses the current UI culture, not the nl culture the registry
                    // picks for the rest of the form.
                    Assert.Equal(new[] { Text("RcMessage", CultureInfo.CurrentUICulture.Name) }, boxes);   // the warning before any page is used
                    Assert.Equal(Text("applicationTitle", "nl"), form.Text);
                    var page = form.Controls.OfType<UC_MigrationStart>().Single();
                    Assert.Equal("87654321", Find<TextBox>(page, "textBoxLicense").Text);
                    Assert.Equal(Path.Combine(users, "users.data"), Find<TextBox>(page, "textBoxUserFile").Text);
                    // The license box stays editable because nothing came from the command line.
                    Assert.True(Find<TextBox>(page, "textBoxLicense").Enabled);
                }
            }
            finally
            {
                // Passing false means a missing key raises no error.
                Registry.CurrentUser.DeleteSubKeyTree(parentExisted ? root : parent, false);
            }
        }

        [DisplayFact]
        public void Start_TakesAnAccountingKeyWithoutLastLanguage()
        {
            File.WriteAllText(Path.Combine(dir, "Obdalin.ini"), "[Install]\nUserPath=" + dir + "\nSerial=87654321\n");
            const string parent = @"SOFTWARE\VB and VBA Program Settings", root = parent + @"\Obdalin";
            bool parentExisted = Registry.CurrentUser.OpenSubKey(parent) != null;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(root + @"\Installation")) key.SetValue("MainPath", dir);
                // The Accounting key is created empty, with no LastLanguage value, and the start
                // page must still load.
                Registry.CurrentUser.CreateSubKey(root + @"\Accounting").Dispose();

                using (var form = new MigrationForm(new[] { "norcmessage=true", "language=en" }))
                {
                    form.Show();
                    Assert.Equal("87654321", Find<TextBox>(form.Controls.OfType<UC_MigrationStart>().Single(), "textBoxLicense").Text);
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(parentExisted ? root : parent, false);
            }
        }

        [DisplayFact]
        public void Start_ReadsTheMachineWideInstallKeyOfItsVersion()
        {
            File.WriteAllText(Path.Combine(dir, "Obdalin.ini"), "[Install]\nUserPath=" + dir + "\nSerial=87654321\n");
            // The key sits under WOW6432Node in the local machine hive, with a "9.0" version
            // subkey below it.
            const string parent = @"SOFTWARE\WOW6432Node", key = parent + @"\Obdalin\ObdaLin";
            bool parentExisted = Registry.LocalMachine.OpenSubKey(parent) != null, existed = Registry.LocalMachine.OpenSubKey(key) != null;
            try
            {
                using (RegistryKey version = Registry.LocalMachine.CreateSubKey(key + @"\9.0"))
                {
                    version.SetValue("ObdalinPath", dir);
                    // The assertions expect "F" to select the French title.
                    version.SetValue("InstallationLanguage", "F");
                }

                // Empty arguments let the registry's language stand, since nothing on the command
                // line overrides it.
                using (var form = new MigrationForm(new string[0]))   // no arguments: the registry language stands
                {
                    AnswerDialogs(form.Show);
                    Assert.Equal(Text("applicationTitle", "fr"), form.Text);
                    Assert.Equal("87654321", Find<TextBox>(form.Controls.OfType<UC_MigrationStart>().Single(), "textBoxLicense").Text);
                }
            }
            finally
            {
                // Cleanup removes as little as it can. If the ObdaLin key already existed, only
                // the 9.0 subkey goes. Otherwise, if the parent existed, the Obdalin key goes.
                // Otherwise the parent goes too.
                Registry.LocalMachine.DeleteSubKeyTree(existed ? key + @"\9.0" : parentExisted ? parent + @"\Obdalin" : parent, false);
            }
        }

        /// <summary>
        /// Each row breaks one input and expects exactly one error box. For example, "1234567" has
        /// seven digits and gives err_serialnot8digits. An org path of "" makes Path.Combine return
        /// dir itself, which exists but holds no .org file, so the error is err_orgfilenotfound
        /// rather than err_orgpathnotfound.
        /// </summary>
        [DisplayTheory]
        [InlineData("1234567", "users.data", "org", "err_serialnot8digits")]
        [InlineData("12AB5678", "users.data", "org", "err_serialnotnumeric")]
        [InlineData("", "users.data", "org", "err_serialnotfiled")]
        [InlineData("12345678", "missing.data", "org", "err_usersfilenotfound")]
        [InlineData("12345678", "org/company.org", "org", "err_badextensionusers")]
        [InlineData("12345678", "users.data", "", "err_orgfilenotfound")]
        [InlineData("12345678", "users.data", "nowhere", "err_orgpathnotfound")]
        public void Next_StaysOnTheFirstPageWithTheFirstFailingCheck(string serial, string usersFile, string orgPath, string expectedError)
        {
            using (var form = new MigrationForm(new[] { "serial=" + serial, "usersfile=" + Path.Combine(dir, usersFile), "orgpath=" + Path.Combine(dir, orgPath), "norcmessage=true", "language=en" }))
            {
                // The form is shown first. Only the Next click's boxes are collected and checked.
                AnswerDialogs(form.Show);

                List<string> boxes = AnswerDialogs(Find<Button>(form, "buttonNext").PerformClick);

                Assert.Equal(new[] { Text(expectedError) }, boxes);
                Assert.Single(form.Controls.OfType<UserControl>());   // page 1 was never built
                // The title stays in English because moving to the next page never happened.
                Assert.Equal(Text("applicationTitle"), form.Text);
            }
        }

        [DisplayFact]
        public void FirstPageChecks_PassAndAskForTheSharedDatabaseWithoutOrgData()
        {
            // The page is built straight from SharedProperties, so each check can be called on its
            // own without the form.
            var properties = new SharedProperties { Serial = "12345678", UsersFile = Path.Combine(dir, "users.data"), OrgPath = Path.Combine(dir, "org") };
            using (var page = new UC_MigrationStart(properties))
            {
                // The checks run inside AnswerDialogs so that any box a check opens is recorded
                // instead of blocking the test.
                List<string> boxes = AnswerDialogs(() =>
                {
                    Assert.True(page.TestUsersFile());
                    Assert.True(page.TestSerial());
                    Assert.True(page.TestOrgPath());
                    // NeedCreateGenericDB is true while org/org.data is missing. Creating that
                    // file below turns it false.
                    Assert.True(page.NeedCreateGenericDB());
                    Assert.True(page.CanCreateGenericDB());
                });

                Assert.Empty(boxes);
                Assert.False(File.Exists(Path.Combine(dir, "org", "testright.data")));   // the write probe is removed
                File.WriteAllText(Path.Combine(dir, "org", "org.data"), "");
                Assert.False(page.NeedCreateGenericDB());
            }
        }

        [DisplayFact]
        public void Summary_ShowsTheClosingTextInTheChosenLanguage()
        {
            // The culture comes from SharedProperties.CultureName, not from the thread's culture.
            using (var page = new UC_Summary(new SharedProperties { CultureName = "nl" }))
            {
                string shown = Find<Label>(page, "lblInformation").Text;
                Assert.Equal(Text("lblSummary", "nl"), shown);
                Assert.NotEqual(Text("lblSummary"), shown);
            }
        }
    }
}

namespace Obdalin.Database.Migration.Tests
{
    /// <summary>
    /// Builds a users.dbf with three SYSTEM rows and one ordinary user row. It then checks which
    /// company folders the wizard's second page lists, and when that list reloads.
    /// </summary>
    public class UsersDbfTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "012dbf_" + Guid.NewGuid().ToString("N"));

        public UsersDbfTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "org"));
            File.WriteAllText(Path.Combine(dir, "org", "company.org"), "");
            // org.data exists in this fixture, unlike in WizardTests.
            File.WriteAllText(Path.Combine(dir, "org", "org.data"), "");
            // users.dbf made through the engine (on the Advantage client stand-in): SYSTEM rows name the company folders.
            var db = new Obdalin.Database.BrideVio { TypeOfConnection = "ADS" };
            int conn = 0, h = 0;
            Assert.Equal(0, db.Connect26(dir, 1, ref conn));
            Assert.Equal(0, db.CreateTable(conn, Path.Combine(dir, "users.dbf"), "users", 2, 1, 0, 2, 0, "NAME,C,15;CODESOC,C,15;PATH,C,254", ref h));
            // BETA is written before ALPHA, and the user row "john" and the SQLCO row with a
            // "<SQL>" path sit among them. This checks both filtering and ordering.
            foreach (var (name, soc, path) in new[] { ("SYSTEM", "BETA", "/data/beta"), ("john", "ALPHA", ""), ("SYSTEM", "ALPHA", "/data/alpha"), ("SYSTEM", "SQLCO", "<SQL>server") })
            {
                db.AppendRecord(h);
                db.SetString(h, "NAME", name, name.Length);
                db.SetString(h, "CODESOC", soc, soc.Length);
                db.SetString(h, "PATH", path, path.Length);
            }
            db.CloseAllTables();
            db.Disconnect(conn);
        }

        public void Dispose() => Directory.Delete(dir, true);

        [DisplayFact]
        public void Next_ListsTheFoldersOfUsersDbf()
        {
            using (var form = new MigrationForm(new[] { "serial=12345678", "usersfile=" + Path.Combine(dir, "users.dbf"), "orgpath=" + Path.Combine(dir, "org"), "norcmessage=true", "language=en" }))
            {
                form.Show();
                ((Button)form.Controls.Find("buttonNext", true).Single()).PerformClick();

                var page = form.Controls.OfType<UC_GetUserData>().Single();
                var grid = (DataGridView)page.Controls.Find("dataGridView", true).Single();
                // Column 1 holds the company code and column 2 the path. The grid's empty new-row
                // placeholder is left out.
                var listed = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => r.Cells[1].Value + "=" + r.Cells[2].Value).ToArray();
                // SYSTEM rows only, not those already on SQL Server, in folder order.
                Assert.Equal(new[] { "ALPHA=/data/alpha", "BETA=/data/beta" }, listed);
            }
        }

        static string[] Listed(UC_GetUserData page) =>
            ((DataGridView)page.Controls.Find("dataGridView", true).Single()).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => r.Cells[1].Value + "=" + r.Cells[2].Value).ToArray();

        [DisplayFact]
        public void AnotherSerialOrUsersFile_ReloadsTheFolders()
        {
            // A second users.dbf in its own folder holds only GAMMA, so a reload shows up as a
            // different list.
            string other = Path.Combine(dir, "other");
            Directory.CreateDirectory(other);
            var db = new Obdalin.Database.BrideVio { TypeOfConnection = "ADS" };
            int conn = 0, h = 0;
            Assert.Equal(0, db.Connect26(other, 1, ref conn));
            Assert.Equal(0, db.CreateTable(conn, Path.Combine(other, "users.dbf"), "users", 2, 1, 0, 2, 0, "NAME,C,15;CODESOC,C,15;PATH,C,254", ref h));
            db.AppendRecord(h);
            db.SetString(h, "NAME", "SYSTEM", 6);
            db.SetString(h, "CODESOC", "GAMMA", 5);
            db.SetString(h, "PATH", "/data/gamma", 11);
            db.CloseAllTables();
            db.Disconnect(conn);
            var properties = new SharedProperties { Serial = "12345678", UsersFile = Path.Combine(dir, "users.dbf"), OrgPath = Path.Combine(dir, "org") };

            using (var page = new UC_GetUserData(properties))
            {
                // An empty handler is attached before the properties are changed below.
                page.UpdateDefaultData += delegate { };
                properties.MigrateUsers = true;   // as on Next from the first page: the box holds users.dbf exclusively
                properties.Serial = "87654321";
                // Changing the serial alone leaves the list as it was.
                Assert.Equal(new[] { "ALPHA=/data/alpha", "BETA=/data/beta" }, Listed(page));
                // No reload method is called: setting UsersFile on the shared properties is enough
                // for the page to list the other file's folders.
                properties.UsersFile = Path.Combine(other, "users.dbf");
                Assert.Equal(new[] { "GAMMA=/data/gamma" }, Listed(page));
            }
        }

        [DisplayFact]
        public void UsersDbfHeldExclusively_ListsNoFolders()
        {
            var db = new Obdalin.Database.BrideVio { TypeOfConnection = "ADS" };
            int conn = 0, h = 0;
            Assert.Equal(0, db.Connect26(dir, 1, ref conn));
            // The table is held open here for the whole time the page is being built.
            Assert.Equal(0, db.OpenTable(conn, Path.Combine(dir, "users.dbf"), "held", 1, 1, 0, 2, 1, ref h));   // exclusive, as the migrate-users box holds it
            try
            {
                var properties = new SharedProperties { Serial = "12345678", UsersFile = Path.Combine(dir, "users.dbf"), OrgPath = Path.Combine(dir, "org") };
                // The constructor runs on a worker task with a 10-second limit, so a read that
                // hangs fails the test instead of stalling the run.
                var load = System.Threading.Tasks.Task.Run(() => new UC_GetUserData(properties));
                Assert.True(load.Wait(10000), "reading the users table never ends");
                // using disposes the page once the list is checked.
                using (load.Result) Assert.Empty(Listed(load.Result));
            }
            finally
            {
                // The finally releases the held table even if an assertion failed.
                db.CloseAllTables();
                db.Disconnect(conn);
            }
        }
    }
}
