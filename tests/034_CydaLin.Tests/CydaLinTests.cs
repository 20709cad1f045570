/*
 * Tests the CydaLin logger, which is given a file name and a layout pattern before Initialize
 * receives the output directory. It also tests CydaLinOcr, whose tag names map to paths in the
 * JSON that WriteOcr logs. Each logging test writes into a fresh temporary directory and reads the
 * file back only after disposing the logger. The OCR tests fill fields one at a time, as typed
 * GenericElement subtypes, and by name alone. They then check the JSON paths, the party and
 * tax-total counts, and that an unknown tag leaves no trace.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydaLin.Tests
{
    // Logger is process-wide (static log4net set-up): the two jobs run one after the other.
    [Collection("log4net")]
    public class CydaLinTests
    {
        /// <summary>
        /// A GUID keeps the directories of separate runs apart, and the returned path ends with a
        /// separator.
        /// </summary>
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cydalin-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void WriteGoesToTheNamedLogFile()
        {
            string dir = NewDir();
            var log = new CydaLin();
            // The file name and pattern are set before Initialize, which only takes the directory.
            log.SetLogFileName("ocr.log");
            log.SetLogPattern("%level %message%newline");
            log.Initialize(dir);
            log.Write(TypeLog.Warning, "first line");
            log.Write(TypeLog.Debug, "second line");
            // The file is read only after Dispose.
            log.Dispose();

            string[] lines = File.ReadAllLines(Path.Combine(dir, "ocr.log"));
            // %level prints the level names, so Warning appears as WARN and Debug as DEBUG.
            Assert.Equal(new[] { "WARN first line", "DEBUG second line" }, lines);
        }

        [Fact]
        public void OcrFieldsByTagNameAreLoggedAsJson()
        {
            string dir = NewDir();
            var ocr = new CydaLinOcr();
            ocr.SetInformation(TagName._DOCUMENT_NAME, "scan-17.pdf");
            // Lower-case "number" still reaches the document number field.
            ocr.SetInformation("number", "INV-42");          // tag names are upper-cased first
            ocr.SetInformation(TagName._TOT, "121.00", 1, 2, 3, 4);
            ocr.SetInformation(TagName._VATNUM, "BE0123456789");
            ocr.SetInformation(TagName._VATNUM, "BE0123456789");  // appended, not deduplicated
            ocr.SetInformations(new GenericElement[]
            {
                new GenericElementThird(TagName._THIRD_INFORMATION, "ACME", 0, 0, 0, 0, "C001", "BE0999999999"),
                new GenericElementVATBase(TagName._VATBASE + "21", "", 0, 0, 0, 0, "100.00", "21", "21.00"),
                new GenericElement(TagName._BNKNUM + "1", "BE68539007547034", 0, 0, 0, 0),
                new GenericElement("UNKNOWN_TAG", "ignored", 0, 0, 0, 0),
            });

            var log = new CydaLin();
            log.SetLogFileName("ocr-json.log");
            log.SetLogPattern("%message%newline");
            log.Initialize(dir);
            log.WriteOcr(TypeLog.Info, ocr);
            log.Dispose();

            // The pattern is only the message and a newline, so the whole file parses as one JSON
            // object.
            var json = JObject.Parse(File.ReadAllText(Path.Combine(dir, "ocr-json.log")));
            Assert.Equal("scan-17.pdf", (string)json.SelectToken("reference.name"));
            Assert.Equal("INV-42", (string)json.SelectToken("fields.documentnumber.value"));
            Assert.Equal("121.00", (string)json.SelectToken("fields.legalmonetarytotal.taxinclusiveamount.value"));
            Assert.Equal("ACME", (string)json.SelectToken("party.partyname.name"));
            Assert.Equal("BE0999999999", (string)json.SelectToken("party.endpoint.value"));
            // The counts are read from the OCR object, not from the logged JSON.
            Assert.Equal(2, ocr.fields.CountParty());
            Assert.Equal(1, ocr.fields.CountTaxTotal());
            // UNKNOWN_TAG matches no field, so its value never reaches the output.
            Assert.DoesNotContain("ignored", json.ToString());
        }

        [Fact]
        public void SubtypeTagsByNameAloneKeepTheValue()
        {
            var ocr = new CydaLinOcr();
            // The name-only overload still routes subtype tags: _THIRD_INFORMATION fills the party
            // name.
            ocr.SetInformation(TagName._THIRD_INFORMATION, "ACME");
            ocr.SetInformation(TagName._VATBASE + "1", "100.00");
            Assert.Equal("ACME", ocr.party.partyname.name);
            // _VATBASE with suffix "1" lands as the taxable amount of tax total index 0.
            Assert.Equal("100.00", ocr.fields.ItemTaxTotal(0).taxableamount.value);
        }
    }
}
