/*
 * Checks two resource-backed lookups. In SQL mode, GetErrorString returns the engine error texts,
 * with and without the debug tracer, and the native ADS call fills a caller buffer.
 * GenericTools.GetScriptsArray returns database scripts in run order.
 */
using System.Linq;
using System.Text;
using Obdalin.Database;
using Obdalin.Database.Class;
using Obdalin.Database.Migration;
using Xunit;

namespace ObdalinDatabase.Tests
{
    /// <summary>
    /// What the SQL mode and the migration take from the library's resources: the engine error texts
    /// (the ADS mode asks the Advantage client for them) and the order the database scripts run in.
    /// </summary>
    public class EngineTests
    {
        [Fact]
        public void SqlMode_TranslatesEngineErrorCodes()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            string text = "";
            int len = 0;
            // Returns 0 for a known code, sets text, and sets len to the text's length.
            Assert.Equal(0, db.GetErrorString(5004, ref text, ref len));
            Assert.Equal("File not found", text);
            Assert.Equal(text.Length, len);
            // An unknown code gives a non-zero return and a text naming the code.
            Assert.NotEqual(0, db.GetErrorString(4999, ref text, ref len));
            Assert.Equal("Error code 4999 is unknown.", text);
        }

        [Fact]
        public void SqlMode_InDebugMode_CallsTheEngineThroughTheTracer()
        {
            var db = new BrideVio { TypeOfConnection = "SQL" };
            // The public database field holds the SQL implementation when TypeOfConnection is
            // "SQL".
            var sql = (Obdalin.Database.Sql.SqlDatabase)db.database;
            sql.ActivateDebug();
            string text = "";
            int len = 0;
            Assert.Equal(0, db.GetErrorString(5004, ref text, ref len));
            Assert.Equal("File not found", text);
            // The tracer keeps a reference to the same SqlDatabase instance it forwards to.
            Assert.Same(sql, sql.debug.dbInstance);
        }

        [Fact]
        public void AdsClient_WritesAnErrorTextIntoTheCallersBuffer()
        {
            var buf = new byte[100];
            // On entry, len is the buffer's capacity. On return it is the number of bytes written,
            // which is used to slice the buffer.
            nint len = buf.Length;
            Assert.Equal(0, AdsClass.AdsGetErrorString(5035, buf, ref len));
            Assert.Equal("The lock failed", Encoding.ASCII.GetString(buf, 0, (int)len));
        }

        [Fact]
        public void ClassicDatabaseScripts_RunSharedFirstThenByNumber()
        {
            string[] scripts = GenericTools.GetScriptsArray("WBCDB");
            // Twenty scripts in all: four shared BOTHDB_ scripts first, then the numbered WBCDB_
            // ones. Script 100 sorts after 01, so the order is numeric.
            Assert.Equal(20, scripts.Length);
            Assert.True(scripts.Take(4).All(s => s.StartsWith("BOTHDB_")));
            Assert.Equal("WBCDB_01_CreateFct_Empty", scripts[4]);
            Assert.Equal("WBCDB_100_CreateProcedure_CopyTable", scripts.Last());
            // A folder database gets only the shared scripts.
            Assert.Equal(scripts.Take(4), GenericTools.GetScriptsArray("DB"));
        }
    }
}
