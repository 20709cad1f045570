/*
 * Checks that the client, body and feed classes read and write JSON with Newtonsoft and expose
 * their lists through the Count and Item methods used by COM hosts. A client holds a nested legal
 * entity, mandates with IBAN lists, bank accounts and social mandates. Feed entries of different
 * document models share one metadata type.
 */
using Newtonsoft.Json;
using Xunit;

namespace ObdaLin.CodaBox.Tests
{
    public class CodaBoxShapesTests
    {
        /// <summary>
        /// One mandate with two IBANs, one bank account and an empty list of social mandates, so
        /// the tests hit a filled list, an index past its end and an empty list.
        /// </summary>
        const string ClientJson = @"{
  ""id"": ""c-1"", ""fiduciary_id"": ""f-9"", ""client_code"": ""ACME"", ""language"": ""nl"",
  ""legal_entity"": { ""name"": ""Acme BV"", ""enterprise_num"": ""0123456789"", ""is_enterprise_num_validated"": true },
  ""coda_mandates"": [ { ""id"": ""m-1"", ""bank_id"": ""KREDBEBB"", ""state"": ""active"", ""ibans"": [""BE68539007547034"", ""BE71096123456769""] } ],
  ""bank_accounts"": [ { ""iban"": ""BE68539007547034"", ""bic"": ""KREDBEBB"", ""twikey_supported"": true, ""mandates"": [""m-1""] } ],
  ""social_mandates"": [] }";

        /// <summary>
        /// The two entries fill different metadata fields: statement numbers for one model, an
        /// invoice name for the other.
        /// </summary>
        const string FeedJson = @"{ ""id"": 7, ""feed_entries"": [
  { ""feed_index"": ""a1"", ""document_model"": ""coda"", ""metadata"": { ""first_statement_number"": 12, ""last_statement_number"": 13, ""iban"": ""BE68539007547034"", ""movement_count"": 4 } },
  { ""feed_index"": ""a2"", ""document_model"": ""purchase_invoice"", ""metadata"": { ""invoice_name"": ""INV-1.pdf"", ""provider"": ""X"" } } ] }";

        [Fact]
        public void ClientWithMandatesAndAccountsReadsBackThroughItemAndCount()
        {
            var client = JsonConvert.DeserializeObject<ClientResponse>(ClientJson);

            Assert.Equal("Acme BV", client.legal_entity.name);
            Assert.True(client.legal_entity.is_enterprise_num_validated);
            Assert.Equal(1, client.coda_mandatesCount());
            CodaMandate mandate = client.coda_mandatesItem(0);
            Assert.Equal(2, mandate.ibansCount());
            Assert.Equal("BE71096123456769", mandate.ibansItem(1));
            // Index 2 is past the two IBANs, so an empty string comes back instead of an
            // exception.
            Assert.Equal(string.Empty, mandate.ibansItem(2));
            // The method name bankAccountssItem is called as it stands.
            Assert.Equal("KREDBEBB", client.bank_accountssItem(0).bic);
            Assert.Equal(0, client.social_mandatesCount());
            // Past the end, a blank object comes back rather than an error.
            Assert.Null(client.social_mandatesItem(0).id);

            // The host builds a list through the COM wrapper and sends it back out as JSON.
            var accounts = new Bank_Accounts();
            accounts.Add(client.bank_accountssItem(0));
            // The list built by hand must serialize to a shape that reads back into the same type.
            string json = JsonConvert.SerializeObject(accounts);
            var again = JsonConvert.DeserializeObject<Bank_Accounts>(json);
            Assert.Equal(1, again.Count());
            Assert.Equal("BE68539007547034", again.Item(0).iban);
            // resetData empties the list, so Count drops from 1 to 0.
            again.resetData();
            Assert.Equal(0, again.Count());
        }

        [Fact]
        public void ClientBodySendsItsSocialMandates()
        {
            var body = JsonConvert.DeserializeObject<PostClient>(@"{ ""client_code"": ""ACME"", ""social_mandates"": [ { ""social_welfare_id"": ""sw-3"", ""validity_start"": ""2026-01-01"" } ] }");
            // Parsing the serialized body as a JObject checks the JSON names that are sent out,
            // not just the C# properties.
            var sent = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(body));
            Assert.Equal("sw-3", (string)sent["social_mandates"][0]["social_welfare_id"]);
        }

        [Fact]
        public void FeedEntriesCarryTheirMetadata()
        {
            var feed = JsonConvert.DeserializeObject<Feed>(FeedJson);
            Assert.Equal(7, feed.id);
            // Index 0 uses the statement fields of metadata and index 1 the invoice field.
            Assert.Equal(13, feed.feed_entries[0].metadata.last_statement_number);
            Assert.Equal("INV-1.pdf", feed.feed_entries[1].metadata.invoice_name);
        }
    }
}
