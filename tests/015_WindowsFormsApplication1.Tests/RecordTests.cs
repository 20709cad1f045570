using WindowsFormsApplication1;
using Xunit;

namespace FAIA.Tests
{
    /// <summary>The export's records read by field name through getValue.</summary>
    public class RecordTests
    {
        [Fact]
        public void A_depreciation_line_read_as_first_field_or_second_gives_the_first_with_text()
        {
            var line = new WBCAST { COMMENT = "Rent", REF = "R1", DBKCODE = "ACH", DOCNUMBER = "7" };

            Assert.Equal("Rent", line.getValue("COMMENT or REF", ""));
            Assert.Equal("R1", new WBCAST { REF = "R1" }.getValue("COMMENT or REF", ""));
            Assert.Equal("ACH 7", line.getValue("DBKCODE+DOCNUMBER", ""));
        }
    }
}
