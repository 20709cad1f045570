/*
 * Tests the reading side of ObdalinConverter. FromJsonToObdalinObject either builds a new entity
 * of a given type or writes onto an existing one, and FromJsonStringToListObject merges chunked
 * arrays into a single list. Most inputs are produced by the writing side, so each test is also a
 * round trip.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Obdalin.CYTELIO.OM;
using Xunit;

namespace Obdalin.Serializer.Tests
{
    /// <summary>
    /// JSON back to model entities without a DAL session, so no record is looked up in a
    /// database: the values come from the JSON alone.
    /// </summary>
    public class JsonToEntityTests
    {
        [Fact]
        public void A_customer_written_with_its_ids_and_third_reads_back_the_same()
        {
            var customer = EntityToJsonTests.NewCustomer("C001");

            // The customer is written with ids at level 2, so both the Id and the Third survive
            // the round trip.
            var back = (Customer)ObdalinConverter.FromJsonToObdalinObject(ObdalinConverter.FromObdalinObjectToJson(customer, true, 2), typeof(Customer));

            Assert.Equal("C001", back.Code);
            Assert.Equal("memo C001", back.Memo);
            Assert.Equal(customer.Id, back.Id);
            Assert.Equal("Name C001", back.Third.Name);
        }

        [Fact]
        public void Json_is_written_onto_an_existing_entity_and_only_model_entities_are_accepted()
        {
            var customer = EntityToJsonTests.NewCustomer("C001");

            // Only the keys present in the JSON are written, so Code, which is absent here, keeps
            // its value.
            ObdalinConverter.FromJsonToObdalinObject("{\"Memo\":\"changed\"}", customer);

            Assert.Equal("changed", customer.Memo);
            Assert.Equal("C001", customer.Code);
            // An object that is not a model entity is refused with a plain Exception, and an empty
            // string gives null.
            Assert.Throws<Exception>(() => ObdalinConverter.FromJsonToObdalinObject("{\"A\":1}", new object()));
            Assert.Null(ObdalinConverter.FromJsonToObdalinObject("", typeof(Customer)));
        }

        [Fact]
        public void An_abstract_civility_not_found_is_read_as_a_new_third_civility()
        {
            // Civility is asked for, and the result comes back as a ThirdCivility.
            var civility = ObdalinConverter.FromJsonToObdalinObject("{\"Code\":\"MR\",\"Name\":\"Mister\"}", typeof(Civility));

            Assert.Equal("MR", Assert.IsType<ThirdCivility>(civility).Code);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void A_customer_with_custom_values_reads_back_and_a_value_type_never_written_is_refused(int level)
        {
            var customer = EntityToJsonTests.NewCustomer("C001");
            // The custom values hold one int, one string and one DateTime, so each needs its own
            // type entry to be read back.
            customer.Custom = new Dictionary<string, object> { { "Score", 5 }, { "Note", "blue" }, { "Since", new DateTime(2024, 3, 1) } };
            var json = JObject.Parse(ObdalinConverter.FromObdalinObjectToJson(customer, true, level));

            var back = (Customer)ObdalinConverter.FromJsonToObdalinObject(json.ToString(), typeof(Customer));

            Assert.Equal("C001", back.Code);
            Assert.Equal(customer.Id, back.Id);
            // level 1 is read by the final-layer converter, level 2 by the layered one; the serializer never writes a Uri there
            json["Custom_ListValueTypes"][1] = "System.Uri, System";
            Assert.Throws<Newtonsoft.Json.JsonSerializationException>(() => ObdalinConverter.FromJsonToObdalinObject(json.ToString(), typeof(Customer)));
        }

        [Fact]
        public void Chunks_of_one_list_give_one_entry_for_the_pieces_of_the_same_entity()
        {
            var id = Guid.NewGuid();
            // The keys name the chunks in order, and C2's Id appears in chunk 0 and again, with
            // Memo "two", in chunk 1.
            var chunks = new Dictionary<string, string>
            {
                { "0", new JArray(new JObject { ["Code"] = "C1", ["Memo"] = "one" }, new JObject { ["Id"] = id, ["Code"] = "C2" }).ToString() },
                { "1", new JArray(new JObject { ["Id"] = id, ["Memo"] = "two" }, new JObject { ["Code"] = "C3" }).ToString() },
            };

            var list = ObdalinConverter.FromJsonStringToListObject<Customer>(chunks);

            // without a DAL session the entity named by its Id is built anew from the last piece
            Assert.Equal(3, list.Count);
            // Four pieces give three entries because the two carrying the same Id become one,
            // placed where that Id first appeared.
            Assert.Equal("one", list[0].Memo);
            Assert.Equal("two", list[1].Memo);
            Assert.Equal(id, list[1].Id);
            Assert.Equal("C3", list[2].Code);
        }
    }
}
