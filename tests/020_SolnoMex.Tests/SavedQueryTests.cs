/*
 * Creates a fresh WbSql.DBF in a temporary installation, opens it exclusively and builds two tags
 * on the same key in WbSql.cdx. It then drives the saved-query calls of WbApiUtilities in a fixed
 * order: list, save, refuse a duplicate name, read back, list again and delete. Each step sees the
 * rows the previous step left, so the order matters.
 */
using System.Linq;
using Microsoft.Vbe.Interop.Forms;
using SolnoMex.Tools;
using Xunit;

namespace SolnoMex.Tests
{
    /// <summary>J6: the saved queries of WbSql.DBF (created, opened and indexed as OpenBookYear does).</summary>
    public class SavedQueryTests
    {
        [Fact]
        public void A_query_is_saved_in_chunks_listed_read_back_whole_and_deleted()
        {
            using (var install = new Installation())
            {
                DBClass_ADS db = Tables.Open(install);
                Assert.True(new SqlClass { CurrentDBClass = db }.CreateFileSql(install.Folder));
                // A new WbSql.DBF has no index file yet: it is opened without one and indexed.
                Assert.True(db.OpenFileExternal("SQL", Tables.In(install, "WbSql.DBF"), "EXCLUSIVE", false, false, false));
                // Deleted rows get a key of 100 spaces instead of their upper-cased IDSTR, so
                // lookups by name no longer reach them.
                string key = "iif(.not. deleted(),upper(IDSTR),space(100))";
                db.CreateNewIndexes(new DBClass_ADS.IndexStructure("SQL", "ID", Tables.In(install, "WbSql.cdx"), key, DBClass_ADS.IndexStructure.IndexType.idxNone));
                // The second tag uses the same expression as the first, but as a unique index.
                db.CreateNewIndexes(new DBClass_ADS.IndexStructure("SQL", "IDUNIQUE", Tables.In(install, "WbSql.cdx"), key, DBClass_ADS.IndexStructure.IndexType.idxUnique));
                var utilities = new WbApiUtilities { CurrentDBWBSQL = db };
                var list = new ComboBox();
                // The statement is 702 characters long: 35 for the prefix, 9×12 plus 31×13 for the
                // clauses, and 39×4 for the ORs. That length makes it go into several chunks.
                string statement = "SELECT NUMBER, NAME FROM ACF WHERE " + string.Join(" OR ", Enumerable.Range(1, 40).Select(i => "NUMBER = '" + i + "'"));

                Assert.True(utilities.LoadExistingQuery(list));
                // A freshly created table already lists two entries before anything is saved.
                Assert.Equal(2, list.ListCount);
                Assert.True(utilities.SaveNewQuery("ACCOUNTS", statement));
                // A second save under a name that already exists is refused.
                Assert.False(utilities.SaveNewQuery("ACCOUNTS", "SELECT 1"));
                // TrimEnd removes the padding that the read-back leaves after the statement.
                Assert.Equal(statement, utilities.SeekSelectedQuery("ACCOUNTS").TrimEnd());

                utilities.LoadExistingQuery(list);
                // The newly saved name comes last in the list, padded.
                Assert.Equal("ACCOUNTS", list.Items.Last().Trim());

                Assert.True(utilities.DeleteQuery("ACCOUNTS"));
                Assert.Equal("", utilities.SeekSelectedQuery("ACCOUNTS"));
            }
        }
    }
}
