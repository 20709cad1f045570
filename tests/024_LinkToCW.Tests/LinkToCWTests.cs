/*
 * Tests LinkToCWObjClass against a local CompanyWebService, which ServiceFixture starts once for
 * the class after pointing the link's CompanyWebUrl setting at it in memory. Each test gets a new
 * link object and its own temporary data folder, which Dispose deletes. Session runs Init then
 * Login. Company downloads a VAT number's document and parses the saved file into CompanyData. The
 * tests cover call order, one dated file per VAT number, keeping the last file when a download
 * fails, the error document for an unknown number, the two document formats, and downloading
 * publications and full reports under predictable file names.
 */
using System;
using System.IO;
using CompanyWebServer;
using LinkToCW;
using Xunit;

namespace LinkToCW.Tests
{
    // The replacement service on 127.0.0.1, where the part's CompanyWebUrl setting is pointed (Mono's settings provider
    // does not read the test assembly's config file, so the setting is set in memory, as a user.config would).
    public class ServiceFixture : IDisposable
    {
        /// <summary>
        /// Listens on port 18024 and accepts the demo credentials that Login uses.
        /// </summary>
        public readonly CompanyWebService Service = new CompanyWebService("http://127.0.0.1:18024/", "demo", "demo");
        public ServiceFixture()
        {
            // Settings.Default is static, so it is fetched by reflection with a null target and
            // written through the SettingsBase indexer.
            var settings = typeof(LinkToCWObjClass).Assembly.GetType("LinkToCW.Properties.Settings").GetProperty("Default").GetValue(null);
            ((System.Configuration.SettingsBase)settings)["CompanyWebUrl"] = "http://127.0.0.1:18024/";
            // The service starts only after the URL is set, before any test of the class runs.
            Service.Start();
        }
        public void Dispose() { Service.Dispose(); }
    }

    // Paths in the part are joined with '\': run under Mono with MONO_IOMAP=all.
    public class LinkToCWTests : IClassFixture<ServiceFixture>, IDisposable
    {
        private const string NewFormatVat = "0411222333";
        private const string OldFormatVat = "0455666777";
        /// <summary>
        /// Each test instance gets a new GUID, so every test works in its own folder.
        /// </summary>
        private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "ltcw" + Guid.NewGuid().ToString("N"));
        private readonly LinkToCWObjClass _link = new LinkToCWObjClass();

        /// <summary>
        /// Taking the fixture ties the class to the one service instance xUnit creates before its
        /// tests.
        /// </summary>
        public LinkToCWTests(ServiceFixture fixture) { }

        public void Dispose()
        {
            if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
        }

        private void Session(string language = "F")
        {
            // Init returns 0 on success and creates the CompanyWeb folder under the data path.
            Assert.Equal(0, _link.Init(_dataDir, language));
            Assert.Equal(0, _link.Login("demo", "demo"));
        }

        private CompanyData Company(string vat)
        {
            Assert.Equal(0, _link.DownloadInformation(vat));
            CompanyData data;
            // refreshCompanyData reads the file that DownloadInformation saved, so the download
            // must come first.
            Assert.Equal(0, _link.refreshCompanyData(vat, out data));
            return data;
        }

        [Fact]
        public void InitCreatesWorkingFolderAndLoginNeedsInit()
        {
            // Login before Init returns 1 with "Initialisation not done", and Init with an empty
            // folder returns 2.
            Assert.Equal(1, _link.Login("demo", "demo"));
            Assert.Equal("Initialisation not done", _link.Message());
            Assert.Equal(2, _link.Init("", "F"));
            Session();
            Assert.True(Directory.Exists(Path.Combine(_dataDir, "CompanyWeb")));
            Assert.Equal("", _link.Message());
        }

        [Fact]
        public void DownloadSavesOneDatedFilePerVat()
        {
            Session();
            Assert.Equal(0, _link.DownloadInformation(NewFormatVat));
            // A second download on the same day rewrites the file named after the VAT number and
            // the day, so one file remains.
            Assert.Equal(0, _link.DownloadInformation(NewFormatVat));
            var files = Directory.GetFiles(Path.Combine(_dataDir, "CompanyWeb"), NewFormatVat + "*");
            Assert.Single(files);
            Assert.EndsWith(NewFormatVat + "_" + DateTime.Today.ToString("yyyyMMdd") + ".XML", files[0]);
            Assert.Contains("<Score>12</Score>", File.ReadAllText(files[0]));
        }

        [Fact]
        public void FailedDownloadKeepsThePreviousFile()
        {
            Session();
            Assert.Equal(0, _link.DownloadInformation(NewFormatVat));
            var settings = (System.Configuration.SettingsBase)typeof(LinkToCWObjClass).Assembly.GetType("LinkToCW.Properties.Settings").GetProperty("Default").GetValue(null);
            // Nothing listens on port 1, so the download returns 5. The setting is static and
            // shared by every test, so finally restores it.
            settings["CompanyWebUrl"] = "http://127.0.0.1:1/";
            try { Assert.Equal(5, _link.DownloadInformation(NewFormatVat)); }
            finally { settings["CompanyWebUrl"] = "http://127.0.0.1:18024/"; }
            CompanyData data;
            // The file from the first download is still there and still parses.
            Assert.Equal(0, _link.refreshCompanyData(NewFormatVat, out data));
            Assert.Equal("Bouwwerken Testmans", data.Name);
        }

        [Fact]
        public void UnknownVatGivesTheErrorDocumentAndTheCodesMessage()
        {
            const string vat = "0999999999";
            Session();
            Assert.Equal(0, _link.DownloadInformation(vat));
            CompanyData data;
            // For an unknown number the download succeeds with an error document, but refresh
            // returns 4 and leaves Name null.
            Assert.Equal(4, _link.refreshCompanyData(vat, out data));
            Assert.StartsWith("Problem refreshing data from XML. ", _link.Message());
            Assert.Null(data.Name);
        }

        [Fact]
        public void NewFormatFillsScoreBalanceAndPayments()
        {
            // With language N, ReportNL and ReportFR each still end with their own lang parameter.
            Session("N");
            var data = Company(NewFormatVat);
            Assert.Equal("Bouwwerken Testmans", data.Name);
            Assert.Equal("NV", data.JurVormNL);
            Assert.Equal("014", data.JurVormID);
            Assert.Equal(1.2, data.dbleBarometer);
            Assert.NotNull(data.imgBarometer);
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), data.ImportDate);
            Assert.Equal("2023", data.LastYear);
            // Balance figures stay strings as the document gives them, while barometer, employees
            // and payments are doubles.
            Assert.Equal("2150000.40", data.Balans.Year.Rub70);
            Assert.Equal(23.5, data.dblEmployees);
            Assert.Equal(1, data.NbrWarnings());
            Assert.Equal(1, data.NbrRSZs());
            Assert.Equal("Dagvaarding RSZ", ((CompaniesFirmRSZsRSZ)data.RSZs[0]).rszText);
            Assert.Equal(10.25, data.dblPayment60_90);
            Assert.EndsWith("lang=N", data.ReportNL);
            Assert.EndsWith("lang=F", data.ReportFR);
        }

        [Fact]
        public void OldFormatFillsLanguagePairsAndPublications()
        {
            Session();
            // The old format fills FR and NL variants of the name, legal form and city. Its
            // warnings and publications are indexed from 0.
            var data = Company(OldFormatVat);
            Assert.Equal("SPRL", data.JurVormFR);
            Assert.Equal("Menuiserie Générale Exemple", data.NameFR);
            Assert.Equal("Brussel", data.CityNL);
            Assert.Equal(-0.5, data.dbleBarometer);
            Assert.NotNull(data.imgBarometer);
            Assert.Equal("1", data.FailedChangeDate);
            Assert.Equal(2, data.NbrWarningsFr());
            Assert.Equal("Fiscale schuld", data.Warnings_NL[1]);
            Assert.Equal(3, data.NbrPublications());
            Assert.Equal("1002", ((Publications)data.Publications[1]).PubID);
        }

        [Fact]
        public void DownloadsPublicationsBalanceSheetAndFullReport()
        {
            Session();
            var data = Company(OldFormatVat);
            // Publication 0 is a balance sheet saved as .mht, named from the VAT number, its date
            // and language, and publication 1 is a PDF.
            var balance = (Publications)data.Publications[0];
            var pdf = (Publications)data.Publications[1];
            var rft = (Publications)data.Publications[2];

            string fileName;
            Assert.Equal(0, _link.DwnldPub(pdf, out fileName));
            Assert.StartsWith("%PDF", File.ReadAllText(fileName));
            // ExistingPubName finds the file just written.
            Assert.Equal(fileName, _link.ExistingPubName(pdf));

            Assert.Equal(0, _link.DwnldPub(balance, out fileName));
            Assert.EndsWith(OldFormatVat + "_20240715_FR.mht", fileName);
            Assert.Contains("Content-Location: " + balance.JRCA_URL, File.ReadAllText(fileName));
            // The paths are compared as full paths, so differences in how they are written do not
            // count.
            Assert.Equal(Path.GetFullPath(fileName), Path.GetFullPath(_link.ExistingPubName(balance)));

            Assert.Equal(0, _link.DwnldPub(rft, out fileName));
            // The third publication, held in rft, is saved as a multipart/related document.
            Assert.Contains("multipart/related", File.ReadAllText(fileName));

            Assert.Equal(0, _link.DwnldFullReport(data.ReportFR, OldFormatVat, "20241201", out fileName));
            Assert.EndsWith(OldFormatVat + "_20241201_FR.mht", fileName);
            Assert.Contains("Content-Location: " + data.ReportFR, File.ReadAllText(fileName));
            Assert.Equal(fileName, _link.ExistingFRName(OldFormatVat, "20241201"));
        }

        [Fact]
        public void FindsTheBalanceSheetUnderAFolderWithAnUnderscore()
        {
            // The data folder's name holds an underscore, like the balance file names, and
            // ExistingPubName must still find the file.
            Assert.Equal(0, _link.Init(Path.Combine(_dataDir, "my_data"), "F"));
            Assert.Equal(0, _link.Login("demo", "demo"));
            var balance = (Publications)Company(OldFormatVat).Publications[0];
            string fileName;
            Assert.Equal(0, _link.DwnldPub(balance, out fileName));
            Assert.Equal(Path.GetFullPath(fileName), Path.GetFullPath(_link.ExistingPubName(balance)));
        }

        [Fact]
        public void RefusesUrlsOfTheWrongKind()
        {
            Session();
            string fileName;
            // A publication URL given as a full report returns 5 with "bad url". A publication
            // without a URL also returns 5, with its own message.
            Assert.Equal(5, _link.DwnldFullReport("http://127.0.0.1:18024/pub.asp?vat=0455666777", OldFormatVat, "20241201", out fileName));
            Assert.Equal("bad url", _link.Message());
            Assert.Equal(5, _link.DwnldPub(new Publications { PubID = "1" }, out fileName));
            Assert.Equal("Missing URL for this publication", _link.Message());
        }
    }
}
