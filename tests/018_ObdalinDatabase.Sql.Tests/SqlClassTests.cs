/*
 * Runs the BrideVio engine in SQL mode on small tables in fresh folder databases, one edge case
 * per test. The cases are an integer read of a NUMERIC value, a text read of a missing field, a
 * table lock already held by another connection, and a lower-case alias opened twice. The rest are
 * a table defined with full type names, a Locate that has to find a lower record number, and the
 * WB_HASH values stored on update. MakeStock creates a one-row STOCK table and leaves its
 * connection open through hConn, and Table opens STOCK under a given alias and returns its handle.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Obdalin.Database;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The SQL engine (Class/SQLClass*) on plain input, on a folder database the test makes.</summary>
    public class SqlClassTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fx;
        public SqlClassTests(ServerFixture fx) { this.fx = fx; }

        /// <summary>
        /// Always opens STOCK; only the alias changes between calls, and a nonzero result fails the
        /// test immediately.
        /// </summary>
        static int Table(BrideVio db, int hConn, string alias)
        {
            int h = 0;
            Assert.Equal(0, db.OpenTable(hConn, "STOCK", alias, 2, 1, 0, 0, 0, ref h));
            return h;
        }

        /// <summary>
        /// Connects db to a new folder, creates STOCK, saves one row A1 with quantity 12 and closes
        /// the table, leaving hConn open for the caller to Disconnect. It returns the folder so a
        /// second connection can join the same database.
        /// </summary>
        static string MakeStock(ServerFixture fx, string name, BrideVio db, ref int hConn)
        {
            string folder = fx.MakeFolder(name);
            int h = 0;
            Assert.Equal(0, db.Connect60(folder, 7, null, null, 0, ref hConn));
            Assert.Equal(0, db.CreateTable(hConn, "STOCK", "STOCK", 2, 1, 0, 0, 512, "CODE,C,10,0;QTY,N,10,2", ref h));
            Assert.Equal(0, db.AppendRecord(h));
            Assert.Equal(0, db.SetString(h, "CODE", "A1", 2));
            Assert.Equal(0, db.SetDouble(h, "QTY", 12));
            Assert.Equal(0, db.SaveRecord(h));
            Assert.Equal(0, db.CloseTable(h));
            return folder;
        }

        [Fact]
        public void WholeAmountInADecimalField_ReadsAsItsIntegerValue()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, i = 0, n = 0;
            MakeStock(fx, "STOCKINT", db, ref hConn);
            int h = Table(db, hConn, "STOCK");
            // The handle from Table is a table handle, so GotoTop moves to the first record, A1.
            Assert.Equal(0, db.GotoTop(h));
            // 12 is stored as 12.00 in NUMERIC(10,2).
            Assert.Equal(0, db.Getint(h, "QTY", ref i));
            Assert.Equal(12, i);
            // GetShort also fills an int by reference, and it gives the same 12.
            Assert.Equal(0, db.GetShort(h, "QTY", ref n));
            Assert.Equal(12, n);
            Assert.Equal(0, db.Disconnect(hConn));
        }

        [Fact]
        public void TextReadOfAFieldTheTableLacks_IsReportedAsAFailure()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, len = 0;
            string buf = "";
            MakeStock(fx, "STOCKNOFIELD", db, ref hConn);
            int h = Table(db, hConn, "STOCK");
            Assert.Equal(0, db.GotoTop(h));
            // PRICE is not a STOCK column, so GetString returns a nonzero code instead of 0 with
            // an empty buffer.
            Assert.NotEqual(0, db.GetString(h, "PRICE", ref buf, ref len, 0));
            Assert.Equal(0, db.Disconnect(hConn));
        }

        [Fact]
        public void TableLockedByAnotherConnection_IsRefused()
        {
            var db1 = new BrideVio { TypeOfConnection = "SQL" };
            var db2 = new BrideVio { TypeOfConnection = "SQL" };
            int c1 = 0, c2 = 0;
            string folder = MakeStock(fx, "STOCKLOCK", db1, ref c1);
            int h1 = Table(db1, c1, "STOCK");
            // db1 holds the lock while db2, a separate BrideVio with its own connection on the
            // same folder, asks for it.
            Assert.Equal(0, db1.LockTable(h1));
            Assert.Equal(0, db2.Connect60(folder, 7, null, null, 0, ref c2));
            int h2 = Table(db2, c2, "STOCK");
            Assert.NotEqual(0, db2.LockTable(h2));
            // The lock is released before disconnecting; the return code is not checked.
            db1.UnlockTable(h1);
            Assert.Equal(0, db2.Disconnect(c2));
            Assert.Equal(0, db1.Disconnect(c1));
        }

        [Fact]
        public void OpenAliasGivenInLowerCase_ReturnsTheOpenHandle()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0;
            MakeStock(fx, "STOCKALIAS", db, ref hConn);
            // The table is STOCK, but it is opened here under the lower-case alias.
            int h = Table(db, hConn, "stock");
            // Opening the same alias a second time returns the handle that is already open, not a
            // new one.
            Assert.Equal(h, Table(db, hConn, "stock"));
            Assert.Equal(0, db.Disconnect(hConn));
        }

        [Fact]
        public void TableDefinedWithTheEngineTypeNames_IsCreated()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, h = 0;
            Assert.Equal(0, db.Connect60(fx.MakeFolder("WBSQLTYPES"), 7, null, null, 0, ref hConn));
            // 020 names the types in full (DBClass_ADS.GetTypeToString) when it creates its WbSql table.
            Assert.Equal(0, db.CreateTable(hConn, "WbSql", "SQL", 2, 1, 0, 2, 0, "IDSTR,Character,100,0;QUERYSTR,Character,255,0;COMMENT,Memo,10,0;", ref h));
            int len = 0;
            // The declared length of 255 must survive the create.
            Assert.Equal(0, db.GetFieldLength(h, "QUERYSTR", ref len));
            Assert.Equal(255, len);
            Assert.Equal(0, db.CloseTable(h));
            Assert.Equal(0, db.Disconnect(hConn));
        }

        [Fact]
        public void LocateOnAnIndexNotInRecordOrder_FindsALowerRecordNumber()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, h = 0, hIndex = 0, found = 0, len = 0;
            string buf = "";
            Assert.Equal(0, db.Connect60(fx.MakeFolder("LOCATE"), 7, null, null, 0, ref hConn));
            Assert.Equal(0, db.CreateTable(hConn, "CUSTOMER", "CUSTOMER", 2, 1, 0, 0, 512, "CODE,C,10,0;NAME,C,40,0", ref h));
            // These appends put Gamma in record 1, Alpha in record 2 and Beta in record 3.
            foreach (var (code, name) in new[] { ("C003", "Gamma"), ("C001", "Alpha"), ("C002", "Beta") })
            {
                Assert.Equal(0, db.AppendRecord(h));
                Assert.Equal(0, db.SetString(h, "CODE", code, code.Length));
                Assert.Equal(0, db.SetString(h, "NAME", name, name.Length));
                Assert.Equal(0, db.SaveRecord(h));
            }
            Assert.Equal(0, db.CreateIndex(h, "", "CODE", "CODE", "", "", 0, ref hIndex));
            // In CODE order Gamma (record 1) comes after Alpha (record 2), where the search starts.
            Assert.Equal(0, db.Locate(hIndex, "NAME = 'Gamma'", 1, ref found));
            Assert.Equal(1, found);
            // GetString is given the index handle and reads the record Locate moved to.
            Assert.Equal(0, db.GetString(hIndex, "CODE", ref buf, ref len, 0));
            Assert.Equal("C003", buf.Trim());
            Assert.Equal(0, db.Disconnect(hConn));
        }

        [Fact]
        public void UpdatedRecords_StoreTheHashOfTheirOwnContent()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0;
            MakeStock(fx, "STOCKHASH", db, ref hConn);
            int h = Table(db, hConn, "STOCK");
            // A second row, B2, is appended with no QTY set, so the two rows differ before the
            // updates.
            Assert.Equal(0, db.AppendRecord(h));
            Assert.Equal(0, db.SetString(h, "CODE", "B2", 2));
            Assert.Equal(0, db.SaveRecord(h));
            // Each pass moves to a record, locks it by number, changes QTY and saves, so both rows
            // are rewritten.
            foreach (var (rec, qty) in new[] { (1, 5.0), (2, 7.0) })
            {
                Assert.Equal(0, db.GotoRecord(h, rec));
                Assert.Equal(0, db.LockRecord(h, rec));
                Assert.Equal(0, db.SetDouble(h, "QTY", qty));
                Assert.Equal(0, db.SaveRecord(h));
            }
            using (var c = new SqlConnection(fx.ConnectionString("STOCKHASH")))
            {
                c.Open();
                var hashes = new List<string>();
                // The hashes are read in record order, and rows with different content must store
                // different values.
                using (var r = new SqlCommand("SELECT WB_HASH FROM STOCK ORDER BY WB_RECNO", c).ExecuteReader())
                    while (r.Read()) hashes.Add(r.GetString(0));
                Assert.Equal(2, hashes.Count);
                Assert.NotEqual(hashes[0], hashes[1]);
            }
            Assert.Equal(0, db.Disconnect(hConn));
        }
    }
}
