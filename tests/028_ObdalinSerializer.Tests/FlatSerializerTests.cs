/*
 * Tests ObdalinSerializer.FromObjectToJson, which takes an entity and its type. The output is read
 * back with JavaScriptSerializer into a dictionary so each key can be checked on its own.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Obdalin.CYTELIO.OM;
using Xunit;

namespace Obdalin.Serializer.Tests
{
    /// <summary>
    /// The flat serializer writes an entity's own values, names a related entity by its code
    /// and leaves the Guid ids out.
    /// </summary>
    public class FlatSerializerTests
    {
        [Fact]
        public void An_opportunity_is_written_flat_with_the_code_of_its_type()
        {
            // Source is given only a code, while Date and Description are left unset to show the
            // two ways unset values are handled.
            var opportunity = new Opportunity { Code = "OP1", Name = "Big deal", ExpectedClosingDate = new DateTime(2026, 3, 1, 10, 30, 0), Source = new OpportunitySource { Code = "FAIR" } };

            var json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(ObdalinSerializer.FromObjectToJson(opportunity, typeof(Opportunity)));

            Assert.Equal("OP1", json["Code"]);
            Assert.Equal("Big deal", json["Name"]);
            // The local time of 10:30 is written unchanged, in ISO form to the second, with a Z
            // suffix.
            Assert.Equal("2026-03-01T10:30:00Z", json["ExpectedClosingDate"]);
            // An unset Date is written as an empty string, while an unset Description is not
            // written at all.
            Assert.Equal("", json["Date"]);
            // The related Source appears as SourceCode, and its Source_Id does not appear.
            Assert.Equal("FAIR", json["SourceCode"]);
            Assert.False(json.ContainsKey("Source_Id"));
            Assert.False(json.ContainsKey("Description"));
        }

        [Fact]
        public void A_third_that_declares_mandatory_fields_is_written_flat()
        {
            var third = new Third { Code = "T1", Name = "First third" };

            var json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(ObdalinSerializer.FromObjectToJson(third, typeof(Third)));

            Assert.Equal("T1", json["Code"]);
            Assert.Equal("First third", json["Name"]);
        }
    }
}
