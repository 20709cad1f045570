/*
 * Tests both directions between a SQL folder database and DBF files. The first test builds an ART
 * table through the engine, deletes one row, adds a CODE index and writes raw bytes into the memo
 * column with SqlClient. It then runs SqlFixedPrice.ExportTableData with a filter and opens the
 * written DBF through a second BrideVio in ADS mode to check the row count, tag order and field
 * values. The second test writes a DBF with timestamp and memo fields through ADS, copies it with
 * GenericTools.CopyDbfInSQL and checks the SQL table through SqlClient.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Obdalin.Database;
using Obdalin.Database.Migration;
using Obdalin.Database.Sql;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The fixed-price export writes a SQL folder's table, live rows only, as a DBF with its CDX tags;
    /// a VARBINARY column's bytes go to the memo as they are. The other way, a DBF copied in SQL.</summary>
    public class FixedPriceTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fx;
        public FixedPriceTests(ServerFixture fx) { this.fx = fx; }

        /// <summary>
        /// Reads a text field into a 100-space buffer: n starts at the buffer size and GetString
        /// sets it to the length written, so Substring(0, n) keeps only the value before trimming.
        /// The return code is not checked.
        /// </summary>
        static string Text(BrideVio db, int h, string field)
        {
            string s = new string(' ', 100);
            int n = s.Length;
            db.GetString(h, field, ref s, ref n, 0);
            return s.Substring(0, n).Trim();
        }

        [Fact]
        public void ExportTableData_WritesLiveRowsAndIndexToTheFixedPriceFolder()
        {
            string folder = fx.MakeFolder("FP");
            var sql = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, hTable = 0, hIndex = 0;
            Assert.Equal(0, sql.Connect60(folder, 7, null, null, 0, ref hConn));
            // One field of each type letter C, N, L, D and M; BLOB is the memo column that later
            // receives the raw bytes.
            Assert.Equal(0, sql.CreateTable(hConn, "ART", "ART", 2, 1, 0, 0, 512, "CODE,C,10,0;NAME,C,30,0;PRICE,N,12,2;ACTIVE,L,1,0;CREATED,D,8,0;BLOB,M,10,0", ref hTable));
            // Prices are 30.5, 10.0, 2.25 and 44.0, so only A2 falls at or under the export
            // condition used below.
            foreach (var (code, name, price, active) in new[] { ("A3", "Gamma", 30.5, 1), ("A1", "Alpha", 10.0, 0), ("A2", "Beta", 2.25, 1), ("A4", "Delta", 44.0, 1) })
            {
                Assert.Equal(0, sql.AppendRecord(hTable));
                Assert.Equal(0, sql.SetString(hTable, "CODE", code, code.Length));
                Assert.Equal(0, sql.SetString(hTable, "NAME", name, name.Length));
                Assert.Equal(0, sql.SetDouble(hTable, "PRICE", price));
                Assert.Equal(0, sql.SetLogical(hTable, "ACTIVE", active));
                // The date is given as text together with its length, 10.
                Assert.Equal(0, sql.SetDate(hTable, "CREATED", "02/05/2023", 10));
                Assert.Equal(0, sql.SaveRecord(hTable));
            }
            // DeleteRecord acts on the current record, which is A4, the last row saved in the
            // loop.
            Assert.Equal(0, sql.DeleteRecord(hTable));       // A4: deleted rows stay out
            // The index is created before the table is closed, so the export has a CODE tag to
            // carry into the CDX.
            Assert.Equal(0, sql.CreateIndex(hTable, "", "CODE", "CODE", "", "", 0, ref hIndex));
            Assert.Equal(0, sql.CloseTable(hTable));
            byte[] blob = { 0x01, 0x41, 0xC3, 0xA9, 0xFF, 0x80, 0x42 };   // not valid UTF-8
            using (var c = new SqlConnection(fx.ConnectionString("FP")))
            {
                c.Open();
                // These bytes are written through SqlClient instead of the engine's setters, so
                // the check at the end shows whether the export moves them unchanged.
                var cmd = new SqlCommand("UPDATE ART SET BLOB = @b WHERE CODE = 'A3'", c);
                cmd.Parameters.AddWithValue("@b", blob);
                Assert.Equal(1, cmd.ExecuteNonQuery());
            }

            var job = new SqlFixedPrice();
            Assert.True(job.Init(sql));
            // The second argument is a SQL condition: PRICE > 5 drops A2 at 2.25, and A4 is
            // already deleted, which leaves A1 and A3.
            Assert.True(job.ExportTableData("ART", "PRICE > 5"));
            Assert.Equal(0, sql.Disconnect(hConn));

            // The expected output is FP_ plus the table name, inside a FixedPrice subfolder of the
            // database folder.
            string dbf = Path.Combine(fx.Folder, "FP", "FixedPrice", "FP_ART.DBF");
            Assert.True(File.Exists(dbf));
            var ads = new BrideVio { TypeOfConnection = "ADS" };
            int hAds = 0, h = 0, idx = 0, count = 0, found = 0, eof = 0;
            // The ADS connection is opened on the DBF's directory, not on the file itself.
            Assert.Equal(0, ads.Connect26(Path.GetDirectoryName(dbf), 1, ref hAds));
            Assert.Equal(0, ads.OpenTable(hAds, dbf, "FP_ART", 2, 1, 0, 2, 0, ref h));
            ads.GetRecordCount(h, 1, ref count);
            Assert.Equal(2, count);                          // A2 is under the condition, A4 deleted
            // The CODE tag came with it: the rows in key order, fields as the SQL table held them.
            Assert.Equal(0, ads.GetIndexHandle(h, "CODE", ref idx));
            Assert.Equal(0, ads.GotoTop(idx));
            Assert.Equal("A1", Text(ads, h, "CODE"));
            // Seeks A3 with a key length of 2; found must report the hit.
            Assert.Equal(0, ads.Seek(idx, "A3", 2, 1, 2, ref found));
            Assert.Equal(1, found);
            Assert.Equal("Gamma", Text(ads, h, "NAME"));
            string blobFile = Path.Combine(fx.Folder, "FP", "blob.bin");
            // Copies the memo out to a file so its bytes can be compared exactly with the array
            // written earlier.
            Assert.Equal(0, ads.BinaryToFile(h, "BLOB", blobFile));
            Assert.Equal(blob, File.ReadAllBytes(blobFile));
            double gotPrice = 0;
            ads.GetDouble(h, "PRICE", ref gotPrice);
            Assert.Equal(30.5, gotPrice);
            int gotActive = 0;
            ads.GetLogical(h, "ACTIVE", ref gotActive);
            Assert.Equal(1, gotActive);
            Assert.Equal("02/05/2023", Text(ads, h, "CREATED"));
            // One step past A3, the highest key, must set EOF.
            ads.Skip(idx, 1);
            ads.AtEOF(h, ref eof);
            Assert.Equal(1, eof);
            // The return codes of these cleanup calls are not checked.
            ads.CloseAllTables();
            ads.Disconnect(hAds);
        }

        [Fact]
        public void DbfCopiedInSql_LeavesOutAFieldOfAnUnmappedTypeAndKeepsAMemoByteForByte()
        {
            string folder = fx.MakeFolder("STAMPS");
            var sql = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, hAds = 0, h = 0;
            Assert.Equal(0, sql.Connect60(folder, 7, null, null, 0, ref hConn));
            // a DBF with a timestamp field, a type the SQL table gets no column for, and a memo
            string dbf = Path.Combine(fx.Folder, "STAMPS", "stamped.dbf");
            var ads = new BrideVio { TypeOfConnection = "ADS" };
            Assert.Equal(0, ads.Connect26(Path.GetDirectoryName(dbf), 1, ref hAds));
            // Fields are given as NAME,type,length with no decimals part; T is the timestamp
            // field.
            Assert.Equal(0, ads.CreateTable(hAds, dbf, "stamped", 2, 1, 0, 2, 0, "CODE,C,10;STAMP,T,8;NOTE,M,10", ref h));
            foreach (string code in new[] { "A1", "A2" })
            {
                Assert.Equal(0, ads.AppendRecord(h));
                Assert.Equal(0, ads.SetString(h, "CODE", code, code.Length));
                Assert.Equal(0, ads.SetString(h, "NOTE", "Caf\u00e9", 4));   // 0xE9 in the DBF's 1252 code page
                string note = new string(' ', 10);
                // GetBinary reads the memo into a 10-character buffer, and the check shows the
                // buffer ends up holding exactly the four characters that were set.
                Assert.Equal(0, ads.GetBinary(h, "NOTE", 0, ref note, 10));
                Assert.Equal("Caf\u00e9", note);
                // Releases the appended row before the next append; its result is not checked.
                ads.UnlockRecord(h, 0);
            }
            Assert.Equal(0, ads.CloseTable(h));
            ads.Disconnect(hAds);

            // CopyDbfInSQL needs the SqlDatabase behind the engine, reached by casting
            // sql.database, and it copies into a table named STAMPED.
            Assert.True(GenericTools.CopyDbfInSQL((SqlDatabase)sql.database, dbf, "STAMPED"));
            using (var c = new SqlConnection(fx.ConnectionString("STAMPS")))
            {
                c.Open();
                // WITHIN GROUP sorts the codes, so the expected text does not depend on row order,
                // and both rows must arrive even though STAMP has no column.
                Assert.Equal("A1,A2", new SqlCommand("SELECT STRING_AGG(RTRIM(CODE), ',') WITHIN GROUP (ORDER BY CODE) FROM STAMPED", c).ExecuteScalar().ToString());
                // The memo is compared as raw bytes, one per character that was set, so any
                // re-encoding along the way would fail this check.
                Assert.Equal(new byte[] { 0x43, 0x61, 0x66, 0xE9 }, (byte[])new SqlCommand("SELECT NOTE FROM STAMPED WHERE CODE = 'A2'", c).ExecuteScalar());
            }
            Assert.Equal(0, sql.Disconnect(hConn));
        }
    }
}
