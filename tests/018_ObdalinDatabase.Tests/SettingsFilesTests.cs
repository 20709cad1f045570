/*
 * Writes and reads the .data settings files in a temporary folder per test instance. users.data is
 * created by UsersXml. org.data, sql.data and folder.data are built directly with XDocument, using
 * each class's own encryptionKey, then loaded, saved and reloaded to check the round trip.
 * folder.data is also changed through the host entry point AddFiscalYearInXml.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Obdalin.Database;
using Obdalin.Database.Class;
using Obdalin.Database.Class.SQL;
using Xunit;

namespace ObdalinDatabase.Tests
{
    /// <summary>
    /// The .data settings files. users.data is written by UsersXml itself; the writers of org.data,
    /// sql.data and folder.data first ask SQL Server (ObdalinClassicDB, @@SERVERNAME, PARAM), so those
    /// files are laid down here in the layout their writers produce and read back through the classes.
    /// </summary>
    public class SettingsFilesTests : IDisposable
    {
        /// <summary>
        /// The plaintext connection string that each file stores encrypted and that the readers
        /// must return unchanged.
        /// </summary>
        private const string Cs = "Data Source=127.0.0.1,1433;Initial Catalog=ObdalinClassicDB;User ID=sa;Password=Secret-1";
        /// <summary>
        /// A GUID-based name gives each test instance its own folder, so tests running in parallel
        /// do not share files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "018tests_" + Guid.NewGuid().ToString("N"));

        public SettingsFilesTests() { Directory.CreateDirectory(dir); }
        /// <summary>
        /// Deletes the folder recursively, including any files or subfolders a test created.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Builds the Database element shared by org.data and sql.data, with the encrypted
        /// connection string as an attribute.
        /// </summary>
        private static XElement Database(string encrypted) =>
            new XElement("Database", new XAttribute("servername", "SRV1"), new XAttribute("datasource", "127.0.0.1,1433"),
                new XAttribute("connectionString", encrypted));

        [Fact]
        public void UsersData_IsWrittenAndReadBack()
        {
            var users = new UsersXml();
            // Arguments are the target folder, the connection string and the eight-character
            // serial; the file is named users.data.
            Assert.True(users.CreateXmlUsersFile(dir, "Data Source=127.0.0.1,1433;User ID=sa;Password=Secret-1", "12345678"));

            // A fresh instance reads users.data from the folder and splits the stored connection
            // back into server, user, password and auth mode.
            Assert.True(new UsersXml().GetUsersServerInfo(dir, out string server, out string user, out string pwd, out bool winAuth));
            Assert.Equal(("127.0.0.1,1433", "sa", "Secret-1", false), (server, user, pwd, winAuth));
            // The licence database is named from the serial.
            Assert.Contains("Initial Catalog=ZALRINEX_LIC_12345678", new UsersXml(Path.Combine(dir, "users.data")).GetConnectionString());
        }

        [Fact]
        public void UsersData_ThatCannotBeWritten_IsReported()
        {
            // A directory with the file's name makes the write fail.
            Directory.CreateDirectory(Path.Combine(dir, "users.data"));   // a folder in the file's place
            var users = new UsersXml();
            Assert.False(users.CreateXmlUsersFile(dir, "Data Source=127.0.0.1,1433;User ID=sa;Password=Secret-1", "12345678"));
            Assert.NotEqual("", users.LastErrorMessage);
        }

        [Fact]
        public void UsersData_MissingFile_IsRefused()
        {
            // This constructor takes the file path. When the file is missing, validation fails and
            // every lookup returns empty or false.
            var users = new UsersXml(Path.Combine(dir, "users.data"));
            Assert.False(users.IsXmlValid());
            Assert.Equal("", users.GetConnectionString());
            Assert.False(users.GetUsersServerInfo(dir, out _, out _, out _, out _));
        }

        [Fact]
        public void OrgData_IsReadBackAndSaved()
        {
            string file = Path.Combine(dir, OrgXml.ORGDATA_FILE_NAME);
            // Encrypting with the class's own key lets OrgXml decrypt what it reads.
            new XDocument(new XElement("ObdalinOrg", Database(SQLTools.Encrypt(Cs, new OrgXml().encryptionKey, "<ENCRYPTION_SALT>")))).Save(file, SaveOptions.DisableFormatting);

            var org = new OrgXml(file);
            // Save rewrites the file, and reloading it checks that the saved form can still be
            // read.
            Assert.True(org.Save());
            org = new OrgXml(file);
            Assert.Equal(new[] { "SRV1" }, org.GetServersToArray());
            Assert.True(org.IsServerExist("SRV1"));
            Assert.True(org.IsDataSourceExist("127.0.0.1,1433"));
            Assert.True(org.GetSqlCredential("SRV1", out string user, out string pwd, out bool winAuth));
            Assert.Equal(("sa", "Secret-1", false), (user, pwd, winAuth));
            // An unknown server name gives false.
            Assert.False(org.GetSqlCredential("OTHER", out _, out _, out _));
            // Reads org.data from the folder and returns its datasource as the server.
            Assert.True(org.GetOrgServerInfo(dir, out string server, out _, out _, out _));
            Assert.Equal("127.0.0.1,1433", server);
        }

        [Fact]
        public void SqlData_IsReadBackAndSaved()
        {
            string file = Path.Combine(dir, "sql.data");
            new XDocument(new XElement("ObdalinSQL", Database(SQLTools.Encrypt(Cs, new SqlXml().encryptionKey, "<encryption-salt>")))).Save(file, SaveOptions.DisableFormatting);

            var sql = new SqlXml(file);
            Assert.True(sql.Save());
            sql = new SqlXml(file);
            // The stored connection string is decrypted back to Cs exactly.
            Assert.Equal(Cs, sql.GetConnectionString());
            Assert.Equal(new[] { "SRV1" }, sql.GetFolderServersToArray());
            Assert.True(sql.GetSqlServerInfo(dir, out string server, out string user, out string pwd, out bool winAuth));
            Assert.Equal(("127.0.0.1,1433", "sa", "Secret-1", false), (server, user, pwd, winAuth));
        }

        [Fact]
        public void FolderData_AddsFiscalYearAndReadsBack()
        {
            string file = Path.Combine(dir, "folder.data");
            new XDocument(new XElement("ObdalinFolder",
                new XElement("FiscalYears", new XAttribute("count", 1),
                    new XElement("year", new XAttribute("id", 1), new XAttribute("shortLabel", "2024"), new XAttribute("folder", "ACME"))),
                new XElement("Data", new XAttribute("shortName", "ACME"),
                    new XAttribute("connectionString", SQLTools.Encrypt(Cs, new FolderXml().encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER"))))).Save(file, SaveOptions.DisableFormatting);

            // The host's entry point: adds the year and saves folder.data.
            new ZALRINEXSqlUtils().AddFiscalYearInXml(dir, "2", "2025", "ACME_ARCH");

            var folder = new FolderXml(file);
            // The count goes from 1 to 2 with the new year.
            Assert.Equal(2, folder.GetFiscalYearCount());
            Assert.Equal(new[] { "2024", "2025" }, folder.GetNameOfFiscalYears());
            Assert.Equal("ACME_ARCH", folder.GetFiscalYearValue(2, "folder"));
            Assert.Equal("ACME", folder.GetFolderName());
            Assert.Equal(Cs, folder.GetConnectionString());
            // Saving adds a hash attribute on the root element.
            Assert.NotNull(XDocument.Load(file).Root.Attribute("hash"));

            // Same label: only the folder changes; nothing changed: nothing to save.
            Assert.True(folder.AddFiscalYearInXml("2", "2025", "OTHER"));
            // The folder differs from the stored one only in case, so the comparison ignores case
            // and nothing is saved.
            Assert.False(folder.AddFiscalYearInXml("2", "2025", "other"));
            Assert.Equal(2, folder.GetFiscalYearCount());
        }
    }
}
