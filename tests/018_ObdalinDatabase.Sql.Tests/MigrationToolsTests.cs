using Obdalin.Database.Migration;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The migration's connection test (012 calls it): a 2022 server in mixed mode passes, a wrong password does not.</summary>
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
    }
}
