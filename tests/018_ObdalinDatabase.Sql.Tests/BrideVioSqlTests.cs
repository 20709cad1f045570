/*
 * Drives the BrideVio engine in SQL mode from start to finish on a folder database made by the
 * shared ServerFixture. The test connects, creates a table, appends rows, builds an index, and
 * then seeks, skips, locks and rewrites a row. Every engine call returns 0 on success, so each
 * step is wrapped in Assert.Equal(0, ...). The rewritten value is checked through a separate
 * SqlClient connection. The table is then closed and reopened to show that its index is found
 * again by tag name.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Resources;
using Obdalin.Database;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The BrideVio table engine in SQL mode, on a folder database the test makes and fills.</summary>
    public class BrideVioSqlTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit shares one fixture instance across every test in the class through IClassFixture.
        /// </summary>
        readonly ServerFixture fx;
        public BrideVioSqlTests(ServerFixture fx) { this.fx = fx; }

        [Fact]
        public void OpenSeekSkipReadWriteAppendLock()
        {
            string folder = fx.MakeFolder("ACME");
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, hTable = 0, hIndex = 0;
            // Connect60 fills hConn by reference, and every later table call works through that
            // connection handle.
            Assert.Equal(0, db.Connect60(folder, 7, null, null, 0, ref hConn));
            // The field list is a semicolon-separated run of NAME,type,length,decimals entries.
            Assert.Equal(0, db.CreateTable(hConn, "CUSTOMER", "CUSTOMER", 2, 1, 0, 0, 512, "CODE,C,10,0;NAME,C,40,0;BALANCE,N,12,2", ref hTable));
            // Rows are appended out of key order, with C003 first, so the index rather than record
            // order decides where Seek and Skip land.
            foreach (var (code, name, bal) in new[] { ("C003", "Gamma", 30.5), ("C001", "Alpha", 10.0), ("C002", "Beta", 20.25) })
            {
                Assert.Equal(0, db.AppendRecord(hTable));
                Assert.Equal(0, db.SetString(hTable, "CODE", code, code.Length));
                Assert.Equal(0, db.SetString(hTable, "NAME", name, name.Length));
                Assert.Equal(0, db.SetDouble(hTable, "BALANCE", bal));
                Assert.Equal(0, db.SaveRecord(hTable));
            }
            // The index is built after the rows exist, so it must cover all three records; hIndex
            // is the handle Seek and Skip move.
            Assert.Equal(0, db.CreateIndex(hTable, "", "CODE", "CODE", "", "", 0, ref hIndex));
            int found = 0;
            // Seek is given a 4-character key, and found is set to 1 when that key is present.
            Assert.Equal(0, db.Seek(hIndex, "C002", 4, 1, 1, ref found));
            Assert.Equal(1, found);
            string buf = ""; int len = 0;
            Assert.Equal(0, db.GetString(hTable, "NAME", ref buf, ref len, 0));
            Assert.Equal("Beta", buf.Trim());
            // One step forward in CODE order from C002 reaches C003, which is record 1 in append
            // order.
            Assert.Equal(0, db.Skip(hIndex, 1));
            Assert.Equal(0, db.GetString(hTable, "CODE", ref buf, ref len, 0));
            Assert.Equal("C003", buf.Trim());
            // Locks the current record, C003, before changing its balance.
            Assert.Equal(0, db.LockRecord(hTable, 0));
            Assert.Equal(0, db.SetDouble(hTable, "BALANCE", 99.5));
            Assert.Equal(0, db.SaveRecord(hTable));
            using (var c = new SqlConnection(fx.ConnectionString("ACME")))
            {
                c.Open();
                // BALANCE comes back as a decimal because the column is numeric; the count of 3
                // shows the save changed the row instead of adding one.
                Assert.Equal(99.5m, (decimal)new SqlCommand("SELECT BALANCE FROM CUSTOMER WHERE CODE = 'C003'", c).ExecuteScalar());
                Assert.Equal(3, (int)new SqlCommand("SELECT COUNT(*) FROM CUSTOMER", c).ExecuteScalar());
            }
            Assert.Equal(0, db.CloseTable(hTable));

            // Opened again, the table finds its index from the properties the engine stored.
            Assert.Equal(0, db.OpenTable(hConn, "CUSTOMER", "CUSTOMER", 2, 1, 0, 0, 0, ref hTable));
            // On the reopened table, GetIndexHandle looks the tag up by its name.
            Assert.Equal(0, db.GetIndexHandle(hTable, "CODE", ref hIndex));
            // GotoTop on the index lands on the lowest key, C001, not on the first appended
            // record.
            Assert.Equal(0, db.GotoTop(hIndex));
            Assert.Equal(0, db.GetString(hTable, "CODE", ref buf, ref len, 0));
            Assert.Equal("C001", buf.Trim());
            // A missing key still returns 0 from Seek and reports the miss only through found.
            Assert.Equal(0, db.Seek(hIndex, "C009", 4, 1, 1, ref found));
            Assert.Equal(0, found);
            Assert.Equal(0, db.CloseTable(hTable));
            Assert.Equal(0, db.Disconnect(hConn));
        }
    }
}
