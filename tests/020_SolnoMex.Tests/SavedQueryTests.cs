/*
 * Saves a long statement under a name through WbApiUtilities, lists the saved names into a Forms
 * ComboBox, reads the statement back whole and deletes it. This runs on a fresh installation whose
 * query table already holds two entries.
 */
using System.Linq;
using Microsoft.Vbe.Interop.Forms;
using Xunit;

namespace SolnoMex.Tests
{
    /// <summary>The saved queries of WbSql.DBF, created, opened and indexed by OpenBookYear on a fresh installation.</summary>
    public class SavedQueryTests
    {
        [Fact]
        public void A_query_is_saved_in_chunks_listed_read_back_whole_and_deleted()
        {
            using (var company = new Company())
            {
                WbApiUtilities utilities = company.Obdalin.Utilities;
                var list = new ComboBox();
                // The statement of forty OR terms must come back equal after TrimEnd, so its
                // chunks are joined in order.
                string statement = "SELECT NUMBER, NAME FROM ACF WHERE " + string.Join(" OR ", Enumerable.Range(1, 40).Select(i => "NUMBER = '" + i + "'"));

                Assert.True(utilities.LoadExistingQuery(list));
                Assert.Equal(2, list.ListCount);
                Assert.True(utilities.SaveNewQuery("ACCOUNTS", statement));
                // A second save under a name already in use is refused.
                Assert.False(utilities.SaveNewQuery("ACCOUNTS", "SELECT 1"));
                Assert.Equal(statement, utilities.SeekSelectedQuery("ACCOUNTS").TrimEnd());

                utilities.LoadExistingQuery(list);
                Assert.Equal("ACCOUNTS", list.Items.Last().Trim());

                Assert.True(utilities.DeleteQuery("ACCOUNTS"));
                // After deletion the lookup gives an empty string.
                Assert.Equal("", utilities.SeekSelectedQuery("ACCOUNTS"));
            }
        }
    }
}
