using System.Data.SqlClient;
using Obdalin.Database;
using Obdalin.Database.Migration;
using Xunit;

namespace ObdalinDatabase.Tests
{
    /// <summary>
    /// Migration rules that need no server: the serial check, the names derived from the serial and
    /// the users-file encrypt code, the table and view scripts, a DBF memo's bytes as the copy reads them.
    /// </summary>
    public class MigrationRulesTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("1234567")]
        [InlineData("123456789")]
        public void LicenceServerUser_RefusesSerialNotEightLong(string serial)
        {
            Assert.Equal((false, "bad licence"), UsersAndRolesTools.CheckObdalinLicenceServerUser(null, serial));
        }

        [Theory]
        [InlineData("Data Source=s;Integrated Security=true", UsersAndRolesTools.TypeOfUser.Other)]
        [InlineData("Data Source=s;User ID=ZALRINEX_GENERIC;Password=p", UsersAndRolesTools.TypeOfUser.Generic)]
        [InlineData("Data Source=s;User ID=ZALRINEX_12345678;Password=p", UsersAndRolesTools.TypeOfUser.Licence)]
        [InlineData("Data Source=s;User ID=sa;Password=p", UsersAndRolesTools.TypeOfUser.Other)]
        public void LoginKind_FollowsTheLoginName(string cs, UsersAndRolesTools.TypeOfUser expected)
        {
            Assert.Equal(expected, UsersAndRolesTools.CheckUserUsed(new SqlConnectionStringBuilder(cs)));
        }

        [Theory]
        [InlineData("12345678", "2345678")]
        [InlineData("123", "123")]
        public void UsersEncryptCode_IsTheLastSevenCharacters(string serial, string expected)
        {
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
            string script = table.GetCreateTableExpression();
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
            Assert.Equal("CREATE VIEW dbo.[PARAM_VIEW] WITH SCHEMABINDING as SELECT [CODE],WB_RECNO, WB_DELETED FROM dbo.[PARAM]", table.GetCreateViewExpression());
        }

        [Fact]
        public void MemoWithBytesAbove127_IsReadForTheCopyByteForByte()
        {
            // a memo holding 'e acute', 0xE9 in the DBF's 1252 code page
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "memo-" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            string dbf = System.IO.Path.Combine(dir, "notes.dbf");
            var ads = new BrideVio { TypeOfConnection = "ADS" };
            int hAds = 0, h = 0;
            Assert.Equal(0, ads.Connect26(dir, 1, ref hAds));
            Assert.Equal(0, ads.CreateTable(hAds, dbf, "notes", 2, 1, 0, 2, 0, "NOTE,M,10", ref h));
            Assert.Equal(0, ads.AppendRecord(h));
            Assert.Equal(0, ads.SetString(h, "NOTE", "Caf\u00e9", 4));
            string note = new string(' ', 10);
            Assert.Equal(0, ads.GetBinary(h, "NOTE", 0, ref note, 10));
            Assert.Equal("Caf\u00e9", note);
            ads.UnlockRecord(h, 0);
            Assert.Equal(0, ads.CloseTable(h));
            ads.Disconnect(hAds);

            var export = new Export("", "0", "NOTES", dir, "", true, null, "");
            DefTable table = export.GetDefTableFromDbf(dbf, "NOTES");
            // the table being copied, as MigrateTable sets it before it fills the rows
            typeof(Export).GetField("actualTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(export, table);
            export.FillDataTableFromDbf(table);
            export.DBSource.CloseAllTables();
            export.DBSource.Disconnect(export.adsConnectHdl);
            System.IO.Directory.Delete(dir, true);
            Assert.Equal(new byte[] { 0x43, 0x61, 0x66, 0xE9 }, table.dataTable.Rows[0]["NOTE"]);
        }
    }
}
