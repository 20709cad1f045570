using System.IO;
using Obdalin.Database;
using Obdalin.Database.Class;
using Obdalin.Database.Migration;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The migration's connection test (012 calls it): a 2022 server in mixed mode passes, a wrong password does not;
    /// the settings files it writes try their login on the server and read back with their own key.</summary>
    public class MigrationToolsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// A single fixture instance is shared by every test in the class.
        /// </summary>
        readonly ServerFixture fx;
        public MigrationToolsTests(ServerFixture fx) { this.fx = fx; }

        [Fact]
        public void CheckConnection_AcceptsA2022MixedModeServerAndRefusesAWrongPassword()
        {
            var tools = new Tools();
            // LastErrorMessage is passed as the assertion's message, so a failed connect shows its
            // reason.
            Assert.True(tools.checkConnection("127.0.0.1," + fx.Server.Port, "sa", ServerFixture.SaPassword), tools.LastErrorMessage);
            // LastErrorMessage is left empty after a successful check.
            Assert.Equal("", tools.LastErrorMessage);
            // The same Tools object is reused here: a wrong password returns false and keeps the
            // server's login error text.
            Assert.False(tools.checkConnection("127.0.0.1," + fx.Server.Port, "sa", "wrong"));
            Assert.Contains("Login failed", tools.LastErrorMessage);
        }

        [Fact]
        public void SettingsFiles_WithWindowsAuthentication_TryTheLoginOnTheServer()
        {
            // The server is written as address and port separated by a comma, the SqlClient form
            // for naming a TCP port.
            string dir = Path.Combine(fx.Folder, "WINAUTH"), server = "127.0.0.1," + fx.Server.Port;
            // This machine has no Windows login to give, so each writer reports the refused login.
            var org = new OrgXml();
            // The last flag is true and the user and password are empty, so the writer must report
            // the refused login through its message.
            Assert.False(org.InitializeOrgData(dir, server, "", "", true));
            Assert.NotEqual("", org.lastErrorMessage);
            var sql = new SqlXml();
            Assert.False(sql.InitializeOrgData(dir, server, "", "", true));
            Assert.NotEqual("", sql.lastErrorMessage);
            var users = new UsersXml();
            // UsersXml takes one more argument than the other two writers.
            Assert.False(users.InitializeUsersData(dir, server, "", "", true, "12345678"));
            Assert.NotEqual("", users.LastErrorMessage);
        }

        [Fact]
        public void SettingsFiles_WithTheirOwnKey_ReadBackWhatTheyWrite()
        {
            fx.MakeFolder("OWNKEY");                           // ObdalinClassicDB for the writers to find
            string dir = Path.Combine(fx.Folder, "OWNKEY"), server = "127.0.0.1," + fx.Server.Port;
            // The key is set before writing, and the reader built on the written file gets the
            // same key, so the check proves a round trip with a key the caller chose.
            var org = new OrgXml { encryptionKey = "org-own-key" };
            Assert.True(org.InitializeOrgData(dir, server, "sa", ServerFixture.SaPassword, false), org.lastErrorMessage);
            // The reader opens the file named by OrgXml.ORGDATA_FILE_NAME, and its connection
            // string must contain the login that was written.
            Assert.Contains("User ID=sa", new OrgXml(Path.Combine(dir, OrgXml.ORGDATA_FILE_NAME)) { encryptionKey = "org-own-key" }.GetConnectionString());
            var sql = new SqlXml { encryptionKey = "sql-own-key" };
            Assert.True(sql.InitializeOrgData(dir, server, "sa", ServerFixture.SaPassword, false), sql.lastErrorMessage);
            Assert.Contains("User ID=sa", new SqlXml(Path.Combine(dir, "sql.data")) { encryptionKey = "sql-own-key" }.GetConnectionString());
            var users = new UsersXml { encryptionKey = "users-own-key" };
            // CreateXmlUsersFile writes from a full connection string; InitializeUsersData then
            // writes the same file again, and both results are read back with the same key.
            Assert.True(users.CreateXmlUsersFile(dir, "Data Source=" + server + ";User ID=sa;Password=p", "12345678"), users.LastErrorMessage);
            Assert.Contains("User ID=sa", new UsersXml(Path.Combine(dir, "users.data")) { encryptionKey = "users-own-key" }.GetConnectionString());
            Assert.True(users.InitializeUsersData(dir, server, "sa", ServerFixture.SaPassword, false, "12345678"), users.LastErrorMessage);
            Assert.Contains("User ID=sa", new UsersXml(Path.Combine(dir, "users.data")) { encryptionKey = "users-own-key" }.GetConnectionString());
        }

        [Fact]
        public void SettingsFiles_ThatCannotBeWritten_AreReported()
        {
            fx.MakeFolder("NOWRITE");
            string dir = Path.Combine(fx.Folder, "NOWRITE"), server = "127.0.0.1," + fx.Server.Port;
            // Each of the three file names is taken by a directory, so none of the writers can
            // create its file.
            foreach (string name in new[] { OrgXml.ORGDATA_FILE_NAME, "sql.data", "users.data" })
                Directory.CreateDirectory(Path.Combine(dir, name));   // a folder in each file's place
            var org = new OrgXml();
            // Even with working credentials, each writer must return false and set its message.
            Assert.False(org.InitializeOrgData(dir, server, "sa", ServerFixture.SaPassword, false));
            Assert.NotEqual("", org.lastErrorMessage);
            var sql = new SqlXml();
            Assert.False(sql.InitializeOrgData(dir, server, "sa", ServerFixture.SaPassword, false));
            Assert.NotEqual("", sql.lastErrorMessage);
            var users = new UsersXml();
            Assert.False(users.InitializeUsersData(dir, server, "sa", ServerFixture.SaPassword, false, "12345678"));
            Assert.NotEqual("", users.LastErrorMessage);
        }
    }
}
