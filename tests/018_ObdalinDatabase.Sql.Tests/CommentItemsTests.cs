using System;
using System.Data.SqlClient;
using Obdalin.Database;
using Obdalin.Database.Sql;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The KEY=value items of a line's COMMENTEXT, read through ObdalinClassicDB's GetItemValueInList by the reorganisation.</summary>
    public class CommentItemsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fx;
        public CommentItemsTests(ServerFixture fx) { this.fx = fx; }

        [Fact]
        public void Reorg_ConvertsTheNonDeductibleVatItemToTheLineCurrency()
        {
            string folder = fx.MakeFolder("ITEMS");
            using (var c = new SqlConnection(fx.ConnectionString("ITEMS")))
            {
                c.Open();
                new SqlCommand("CREATE TABLE CURRENCY (CURRENCYID varchar(3), DECNUM numeric(1), IDIDX varchar(3), WB_DELETED bit, WB_RECNO numeric(8))", c).ExecuteNonQuery();
                new SqlCommand("INSERT INTO CURRENCY VALUES ('USD', 2, 'USD', 0, 1)", c).ExecuteNonQuery();
                new SqlCommand(@"CREATE TABLE ACT (CURRCODE varchar(3), CURRATE numeric(12,6), AMOUNTEUR numeric(15,2), VATBASE numeric(15,2), CURRAMOUNT numeric(15,2), CUREURBASE numeric(15,2),
                    COMMENTEXT varchar(40), ACCOUNTGL varchar(10), WB_DELETED bit, WB_RECNO numeric(8))", c).ExecuteNonQuery();
                new SqlCommand(@"INSERT INTO ACT VALUES ('USD', 1.1, 100, 0, 0, 0, 'MULTI=50 VATNDED=50.000#', 'A', 0, 1),
                    ('USD', 1.1, 100, 0, 0, 0, 'VATNDED=50.000', 'B', 0, 2), ('USD', 1.1, 100, 0, 0, 0, 'NOTE=VATNDED', 'C', 0, 3)", c).ExecuteNonQuery();
            }
            // A first Init lays down the reorganisation's functions; the stand-in's sessions see the functions
            // that existed when they opened, so the job runs on a second connection.
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0;
            Assert.Equal(0, db.Connect60(folder, 7, null, null, 0, ref hConn));
            Assert.True(new SqlReorg().Init(false, db));
            Assert.Equal(0, db.Disconnect(hConn));
            db = new BrideVio { TypeOfConnection = "SQL" };
            Assert.Equal(0, db.Connect60(folder, 7, null, null, 0, ref hConn));
            var reorg = new SqlReorg();
            Assert.True(reorg.Init(false, db));
            Assert.True(reorg.Update_AllAct_CommentExt());
            Assert.Equal(0, db.Disconnect(hConn));
            using (var c = new SqlConnection(fx.ConnectionString("ITEMS")))
            {
                c.Open();
                using (var r = new SqlCommand("SELECT ACCOUNTGL, COMMENTEXT, CURRAMOUNT FROM ACT ORDER BY WB_RECNO", c).ExecuteReader())
                {
                    // The VATNDED item found after another item: rewritten with its amount in dollars.
                    Assert.True(r.Read()); Assert.Equal("VATNDED=50.000#55.00", r.GetString(1).Trim()); Assert.Equal(110m, r.GetDecimal(2));
                    // An item without '#', and a text that holds the key only as a value, stay as they are.
                    Assert.True(r.Read()); Assert.Equal("VATNDED=50.000", r.GetString(1).Trim()); Assert.Equal(0m, r.GetDecimal(2));
                    Assert.True(r.Read()); Assert.Equal("NOTE=VATNDED", r.GetString(1).Trim());
                }
                Assert.Equal("50", new SqlCommand("SELECT ObdalinClassicDB.dbo.GetItemValueInList('MULTI=50 VATNDED=50.000#', 'MULTI')", c).ExecuteScalar());
                Assert.Equal("", new SqlCommand("SELECT ObdalinClassicDB.dbo.GetItemValueInList('MULTI=50', 'VATNDED')", c).ExecuteScalar());
            }
        }
    }
}
