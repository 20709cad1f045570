/*
 * Checks how the export's record classes answer getValue with the two combined forms. "A or B"
 * gives the first field when it has text, and otherwise the second. "A+B" joins both fields with a
 * space between them.
 */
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
            // All four fields are set, so both forms see text in their first field.
            var line = new WBCAST { COMMENT = "Rent", REF = "R1", DBKCODE = "ACH", DOCNUMBER = "7" };

            Assert.Equal("Rent", line.getValue("COMMENT or REF", ""));
            // This record has no COMMENT, so the "or" form falls back to REF.
            Assert.Equal("R1", new WBCAST { REF = "R1" }.getValue("COMMENT or REF", ""));
            // DBKCODE "ACH" and DOCNUMBER "7" are joined with a single space to give "ACH 7".
            Assert.Equal("ACH 7", line.getValue("DBKCODE+DOCNUMBER", ""));
        }

        [Fact]
        public void The_other_records_read_as_first_field_or_second_give_the_first_with_text()
        {
            // Each record type comes with two of its own text fields, and both are filled, so "or"
            // must pick the first and "+" must join them.
            var records = new (ZALRINEXObject Record, string First, string Second)[]
            {
                (new WBCACF { NAME11 = "One", NAME21 = "Two" }, "NAME11", "NAME21"),
                (new WBCACT { COMMENT = "One", MATCHNO = "Two" }, "COMMENT", "MATCHNO"),
                (new WBCANF { NAME1 = "One", NAME2 = "Two" }, "NAME1", "NAME2"),
                (new WBCANT { COMMENT = "One", MATCHNO = "Two" }, "COMMENT", "MATCHNO"),
                (new WBCASF { NAME1 = "One", NAME2 = "Two" }, "NAME1", "NAME2"),
                (new WBCCODEVAT { DESC1 = "One", DESC2 = "Two" }, "DESC1", "DESC2"),
                (new WBCDBK { DBKID = "One", DBKDESC = "Two" }, "DBKID", "DBKDESC"),
            };

            // Assert.All checks every record and reports each element that fails.
            Assert.All(records, r =>
            {
                Assert.Equal("One", r.Record.getValue(r.First + " or " + r.Second, ""));
                Assert.Equal("One Two", r.Record.getValue(r.First + "+" + r.Second, ""));
            });
        }
    }
}
