/*
 * Tests the writing side of ObdalinConverter on in-memory entities. FromObdalinObjectToJson
 * handles a single entity, with an ids flag and an optional level, and FromListObdalinOBjectToJson
 * writes an array. SerializeToStream writes chunked output: it reads the resume path passed by ref
 * and writes back where the next call should continue. NewCustomer is shared with the other
 * serializer test files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Obdalin.CYTELIO.OM;
using Xunit;

namespace Obdalin.Serializer.Tests
{
    /// <summary>
    /// Model entities, built in memory (no DAL session), to JSON: ids only when asked, related
    /// entities only down to the level asked, long lists in chunks that resume from a saved path.
    /// </summary>
    public class EntityToJsonTests
    {
        internal static Customer NewCustomer(string code)
        {
            // The Third is attached so the level tests have a related entity to include or leave
            // out.
            var customer = new Customer { Code = code, Memo = "memo " + code, Third = new Third { Code = "T" + code, Name = "Name " + code } };
            customer.Id = Guid.NewGuid();
            return customer;
        }

        [Fact]
        public void A_customer_is_written_with_its_code_and_its_id_only_when_ids_are_shown()
        {
            var customer = NewCustomer("C001");

            var withIds = JObject.Parse(ObdalinConverter.FromObdalinObjectToJson(customer, true));
            var withoutIds = JObject.Parse(ObdalinConverter.FromObdalinObjectToJson(customer, false));

            Assert.Equal("C001", (string)withIds["Code"]);
            Assert.Equal("memo C001", (string)withIds["Memo"]);
            Assert.Equal(customer.Id, (Guid)withIds["Id"]);
            Assert.Equal("C001", (string)withoutIds["Code"]);
            // With ids off, both the entity's own Id and the foreign key Third_Id are left out of
            // the JSON.
            Assert.Null(withoutIds["Id"]);
            Assert.Null(withoutIds["Third_Id"]);
        }

        [Fact]
        public void Related_entities_are_written_only_below_the_first_level()
        {
            var customer = NewCustomer("C001");

            var levelOne = JObject.Parse(ObdalinConverter.FromObdalinObjectToJson(customer, false, 1));
            var levelTwo = JObject.Parse(ObdalinConverter.FromObdalinObjectToJson(customer, false, 2));

            // Level 1 writes only the customer's own values, while level 2 adds the Third and
            // records the level used as TotalLevel.
            Assert.Null(levelOne["Third"]);
            Assert.Equal(2, (int)levelTwo["TotalLevel"]);
            Assert.Equal("Name C001", (string)levelTwo["Third"]["Name"]);
        }

        [Fact]
        public void A_null_entity_gives_an_empty_string_and_a_list_gives_an_array()
        {
            // A null entity gives "" rather than "null", so a caller must check for the empty
            // string before parsing.
            Assert.Equal("", ObdalinConverter.FromObdalinObjectToJson(null, true));
            var array = JArray.Parse(ObdalinConverter.FromListObdalinOBjectToJson(new BaseOM[] { NewCustomer("C1"), NewCustomer("C2") }, false));
            Assert.Equal(new[] { "C1", "C2" }, array.Select(x => (string)x["Code"]));
        }

        [Fact]
        public void A_long_list_comes_in_chunks_that_resume_from_the_saved_path()
        {
            var customers = Enumerable.Range(1, 150).Select(i => NewCustomer("C" + i.ToString("000"))).ToList();
            // An empty path starts at the first entry, and each call replaces path with the point
            // where the next call should resume.
            string path = "";

            var first = JArray.Parse(Encoding.UTF8.GetString(ObdalinConverter.SerializeToStream(customers, false, ref path, 1, false)));
            // With 150 customers, the first chunk holds 101 entries and leaves the path "100|".
            // The second call resumes after that point and writes the other 49, with no entry
            // repeated or skipped.
            Assert.Equal("100|", path);
            var second = JArray.Parse(Encoding.UTF8.GetString(ObdalinConverter.SerializeToStream(customers, false, ref path, 1, false)));

            Assert.Equal(101, first.Count);
            Assert.Equal(customers.Select(c => c.Code), first.Concat(second).Select(x => (string)x["Code"]));
        }

        [Fact]
        public void A_list_that_ends_on_the_limit_leaves_nothing_to_resume()
        {
            // With exactly 101 customers, the first call writes all of them.
            var customers = Enumerable.Range(1, 101).Select(i => NewCustomer("C" + i)).ToList();
            string path = "";

            ObdalinConverter.SerializeToStream(customers, false, ref path, 1, false);
            // The second call finds nothing left, returns an empty array and leaves path empty,
            // which is how a caller knows the list is finished.
            var rest = JArray.Parse(Encoding.UTF8.GetString(ObdalinConverter.SerializeToStream(customers, false, ref path, 1, false)));

            Assert.Empty(rest);
            Assert.Equal("", path);
        }

        [Fact]
        public void Writing_a_row_keeps_the_id_of_its_vat()
        {
            var row = new Obdalin.CYTELIO.OM.Logistics.DocumentRow();
            var vatId = Guid.NewGuid();
            row.Vat_Id = vatId;

            // Serializing must not change the row: Vat_Id stays on the object and, because ids are
            // shown, is also written to the JSON.
            var json = JObject.Parse(ObdalinConverter.FromObdalinObjectToJson(row, true, 1));

            Assert.Equal(vatId, row.Vat_Id);
            Assert.Equal(vatId, (Guid)json["Vat_Id"]);
        }
    }
}
