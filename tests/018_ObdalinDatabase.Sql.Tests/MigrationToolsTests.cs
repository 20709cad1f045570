using System.IO;
using Obdalin.Database;
using Obdalin.Database.Class;
using Obdalin.Database.Migration;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The migration's connection test (012 calls it): a 2022 server in mixed mode passes, a wrong password does not;
    /// the settings files it writes try their login on the server.</summary>
    public class MigrationToolsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fx;
        public MigrationToolsTests(ServerFixture fx) { this.fx = fx; }

        [Fact]
        public void CheckConnection_AcceptsA2022MixedModeServerAndRefusesAWrongPassword()
        {
            var tools = new Tools();
            Assert.True(tools.checkConnection("127.0.0.1," + fx.Server.Port, "sa", ServerFixture.SaPassword), tools.LastErrorMessage);
            Assert.Equal("", tools.LastErrorMessage);
            Assert.False(tools.checkConnection("127.0.0.1," + fx.Server.Port, "sa", "wrong"));
            Assert.Contains("Login failed", tools.LastErrorMessage);
        }

        [Fact]
        public void SettingsFiles_WithWindowsAuthentication_TryTheLoginOnTheServer()
        {
            string dir = Path.Combine(fx.Folder, "WINAUTH"), server = "127.0.0.1," + fx.Server.Port;
            // This machine has no Windows login to give, so each writer reports the refused login.
            var org = new OrgXml();
            Assert.False(org.InitializeOrgData(dir, server, "", "", true));
            Assert.NotEqual("", org.lastErrorMessage);
            var sql = new SqlXml();
            Assert.False(sql.InitializeOrgData(dir, server, "", "", true));
            Assert.NotEqual("", sql.lastErrorMessage);
            var users = new UsersXml();
            Assert.False(users.InitializeUsersData(dir, server, "", "", true, "12345678"));
            Assert.NotEqual("", users.LastErrorMessage);
        }
    }
}
