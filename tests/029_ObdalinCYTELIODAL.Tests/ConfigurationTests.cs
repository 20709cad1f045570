/*
 * Checks how the DAL reads its obdalinTDAL configuration and parses connection strings. The
 * engine's static Connection and ConnectionOM follow the entry that setup selects. A section
 * survives a Serialize and Deserialize round trip. Two FromString parsers map the Server, Initial
 * Catalog, User Id, Password and Integrated Security keys onto a ConnectionOM. The tests belong to
 * the "DALEngine" collection, so xUnit does not run them in parallel with other tests that read
 * the same engine statics.
 */
using System;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Xunit;

namespace Obdalin.CYTELIO.DAL.Tests
{
    /// <summary>
    /// The obdalinTDAL section (App.config of this test assembly) and the connection string parser.
    /// </summary>
    [Collection("DALEngine")]
    public class ConfigurationTests
    {
        [Fact]
        public void ConfigSection_SelectsTheConnectionNamedBySetup_AndParsesIt()
        {
            // setup useConnection="2" picks the second entry, not the first one.
            Assert.Equal("Server=127.0.0.1;Initial Catalog=ObdalinGlobal;Integrated Security=true", DALEngine.Connection);

            // ConnectionOM is the parsed form of the string asserted above, so its fields must
            // agree with that text.
            ConnectionOM connection = DALEngine.ConnectionOM;
            Assert.Equal("127.0.0.1", connection.ServerName);
            Assert.Equal("ObdalinGlobal", connection.DatabaseName);
            // Integrated Security=true in the selected string is what yields WindowsAuth.
            Assert.Equal(SqlAuthenticationType.WindowsAuth, connection.AuthenticationType);
        }

        [Fact]
        public void ConfigSection_SerializeDeserialize_KeepsConnectionsAndSetup()
        {
            // The host hands the section to a service as bytes (DALEngine.LoginUser(byte[], byte[])).
            byte[] bytes = DALEngine.Configuration.Serialize();
            var copy = new ConfigSection();
            // Deserialize fills an empty section in place, so the copy must end up with both
            // entries and the same setup choice.
            copy.Deserialize(bytes);

            Assert.Equal("2", copy.Setup.UseConnection);
            Assert.Equal(2, copy.Connections.Count);
            // Entries are keyed by their code text, so "1" still reaches the first entry even
            // though setup selects "2".
            Assert.Equal("Server=127.0.0.1;Initial Catalog=OtherGlobal;User ID=sa;Password=unused", copy.Connections["1"].GlobalConnectionString);
            // GlobalConnection follows Setup.UseConnection, so it resolves to entry "2", the same
            // string the engine reports.
            Assert.Equal(DALEngine.Connection, copy.GlobalConnection.GlobalConnectionString);
        }

        [Fact]
        public void DeserializeField_ConvertsTheFieldToAnIConvertibleType()
        {
            // a context field read from its serialized text, as DALEngine.LoginUser(byte[], byte[]) does for ids
            Assert.Equal(5, JsonUtility.DeserializeField<int>("Status", "{\"Status\": 5, \"Name\": \"x\"}"));
        }

        [Fact]
        public void FromString_ReadsTheFiveKeysCaseInsensitively()
        {
            // The keys differ in case from their usual spelling, and there is a trailing semicolon
            // and an extra Connect Timeout key; the parser must still pick out the five keys it
            // knows.
            ConnectionOM c = ConnectionSettings.FromString("SERVER=db1;initial catalog=Folder_42;User Id=app;PASSWORD=s3;Integrated Security=false;Connect Timeout=5;");

            Assert.Equal("db1", c.ServerName);
            Assert.Equal("Folder_42", c.DatabaseName);
            Assert.Equal("app", c.UserName);
            Assert.Equal("s3", c.Password);
            // Integrated Security=false yields SqlAuthentication.
            Assert.Equal(SqlAuthenticationType.SqlAuthentication, c.AuthenticationType);
        }

        [Fact]
        public void FromString_KeepsAnEqualsSignInsideAValue()
        {
            // Only the first '=' splits key from value, so "Password=pa=ss" gives "pa=ss".
            Assert.Equal("pa=ss", ConnectionSettings.FromString("Server=x;Password=pa=ss").Password);
        }

        [Theory]
        [InlineData("TRUE")]
        [InlineData("SSPI")]
        [InlineData("yes")]
        public void FromString_TrueSspiOrYesSelectsWindowsAuthentication(string value)
        {
            // Both parsers follow the same rule: "TRUE", "SSPI" and "yes" each select WindowsAuth,
            // whatever their case.
            Assert.Equal(SqlAuthenticationType.WindowsAuth, ConnectionSettings.FromString("Server=x;Integrated Security=" + value).AuthenticationType);
            Assert.Equal(SqlAuthenticationType.WindowsAuth, ProcessConnection.FromString("Server=x;Integrated Security=" + value).AuthenticationType);
        }

        [Fact]
        public void FromString_RefusesEmptyAndPiecesWithoutValue()
        {
            Assert.Throws<ArgumentException>(() => ConnectionSettings.FromString(""));
            // An empty string raises ArgumentException, while a piece with no '=' such as
            // "Trusted" fails with IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => ConnectionSettings.FromString("Server=x;Trusted"));
        }
    }
}
