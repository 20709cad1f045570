/*
 * Tests SerializeToInvoiceArgumentsStream, which turns raw query rows (positional object arrays)
 * into JSON according to the result type and the entity type. The last test also covers
 * SerializeToStream on single values. Stream is the shared helper: it starts each call with an
 * empty path, so every call reads its rows from the first one, and it parses the UTF-8 bytes as an
 * array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using Xunit;

namespace Obdalin.Serializer.Tests
{
    /// <summary>
    /// Byte streams for HTTP answers: query rows mapped to the light view models by result
    /// type, entities through the resumable serializer, other values through plain JSON.
    /// </summary>
    public class ResponseStreamTests
    {
        private static JArray Stream<T>(string resultType, IList rows)
        {
            string path = "";
            return JArray.Parse(Encoding.UTF8.GetString(ObdalinConverter.SerializeToInvoiceArgumentsStream<T>(resultType, rows, false, ref path, 1, false)));
        }

        [Fact]
        public void An_invoice_row_gives_its_line_with_discount_and_vat_worked_out()
        {
            Guid documentId = Guid.NewGuid();
            // A 24-column invoice detail row; any column left unset stays null.
            var row = new object[24];
            row[0] = "C001"; row[1] = "Acme"; row[2] = "INV-7"; row[3] = new DateTime(2026, 1, 31); row[4] = 12; row[5] = 653.4m;
            row[6] = 653.4m; row[7] = 3; row[9] = "Chair"; row[10] = "CH"; row[11] = new DateTime(2026, 1, 1); row[12] = 21m;
            row[13] = 10m; row[14] = 200m; row[15] = "V21"; row[16] = 21m; row[17] = documentId.ToString(); row[19] = "1"; row[23] = false;

            // The "invoiceById" result type selects the detailed invoice mapping.
            var invoice = Stream<DocumentHeader>("invoiceById", new List<IList> { row }).Single();

            Assert.Equal("INV-7", (string)invoice["InvoiceNumber"]);
            // The document id is given as a string and comes back as a Guid.
            Assert.Equal(documentId, (Guid)invoice["DocumentHeaderId"]);
            Assert.Equal("C001", (string)invoice["Customer"]["Code"]);
            Assert.Equal(12, (int)invoice["Customer"]["DaysOverDue"]);
            var line = invoice["ListDetails"].Single();
            // The expected figures agree with 200 less 10 percent giving 180 per unit, 3 units
            // giving 540, and 21 percent VAT on 540 giving 113.4, which together make 653.4. They
            // also give 600 before the discount and 60 taken off.
            Assert.Equal(180m, (decimal)line["UnitPriceAfterDiscount"]);
            Assert.Equal(540m, (decimal)line["AmountAfterDiscount"]);
            Assert.Equal(113.4m, (decimal)line["VatAmount"]);
            Assert.Equal(600m, (decimal)invoice["SumOriginalAmount"]);
            Assert.Equal(60m, (decimal)invoice["DiscountValue"]);
            Assert.Equal(3, (int)invoice["TotalQuantity"]);
        }

        [Fact]
        public void Each_invoice_of_the_summary_lists_only_its_own_line()
        {
            // Two 17-column rows describe two invoices, INV-1 and INV-2, with one item each.
            var rows = new List<IList>();
            foreach (string n in new[] { "1", "2" })
            {
                var row = new object[17];
                row[0] = "INV-" + n; row[1] = 0; row[2] = 10m; row[3] = new DateTime(2026, 1, 1); row[7] = false;
                row[8] = "C001"; row[9] = "Acme"; row[11] = "Item " + n; row[12] = "I" + n; row[15] = n;
                rows.Add(row);
            }

            // A null result type with DocumentHeader selects the summary mapping, where each
            // invoice must list only the item from its own row.
            var invoices = Stream<DocumentHeader>(null, rows);

            Assert.Equal(new[] { "I1" }, invoices[0]["ListDetails"].Select(x => (string)x["Item"]["Code"]));
            Assert.Equal(new[] { "I2" }, invoices[1]["ListDetails"].Select(x => (string)x["Item"]["Code"]));
        }

        [Fact]
        public void Customer_rows_follow_the_result_type()
        {
            Guid id = Guid.NewGuid();
            // With a null result type, the five columns of a Customer row map to the summary
            // fields, among them CompanyName, Amount and Id.
            var summary = Stream<Customer>(null, new List<IList> { new object[] { "C001", "Acme", 5, 99.5m, id.ToString() } }).Single();
            // Each result type expects its own column layout, and in all three the last column
            // holds the id.
            var contact = Stream<Customer>("customerContactInfo", new List<IList> { new object[] { "0470", "02", null, "a@b.be", "acme", "acme.be", null, null, null, id.ToString(), null } }).Single();
            var address = Stream<Customer>("customerAddressInfo", new List<IList> { new object[] { "Main 1", "Brussels", "Dock 2", "Antwerp", null, id.ToString() } }).Single();

            Assert.Equal("Acme", (string)summary["CompanyName"]);
            Assert.Equal(99.5m, (decimal)summary["Amount"]);
            Assert.Equal(id, (Guid)summary["Id"]);
            Assert.Equal("a@b.be", (string)contact["EmailAddress"]);
            Assert.Equal(id, (Guid)contact["EmailAddress_Id"]);
            // A null id column gives Guid.Empty, while the filled ones take the row's id.
            Assert.Equal(Guid.Empty, (Guid)contact["Skype_Id"]);
            Assert.Equal("Antwerp", (string)address["ShippingAddressTown"]);
            Assert.Equal(id, (Guid)address["ShippingAddress_Id"]);
            // An unknown result type gives an empty array rather than an error.
            Assert.Empty(Stream<Customer>("customerSomethingElse", new List<IList> { new object[] { "C001" } }));
        }

        [Fact]
        public void An_entity_goes_through_the_model_serializer_and_other_values_through_plain_json()
        {
            string path = "";
            // A model entity goes through the model serializer, which records its
            // assembly-qualified type in "$type".
            var entity = JObject.Parse(Encoding.UTF8.GetString(ObdalinConverter.SerializeToStream(EntityToJsonTests.NewCustomer("C001"), false, ref path, 1, false)));
            // A value that is not an entity goes through plain JSON, where a date takes the
            // /Date(milliseconds since the Unix epoch)/ form.
            var plain = Encoding.UTF8.GetString(ObdalinConverter.SerializeToStream(new { Date = new DateTime(2026, 1, 2, 0, 0, 0, DateTimeKind.Utc) }, false, ref path, 1, false));

            Assert.Equal("Obdalin.CYTELIO.OM.Customer, Obdalin.CYTELIO.OM", (string)entity["$type"]);
            Assert.Equal("{\"Date\":\"\\/Date(1767312000000)\\/\"}", plain);
        }
    }
}
