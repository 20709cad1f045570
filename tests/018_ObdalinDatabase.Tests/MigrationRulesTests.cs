/*
 * Tests migration helpers that need no server. They cover the serial-length check, how a login
 * name maps to a user type, the users encrypt code, and the CREATE TABLE and CREATE VIEW scripts
 * built by DefTable.
 */
using System.Data.SqlClient;
using Obdalin.Database;
using Obdalin.Database.Migration;
using Xunit;

namespace ObdalinDatabase.Tests
{
    /// <summary>
    /// Migration rules that need no server: the serial check, the names derived from the serial and
    /// the users-file encrypt code, the table and view scripts.
    /// </summary>
    public class MigrationRulesTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("1234567")]
        [InlineData("123456789")]
        public void LicenceServerUser_RefusesSerialNotEightLong(string serial)
        {
            // With any serial that is not eight characters long, the result is false with the
            // message "bad licence".
            Assert.Equal((false, "bad licence"), UsersAndRolesTools.CheckObdalinLicenceServerUser(null, serial));
        }

        [Theory]
        [InlineData("Data Source=s;Integrated Security=true", UsersAndRolesTools.TypeOfUser.Other)]
        [InlineData("Data Source=s;User ID=ZALRINEX_GENERIC;Password=p", UsersAndRolesTools.TypeOfUser.Generic)]
        [InlineData("Data Source=s;User ID=ZALRINEX_12345678;Password=p", UsersAndRolesTools.TypeOfUser.Licence)]
        [InlineData("Data Source=s;User ID=sa;Password=p", UsersAndRolesTools.TypeOfUser.Other)]
        public void LoginKind_FollowsTheLoginName(string cs, UsersAndRolesTools.TypeOfUser expected)
        {
            // The type comes from the User ID. A _GENERIC suffix gives Generic, an eight-digit
            // suffix gives Licence, and any other login, or integrated security, gives Other.
            Assert.Equal(expected, UsersAndRolesTools.CheckUserUsed(new SqlConnectionStringBuilder(cs)));
        }

        [Theory]
        [InlineData("12345678", "2345678")]
        [InlineData("123", "123")]
        public void UsersEncryptCode_IsTheLastSevenCharacters(string serial, string expected)
        {
            // A serial of seven characters or fewer is returned whole.
            Assert.Equal(expected, GenericTools.GetUsersEncryptCode(serial));
        }

        [Fact]
        public void CreateTable_PutsTheSystemColumnsOnceWhateverTheirPlaceOrCase()
        {
            // a table that already holds the system columns, the first of them in first place
            var table = new DefTable(new System.Data.DataTable("CUST"), 0, 2, new[]
            {
                new DefDbfField("WB_RECNO", (int)AdsFieldType.NUMERIC, 8, 0, false),
                new DefDbfField("NAME", (int)AdsFieldType.STRING, 20, 0, false),
                new DefDbfField("wb_deleted", (int)AdsFieldType.LOGICAL, 1, 0, false),
            }, null);
            // The script may contain text before CREATE TABLE, so the assertion starts at that
            // keyword and collapses whitespace into single spaces.
            string script = table.GetCreateTableExpression();
            // Both system columns are taken out of the user field list whatever their place or
            // case, then re-added once at the end in upper case. WB_HASH is added too, and
            // WB_RECNO becomes the primary key with a sequence default.
            Assert.Equal("CREATE TABLE [CUST] ( [NAME] VARCHAR(20) DEFAULT '', WB_HASH char(64), WB_DELETED BIT, WB_RECNO NUMERIC(8) CONSTRAINT [CUST_WB_RECNO_SEQUENCE] DEFAULT(NEXT VALUE FOR [CUST_sequence]), PRIMARY KEY(WB_RECNO));",
                System.Text.RegularExpressions.Regex.Replace(script.Substring(script.IndexOf("CREATE TABLE")), @"\s+", " "));
        }

        [Fact]
        public void CreateView_LeavesOutAFieldOfAnUnmappedType()
        {
            // a timestamp field gets no column in the table, so the view cannot select it
            var table = new DefTable(new System.Data.DataTable("PARAM"), 0, 1, new[]
            {
                new DefDbfField("CODE", (int)AdsFieldType.STRING, 10, 0, false),
                new DefDbfField("STAMP", (int)AdsFieldType.TIMESTAMP, 8, 0, false),
            }, new DefDbfIndex[0]);
            // The view adds WB_RECNO and WB_DELETED after the user fields.
            Assert.Equal("CREATE VIEW dbo.[PARAM_VIEW] WITH SCHEMABINDING as SELECT [CODE],WB_RECNO, WB_DELETED FROM dbo.[PARAM]", table.GetCreateViewExpression());
        }
    }
}
