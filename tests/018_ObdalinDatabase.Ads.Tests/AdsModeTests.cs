using System;
using System.IO;
using Obdalin.Database;
using Xunit;

namespace ObdalinDatabase.Ads.Tests
{
    /// <summary>
    /// BrideVio with TypeOfConnection "ADS": the calls the programs make (012, 013, 020) on tables
    /// made here through the engine's own CreateTable/CreateIndex.
    /// </summary>
    public class AdsModeTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ads-" + Guid.NewGuid().ToString("N"));
        private readonly BrideVio db = new BrideVio { TypeOfConnection = "ADS" };
        private int conn;

        public AdsModeTests()
        {
            Directory.CreateDirectory(dir);
            // The programs' InitDB settings.
            db.SetDateFormat("DD/MM/YYYY");
            db.SetEpoch(2000);
            db.ShowDeleted(0);
            db.CacheOpenCursors(0);
            Assert.Equal(0, db.Connect26(dir, 1, ref conn));
        }

        public void Dispose()
        {
            db.CloseAllTables();
            db.Disconnect(conn);
            Directory.Delete(dir, true);
        }

        private string UsersPath => Path.Combine(dir, "users.dbf");

        /// <summary>users.dbf with its NAME tag: SYSTEM rows list the company folders.</summary>
        private void MakeUsers()
        {
            int h = 0, idx = 0;
            Assert.Equal(0, db.CreateTable(conn, UsersPath, "users", 2, 1, 0, 2, 0, "NAME,C,15;CODESOC,C,15;PATH,C,254", ref h));
            Assert.Equal(0, db.CreateIndex(h, "", "NAME", "UPPER(NAME)+CODESOC", "", "", 0, ref idx));
            foreach (var (name, soc, path) in new[] { ("SYSTEM", "BETA", "/data/beta"), ("SYSTEM", "ALPHA", "/data/alpha"), ("john", "ALPHA", "") })
            {
                Assert.Equal(0, db.AppendRecord(h));
                Assert.Equal(0, db.SetString(h, "NAME", name, name.Length));
                Assert.Equal(0, db.SetString(h, "CODESOC", soc, soc.Length));
                Assert.Equal(0, db.SetString(h, "PATH", path, path.Length));
                db.UnlockRecord(h, 0);
            }
            Assert.Equal(0, db.CloseTable(h));
        }

        private int OpenUsers(string alias = "users", int options = 4)
        {
            int h = 0;
            Assert.Equal(0, db.OpenTable(conn, UsersPath, alias, 2, 1, 0, 2, options, ref h));
            return h;
        }

        private string Text(int h, string field)
        {
            string s = new string(' ', 300);
            int n = s.Length;
            db.GetString(h, field, ref s, ref n, 0);
            return s.Substring(0, n).Trim();
        }

        private bool Eof(int h)
        {
            int eof = 0;
            db.AtEOF(h, ref eof);
            return eof != 0;
        }

        [Fact]
        public void Engine_OpensSeeksSkipsReadsWritesAppendsAndLocks()
        {
            MakeUsers();
            int h = OpenUsers(), idx = 0, found = 0;
            Assert.Equal(0, db.GetIndexHandle(h, "NAME", ref idx));

            // A seek on the start of the key lands on the first match in key order.
            Assert.Equal(0, db.Seek(idx, "SYSTEM", 6, 2, 1, ref found));
            Assert.Equal(1, found);
            Assert.Equal("ALPHA", Text(h, "CODESOC"));
            Assert.Equal(0, db.Skip(idx, 1));
            Assert.Equal("BETA", Text(h, "CODESOC"));
            Assert.Equal("/data/beta", Text(h, "PATH"));
            db.Skip(idx, 1);
            Assert.True(Eof(h));

            // The key is UPPER(NAME): a lower-case name is found in upper case.
            Assert.Equal(0, db.Seek(idx, "JOHN", 4, 2, 2, ref found));
            Assert.Equal(1, found);
            int rec = 0;
            db.GetRecordNum(h, 1, ref rec);
            Assert.Equal(3, rec);

            // A record lock keeps a second handle out until it is released.
            int other = OpenUsers("users2");
            Assert.Equal(0, db.LockRecord(h, rec));
            Assert.NotEqual(0, db.LockRecord(other, rec));
            db.GotoRecord(other, rec);
            Assert.NotEqual(0, db.SetString(other, "PATH", "x", 1));
            Assert.Equal(0, db.SetString(h, "PATH", "/data/john", 10));
            Assert.Equal(0, db.UnlockRecord(h, rec));
            Assert.Equal(0, db.LockRecord(other, rec));
            Assert.Equal("/data/john", Text(other, "PATH"));
            db.UnlockRecord(other, rec);

            // An appended record takes its place in the index order.
            Assert.Equal(0, db.AppendRecord(h));
            Assert.Equal(0, db.SetString(h, "NAME", "SYSTEM", 6));
            Assert.Equal(0, db.SetString(h, "CODESOC", "AAA", 3));
            db.UnlockRecord(h, 0);
            Assert.Equal(0, db.Seek(idx, "SYSTEM", 6, 2, 1, ref found));
            Assert.Equal("AAA", Text(h, "CODESOC"));
            int count = 0;
            db.GetRecordCount(h, 2, ref count);
            Assert.Equal(4, count);

            // A hard seek that misses leaves the table at EOF.
            Assert.Equal(0, db.Seek(idx, "NOBODY", 6, 2, 2, ref found));
            Assert.Equal(0, found);
            Assert.True(Eof(h));

            db.CloseAllTables();
            // The table is a plain DBF: its header holds the record count.
            Assert.Equal(4, BitConverter.ToInt32(File.ReadAllBytes(UsersPath), 4));
        }
            [Fact]
        public void Engine_HidesDeletedAndFilteredRecords_AndLocatesFromTheTop()
        {
            MakeUsers();
            int h = OpenUsers(), found = 0;
            db.GotoRecord(h, 1);
            Assert.Equal(0, db.DeleteRecord(h));
            // With ShowDeleted(0) the deleted row is skipped; the filter keeps SYSTEM rows only.
            Assert.Equal(0, db.SetAOF(h, "NAME = 'SYSTEM' .AND. .NOT. DELETED()", 2));
            db.GotoTop(h);
            Assert.Equal("ALPHA", Text(h, "CODESOC"));
            db.Skip(h, 1);
            Assert.True(Eof(h));
            Assert.Equal(0, db.ClearAOF(h));
            int count = 0;
            db.GetRecordCount(h, 1, ref count);
            Assert.Equal(2, count);
            // Locate searches from the top, as 018's migration and 020's user look-up expect.
            db.GotoBottom(h);
            Assert.Equal(0, db.Locate(h, "CODESOC = \"ALPHA\" AND NAME = \"SYSTEM\"", 1, ref found));
            Assert.Equal(1, found);
            Assert.Equal("/data/alpha", Text(h, "PATH"));
            Assert.NotEqual(0, db.Locate(h, "NOSUCHFIELD = 1", 1, ref found));
        }

        [Fact]
        public void Engine_ScopesBoundTheIndexWalk()
        {
            MakeUsers();
            int h = OpenUsers(), idx = 0;
            db.GetIndexHandle(h, "NAME", ref idx);
            // 013 reads one journal's entries this way: a top and a bottom key, then GotoTop.
            Assert.Equal(0, db.SetScope(idx, 1, "SYSTEM", 6, 1));
            Assert.Equal(0, db.SetScope(idx, 2, "SYSTEM", 6, 1));
            db.GotoTop(idx);
            int rows = 0;
            for (; !Eof(h); db.Skip(idx, 1)) rows++;
            Assert.Equal(2, rows);
            // The table handle still walks every record, in file order (012 lists users.dbf so).
            db.GotoTop(h);
            Assert.Equal("BETA", Text(h, "CODESOC"));
            for (rows = 0; !Eof(h); db.Skip(h, 1)) rows++;
            Assert.Equal(3, rows);
        }

        [Fact]
        public void Engine_RefusesAnExclusiveOpenOfATableInUse()
        {
            MakeUsers();
            int shared = OpenUsers(), excl = 0;
            // 012 opens users.dbf exclusively to migrate the users, and warns when that fails.
            Assert.NotEqual(0, db.OpenTable(conn, UsersPath, "usersx", 1, 1, 0, 2, 1, ref excl));
            db.CloseTable(shared);
            Assert.Equal(0, db.OpenTable(conn, UsersPath, "usersx", 1, 1, 0, 2, 1, ref excl));
            Assert.NotEqual(0, db.OpenTable(conn, UsersPath, "users", 1, 1, 0, 2, 4, ref shared));
        }

        [Fact]
        public void Engine_StoresNumbersDatesAndLogicalsInTheirFieldFormats()
        {
            int h = 0;
            string path = Path.Combine(dir, "intra.dbf");
            Assert.Equal(0, db.CreateTable(conn, path, "INTRA", 4, 2, 0, 1, 0, "jnl,C,6,0;weight,N,15,2;qty,I,4;day,D,8;istat,L,1;", ref h));
            Assert.Equal(0, db.AppendRecord(h));
            Assert.Equal(0, db.SetDouble(h, "WEIGHT", 1234.567));
            Assert.Equal(0, db.SetString(h, "QTY", "42", 2));
            Assert.Equal(0, db.SetDate(h, "DAY", "31/01/2024", 10));
            Assert.Equal(0, db.SetLogical(h, "ISTAT", 1));
            double weight = 0;
            db.GetDouble(h, "WEIGHT", ref weight);
            Assert.Equal(1234.57, weight, 2);
            Assert.Equal("1234.57", Text(h, "WEIGHT"));
            int qty = 0, istat = 0, type = 0;
            db.Getint(h, "QTY", ref qty);
            Assert.Equal(42, qty);
            // The engine writes a 32-bit long, so a negative one keeps its sign in the 64-bit result.
            long signedQty = 0;
            Assert.Equal(0, db.SetString(h, "QTY", "-42", 3));
            db.GetLong(h, "QTY", ref signedQty);
            Assert.Equal(-42, signedQty);
            db.GetLogical(h, "ISTAT", ref istat);
            Assert.Equal(1, istat);
            Assert.Equal("31/01/2024", Text(h, "DAY"));
            db.GetFieldType(h, "WEIGHT", ref type);
            Assert.Equal((int)AdsFieldType.NUMERIC, type);
            // A value wider than the numeric field is refused, not cut.
            Assert.NotEqual(0, db.SetDouble(h, "WEIGHT", 1e20));
            db.CloseAllTables();
            byte[] file = File.ReadAllBytes(path);
            int header = BitConverter.ToInt16(file, 8);
            Assert.Equal("       1234.57", System.Text.Encoding.ASCII.GetString(file, header + 1 + 6, 15).Substring(1));
            Assert.Equal("20240131", System.Text.Encoding.ASCII.GetString(file, header + 1 + 6 + 15 + 4, 8));
        }

        [Fact]
        public void Engine_RunsTheUsersSelectIntoAnOrderedCursor()
        {
            MakeUsers();
            int stmt = 0, cursor = 0;
            Assert.Equal(0, db.CreateSQLStatement(conn, ref stmt));
            // The statement 020 sends to list the company folders.
            Assert.Equal(0, db.PrepareSQL(stmt, "select ROWID,CODESOC,PATH from [USERS] where NAME ='SYSTEM         ' ORDER BY CODESOC"));
            Assert.Equal(0, db.ExecuteSQL(stmt, ref cursor));
            int count = 0;
            db.GetRecordCount(cursor, 1, ref count);
            Assert.Equal(2, count);
            db.GotoTop(cursor);
            Assert.Equal("ALPHA", Text(cursor, "CODESOC"));
            Assert.Equal(18, Text(cursor, "ROWID").Length);
            db.Skip(cursor, 1);
            Assert.Equal("/data/beta", Text(cursor, "PATH"));
            Assert.Equal(0, db.PrepareSQL(stmt, "select codesoc,path from [USERS] where (NAME ='john' AND (LEFT(PATH,2)='11' OR LEFT(PATH,2)='02')) ORDER BY CODESOC"));
            Assert.Equal(0, db.ExecuteSQL(stmt, ref cursor));
            db.GetRecordCount(cursor, 1, ref count);
            Assert.Equal(0, count);
            Assert.Equal(0, db.CloseSQLStatement(stmt));
        }

        [Fact]
        public void Engine_FillsAnErrorTextAskedForWithAnEmptyStringAndALength()
        {
            // The host passes an empty string and the length it can take.
            string text = "";
            int len = 100;
            Assert.Equal(0, db.GetErrorString(5035, ref text, ref len));
            Assert.Equal("The lock failed", text);
            Assert.Equal(text.Length, len);
        }
    }
}
