/*
 * Builds JSONL files for two donation forms from a folder, a contact, donors and donations, then
 * compares the written lines. Each record is one JSON object on its own line, with "$s" first as
 * its schema tag. Donations copy the folder key into "d" and the contact key into "c". Records
 * come out in the order folder, contact, donors, donations.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using ObdaLin.Functions.JSONL;
using ObdaLin.Functions.JSONL.F281;
using Xunit;

namespace ObdaLin.Functions.Tests
{
    public class JsonlTests
    {
        static OrganisationData Folder()
        {
            var folder = new OrganisationData { k = "F1", f = "01" };
            folder.i.cbein = "0123456789";
            // The language letter "N" is written as the key "nl", as the first expected line
            // shows.
            folder.n.SetLanguage("N", "Stichting Help");
            folder.a.c = "Brussel";
            return folder;
        }

        static ContactData Contact()
        {
            var contact = new ContactData { k = "C1", e = "info@example.org" };
            // SetFn splits on the space: "Ann Marie" becomes ["Ann","Marie"].
            contact.SetFn("Ann Marie");
            contact.SetLn("Peeters");
            return contact;
        }

        static PhysicalPersonData Person(string key, string first)
        {
            var person = new PhysicalPersonData { k = key, db = "1980-02-01" };
            person.SetFn(first);
            person.SetLn("Janssens");
            person.i.ssin = "80020112345";
            return person;
        }

        static string[] Lines(string path)
        {
            // The file is read as UTF-8 so each array entry is one JSON line.
            return File.ReadAllLines(path, Encoding.UTF8);
        }

        [Fact]
        public void JsonL28150WithTwoDonors()
        {
            var jsonl = new JsonL28150();
            jsonl.AddFolder(Folder());
            jsonl.AddContact(Contact());
            var corp = new OrganisationData { k = "D1" };
            corp.i.vat = "BE0987654321";
            jsonl.AddDonorCorporate(corp);
            jsonl.AddDonorIndividual(Person("D2", "Jan"));
            var first = new JSONL.F281._50.DonationData { k = "G1", b = "D1" };
            // Amounts are written with two decimals, so 250m becomes 250.00. The 2031 field is
            // only written when set, which is why the second donation has no such key.
            first.Set2060(250m);
            first.Set2031(1);
            var second = new JSONL.F281._50.DonationData { k = "G2", b = "D2" };
            second.Set2060(12.5m);
            jsonl.AddDonation(first);
            jsonl.AddDonation(second);

            string path = Path.Combine(TestFiles.NewDir(), "281_50.jsonl");
            Assert.True(jsonl.GenerateJSONL(path));
            string[] lines = Lines(path);
            // Six lines: folder, contact, corporate donor, individual donor and two donations.
            Assert.Equal(6, lines.Length);
            Assert.Equal("{\"$s\":\"urn:r:d:o:1\",\"k\":\"F1\",\"i\":{\"cbein\":\"0123456789\"},\"n\":{\"nl\":\"Stichting Help\"},\"f\":\"01\",\"a\":{\"c\":\"Brussel\"}}", lines[0]);
            Assert.Equal("{\"$s\":\"urn:r:contact\",\"k\":\"C1\",\"fn\":[\"Ann\",\"Marie\"],\"ln\":[\"Peeters\"],\"e\":\"info@example.org\"}", lines[1]);
            Assert.Equal("{\"$s\":\"urn:r:d:o:1\",\"k\":\"D1\",\"i\":{\"vat\":\"BE0987654321\"}}", lines[2]);
            Assert.Equal("D2", JObject.Parse(lines[3])["k"].ToString());
            Assert.Equal("{\"$s\":\"urn:f:d:2024:50:65\",\"k\":\"G1\",\"d\":\"F1\",\"c\":\"C1\",\"b\":\"D1\",\"2031\":1,\"2060\":250.00}", lines[4]);
            Assert.Equal("{\"$s\":\"urn:f:d:2024:50:65\",\"k\":\"G2\",\"d\":\"F1\",\"c\":\"C1\",\"b\":\"D2\",\"2060\":12.50}", lines[5]);
        }

        [Fact]
        public void JsonL28171WithTwoDonors()
        {
            var jsonl = new JsonL28171();
            jsonl.AddFolder(Folder());
            jsonl.AddContact(Contact());
            jsonl.AddDonorIndividual(Person("D1", "Jan"));
            jsonl.AddDonorIndividual(Person("D2", "Els"));
            // A second donor with key D2 is not written. The six lines and the "Els" record at
            // index 3 show that the first one added is kept.
            jsonl.AddDonorIndividual(Person("D2", "Duplicate"));
            var first = new JSONL.F281._71.DonationData { k = "G1", b = "D1" };
            first.Set2060(40m);
            var second = new JSONL.F281._71.DonationData { k = "G2", b = "D2" };
            second.Set2060(3m);
            jsonl.AddDonation(first);
            jsonl.AddDonation(second);

            string path = Path.Combine(TestFiles.NewDir(), "281_71.jsonl");
            Assert.True(jsonl.GenerateJSONL(path));
            string[] lines = Lines(path);
            Assert.Equal(6, lines.Length);
            Assert.Equal("{\"$s\":\"urn:r:d:p:1\",\"k\":\"D2\",\"i\":{\"ssin\":\"80020112345\"},\"fn\":[\"Els\"],\"ln\":[\"Janssens\"],\"db\":\"1980-02-01\"}", lines[3]);
            // The donation's "b" points at the donor key, and its schema tag differs from the
            // other form's.
            Assert.Equal("{\"$s\":\"urn:f:d:2024:71:65\",\"k\":\"G2\",\"d\":\"F1\",\"c\":\"C1\",\"b\":\"D2\",\"2060\":3.00}", lines[5]);
        }

        [Fact]
        public void MissingMandatoryDataThrows()
        {
            // A donation without its key cannot be indexed.
            var jsonl = new JsonL28171();
            jsonl.AddFolder(Folder());
            jsonl.AddContact(Contact());
            Assert.Throws<ArgumentNullException>(() => jsonl.AddDonation(new JSONL.F281._71.DonationData { b = "D1" }));

            // A donation before the folder has no folder key to copy.
            var noFolder = new JsonL28150();
            Assert.Throws<NullReferenceException>(() => noFolder.AddDonation(new JSONL.F281._50.DonationData { k = "G1" }));
        }
    }
}
