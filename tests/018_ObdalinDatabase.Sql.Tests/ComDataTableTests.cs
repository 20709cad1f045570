/*
 * Builds two raw SQL tables, CODEVAT and ACT, with their WB_DELETED and WB_RECNO columns, then
 * connects BrideVio in SQL mode and runs SqlAccountingTest.Test22 for one book year. The returned
 * ISqlComDataTable is read only after Disconnect, so its rows must already be held in the cursor.
 * The test walks the rows with ReadNext, reads fields by name at the cursor and by row index, and
 * checks the defaults it gives past the end.
 */
using System;
using System.Data.SqlClient;
using Obdalin.Database;
using Obdalin.Database.Sql;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The COM cursor a check hands back, walked as the host walks it.</summary>
    public class ComDataTableTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fx;
        public ComDataTableTests(ServerFixture fx) { this.fx = fx; }

        [Fact]
        public void CheckResult_IsWalkedRowByRowAndReadByIndex()
        {
            string folder = fx.MakeFolder("CURSOR");
            using (var c = new SqlConnection(fx.ConnectionString("CURSOR")))
            {
                c.Open();
                // These tables are created through SqlClient rather than the engine, so the WB_
                // columns are declared by hand.
                new SqlCommand("CREATE TABLE CODEVAT (CODE varchar(6), TYPDED char(1), WB_DELETED bit, WB_RECNO numeric(8))", c).ExecuteNonQuery();
                new SqlCommand("INSERT INTO CODEVAT VALUES ('V50', '2', 0, 1), ('V21', '1', 0, 2)", c).ExecuteNonQuery();
                new SqlCommand("CREATE TABLE ACT (DBKCODE varchar(6), DOCNUMBER varchar(8), DATEDOC date, ACCOUNTRP varchar(10), BOOKYEAR varchar(4), VATCODE varchar(6), COMMENTEXT varchar(40), WB_DELETED bit, WB_RECNO numeric(8))", c).ExecuteNonQuery();
                var ins = new SqlCommand("INSERT INTO ACT VALUES (@dbk, @doc, @date, @rp, @y, @vat, @com, 0, @r)", c);
                // Of these five rows, the result holds only record 1 (VEN) and record 2 (ACH
                // 0012); each commented row shows a case the check leaves out.
                object[][] rows =
                {
                    new object[] { "VEN", "0003", new DateTime(2023, 5, 2), "400200", "23", "V50", "" },
                    new object[] { "ACH", "0012", new DateTime(2023, 3, 1), "440100", "23", "V50", "" },
                    new object[] { "ACH", "0013", new DateTime(2023, 3, 4), "440100", "23", "V50", "VATNDED=50.000#" },   // has its share
                    new object[] { "ACH", "0014", new DateTime(2023, 3, 5), "440100", "23", "V21", "" },                   // fully deductible code
                    new object[] { "ACH", "0001", new DateTime(2022, 3, 5), "440100", "22", "V50", "" },                   // other year
                };
                // WB_RECNO is numbered from 1 in insert order, and the GetFieldInt and
                // GetFieldDecimal reads below are checked against these numbers.
                int recno = 1;
                foreach (var r in rows)
                {
                    // The same command object is reused for every row, so its parameters are
                    // cleared before each insert.
                    ins.Parameters.Clear();
                    // Pairs each parameter name with its position in the row array.
                    foreach (var (p, i) in new[] { ("@dbk", 0), ("@doc", 1), ("@date", 2), ("@rp", 3), ("@y", 4), ("@vat", 5), ("@com", 6) }) ins.Parameters.AddWithValue(p, r[i]);
                    ins.Parameters.AddWithValue("@r", recno++);
                    ins.ExecuteNonQuery();
                }
            }
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0;
            Assert.Equal(0, db.Connect60(folder, 7, null, null, 0, ref hConn));
            var test = new SqlAccountingTest();
            // Init has to succeed on the connected engine before Test22 can run.
            Assert.True(test.Init(db));
            ISqlComDataTable t = test.Test22("23");
            Assert.Equal(0, db.Disconnect(hConn));

            Assert.Equal(2, t.GetRowCount());
            // The result has five columns, with WB_RECNO first.
            Assert.Equal(5, t.GetColumnCount());
            Assert.Equal("WB_RECNO", t.GetColumnName(0));
            // The cursor starts on the first row, in the check's order (journal, then document).
            Assert.Equal(0, t.GetIndex());
            Assert.False(t.IsEOF());
            Assert.Equal("ACH", t.GetFieldString("DBKCODE").Trim());
            Assert.Equal(2, t.GetFieldInt("WB_RECNO"));
            // The date column is formatted with the .NET pattern passed in.
            Assert.Equal("01/03/2023", t.GetFieldDateInString("DATEDOC", "dd/MM/yyyy"));
            // From the first row, ReadNext moves to the second row and returns false because a row
            // is still there.
            Assert.False(t.ReadNext());
            Assert.Equal("VEN", t.GetFieldString("DBKCODE").Trim());
            // Reading the same numeric column as a decimal gives 1 for the VEN row.
            Assert.Equal(1m, t.GetFieldDecimal("WB_RECNO"));
            // ReadNext returns true once the cursor has moved past the last row.
            Assert.True(t.ReadNext());
            Assert.True(t.IsEOF());
            // Past the end, and for a column the result lacks, reads give the type's default.
            Assert.Null(t.GetFieldString("DBKCODE"));
            Assert.Equal(0, t.GetFieldInt("NOSUCHFIELD"));
            // Reads by index leave the cursor where it is; GotoTop brings it back.
            Assert.Equal("0012", t.GetFieldStringByIdx("DOCNUMBER", 0).Trim());
            Assert.Equal("400200", t.GetFieldStringByIdx("ACCOUNTRP", 1).Trim());
            // Index 1 is the VEN row, and the date is formatted with the pattern given.
            Assert.Equal("2023-05-02", t.GetFieldDateInStringByIdx("DATEDOC", "yyyy-MM-dd", 1));
            // The index is still 2, one past the last of the two rows, where the final ReadNext
            // left it.
            Assert.Equal(2, t.GetIndex());
            t.GotoTop();
            Assert.Equal(0, t.GetIndex());
            Assert.Equal("ACH", t.GetFieldString("DBKCODE").Trim());
        }
    }
}
