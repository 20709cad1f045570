/*
 * Runs the Logistics DepService facade end to end against a local DEP server. DepFixture picks a
 * free loopback port, registers the application as a client, and seeds one user, one licence, a
 * Peppol module type and two Peppol receivers. It then starts the server and makes a temporary
 * work folder. xunit builds that fixture once and shares it with every test in the "dep"
 * collection, and the assembly attribute turns off parallel runs, so tests never hit the shared
 * server at the same time. Each test takes a new facade from New(). Tests that need a folder
 * create one under a random name, so they never collide on folder codes on the shared server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Logistics.Tests
{
    /// <summary>
    /// The DEP REST stand-in (stubs/DepServer) on a free 127.0.0.1 port, with the Logistics application as client,
    /// one user on a licence and the PEPPOL directory entries.
    /// </summary>
    public class DepFixture : IDisposable
    {
        /// <summary>
        /// Application id that the constructor registers on the server through AddClient before the
        /// data is seeded.
        /// </summary>
        public const string LogisticsAppId = "ae42d422-bdc9-423a-b881-eb50baeccc6a";
        public readonly DepServer.Server Server;
        public readonly string Host;
        public readonly string WorkDir;

        public DepFixture()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped at once so
            // that DepServer can bind the same port number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Server = new DepServer.Server(port);
            Server.AddClient(LogisticsAppId);
            // The seed JSON is written with single quotes so it needs no escaping, and Replace
            // turns them into double quotes before Seed reads it. Tests rely on BE0123456789 being
            // a registered receiver that supports ubl-be, and on BE0555666777 being absent from
            // the list.
            Server.Seed(@"{
                'users': [ { 'id': 'u1', 'username': 'shop', 'password': 'secret', 'license_id': 'lic1', 'dealer_id': 'd1', 'is_enabled': true, 'level': 0 } ],
                'licenses': [ { 'id': 'lic1', 'serial': 'SER-0001', 'name': 'Shop licence', 'dealer_id': 'd1', 'is_enabled': true } ],
                'modulestypes': [ { 'id': 'mt1', 'code': '40a7d0c4-e15d-477d-b2a2-7c1b53cb2c82', 'name': 'Peppol' } ],
                'peppol_receivers': [ { 'scheme_id': '9925', 'value': 'BE0123456789', 'supported_formats': { 'invoice': [ 'ubl-be' ], 'creditnote': [ 'ubl-be' ] } },
                                      { 'scheme_id': '9925', 'value': '0123456789', 'supported_formats': { 'invoice': [ 'ubl-be' ] } } ]
            }".Replace('\'', '"'));
            Server.Start();
            // Host is the server URL without its trailing slash. It is the value New() passes to
            // ChangeEndpointService.
            Host = Server.Url.TrimEnd('/');
            // A GUID in "N" form (32 hex digits, no dashes) makes the folder name unique for each
            // fixture, so separate runs never share upload files.
            WorkDir = Path.Combine(Path.GetTempPath(), "dep025-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
        }

        /// <summary>The facade as the logistics host sets it up.</summary>
        public DepService New()
        {
            // Each call returns a separate facade. The tokenSession and batchId that tests read
            // belong to this instance only, so one test's login or open batch never leaks into
            // another test.
            var dep = new DepService();
            dep.Logfile = "";
            dep.ChangeApplicationId("Logistics");
            dep.ChangeEndpointService(Host);
            return dep;
        }

        public void Dispose()
        {
            Server.Stop();
            // Cleanup is best effort: a file still held open would make Delete throw, and the
            // empty catch keeps that from failing the fixture's disposal.
            try { Directory.Delete(WorkDir, true); } catch { }
        }
    }

    /// <summary>
    /// The collection name "dep" ties LogisticsTests to the one shared DepFixture, which xunit
    /// passes into its constructor.
    /// </summary>
    [CollectionDefinition("dep")]
    public class DepCollection : ICollectionFixture<DepFixture> { }

    /// <summary>Logistics.DepService through 003 against the DEP stand-in.</summary>
    [Collection("dep")]
    public class LogisticsTests
    {
        readonly DepFixture fx;
        public LogisticsTests(DepFixture fx) { this.fx = fx; }

        /// <summary>
        /// Adds the first 8 hex digits of a new GUID to the prefix, e.g. "SHOP" becomes
        /// "SHOP3f9a0c12".
        /// </summary>
        static string Unique(string p) { return p + Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>
        /// Creates a folder with the seeded login, using a VAT number that is a registered Peppol
        /// receiver. It asserts that a non-empty id came back, returns that id and hands back the
        /// random folder name through the out parameter.
        /// </summary>
        string NewFolder(DepService dep, out string name)
        {
            name = Unique("SHOP");
            string id = dep.CreateFolder("shop", "secret", name, "BE0123456789", "Shop sa", "081000000", "a@b.test", "Rue 1", "5000", "BE", "Namur", "");
            Assert.False(string.IsNullOrEmpty(id));
            return id;
        }

        [Fact]
        public void log_buffers_messages_and_country_codes_follow_the_vat_prefix()
        {
            var dep = fx.New();
            // The log already holds "Logistics" right after New(), so setting up the facade writes
            // to the in-memory log. ClearLog then empties it completely.
            Assert.Contains("Logistics", dep.GetLog());
            dep.ClearLog();
            Assert.Equal("", dep.GetLog());
            // The result depends on both the country and the flag: "be" with true gives "9925",
            // "BE" with false gives "9956", and a country with no mapping, such as "de", gives
            // "ZZZ". The lower-case "be" still maps, so the country match ignores case.
            Assert.Equal("9925", dep.GetCountryCode("be", true));
            Assert.Equal("9956", dep.GetCountryCode("BE", false));
            Assert.Equal("ZZZ", dep.GetCountryCode("de", true));
        }

        [Fact]
        public void token_is_taken_reused_and_closed()
        {
            var dep = fx.New();
            Assert.True(dep.GetToken("shop", "secret", false).IsSuccess);
            string token = dep.tokenSession;
            Assert.False(string.IsNullOrEmpty(token));
            // Once a session is open, a second GetToken with another password still succeeds and
            // keeps the same token, so the open session is reused.
            Assert.True(dep.GetToken("shop", "other", false).IsSuccess);
            Assert.Equal(token, dep.tokenSession);
            // Closing the session resets tokenSession to "". The next call with the last argument
            // set to true and a wrong password then fails.
            Assert.True(dep.CloseTokenSession());
            Assert.Equal("", dep.tokenSession);
            Assert.False(dep.GetToken("shop", "wrong", true).IsSuccess);
        }

        [Fact]
        public void licence_user_and_serial()
        {
            var dep = fx.New();
            Assert.True(dep.GetLicenceId("shop", "secret", "SER-0001").IsSuccess);
            // A serial that is not on the user's licence gives ErrorCode 2, not just IsSuccess
            // false.
            Assert.Equal(2, dep.GetLicenceId("shop", "secret", "SER-9999").ErrorCode);
            Assert.True(dep.GetCurrentUser("shop", "secret").IsSuccess);
            string err = "";
            // The error text is passed by ref. On success the serial of the seeded licence comes
            // back.
            Assert.Equal("SER-0001", dep.GetSerialFromObdaLinId("shop", "secret", ref err));
        }

        [Fact]
        public void folder_is_created_listed_and_gets_the_peppol_module()
        {
            var dep = fx.New();
            string name;
            string folderId = NewFolder(dep, out name);
            var xml = new XmlDocument();
            // GetFolderList returns XML with one /root/Folder element per folder, each holding
            // Name and Id. The XPath picks the folder by the random name.
            xml.LoadXml(dep.GetFolderList("SER-0001", "shop", "secret", "").ResultString);
            Assert.Equal(folderId, xml.SelectSingleNode("/root/Folder[Name='" + name + "']/Id").InnerText);
            // Reads the folder straight through the underlying data exchange and checks that the
            // contact made with it holds the company name passed to CreateFolder.
            var folder = dep.oDataExchange.GetFolderByCode(dep.tokenSession, name, "", false).Folder;
            Assert.Equal("Shop sa", dep.oDataExchange._DepFactory.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.ContactDAO>().Get(folder.idContact).companyname);

            // Adding the Peppol module a second time also returns "", so a repeated call is not an
            // error.
            Assert.Equal("", dep.AddModulePeppolOnFolder("shop", "secret", folderId));
            Assert.Equal("", dep.AddModulePeppolOnFolder("shop", "secret", folderId));
            Obdalin.DataExchange.Result module = dep.oDataExchange.ModuleGetFolder(dep.tokenSession, folderId, dep.oDataExchange.ModulePEPPOLFolder, false);
            Assert.True(module.IsSuccess, module.ErrorMessage);
            // An unknown module code gives a message that starts with "Cannot add module", not an
            // exception.
            Assert.StartsWith("Cannot add module", dep.AddModuleOnFolder("shop", "secret", folderId, "NO-SUCH-MODULE"));
        }

        [Fact]
        public void ubl_documents_go_up_in_one_closed_batch()
        {
            var dep = fx.New();
            string name;
            string folderId = NewFolder(dep, out name);
            // The folder path ends with a separator, so dir + file name builds each file path.
            string dir = Path.Combine(fx.WorkDir, Unique("ubl")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "F001.xml", "<Invoice>1</Invoice>");
            File.WriteAllText(dir + "F002.xml", "<Invoice>2</Invoice>");
            string err; int num;
            // Names in the file list are separated by ';' and given without ".xml". After a
            // successful "ubl" upload batchId is "", which means the batch was closed within the
            // call.
            bool ok = dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "F001;F002", "BE0123456789", true,
                                         "BE0999888777", true, "ubl", "", "", out err, out num);
            Assert.True(ok, err);
            Assert.Equal("", dep.batchId);
            Assert.Equal("", err);
        }

        [Fact]
        public void invoice_folder_journal_is_created_once_before_the_upload()
        {
            var dep = fx.New();
            string name;
            string folderId = NewFolder(dep, out name);
            string dir = Path.Combine(fx.WorkDir, Unique("jnl")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "F010.xml", "<Invoice>10</Invoice>");
            string err; int num;
            // Both uploads pass the journal list "INV2026;VF" with the two trailing flags. After
            // the second upload exactly one journal with the first code exists, so the journal is
            // not created again.
            for (int i = 0; i < 2; i++)
                Assert.True(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "F010", "BE0123456789", true,
                                               "BE0999888777", true, "ubl", "INV2026;VF", "", out err, out num, false, true), err);
            string[] journals = dep.oDataExchange.GetJournalList(dep.tokenSession, "", name).List;
            Assert.Single(journals, j => j == "INV2026");
        }

        [Fact]
        public void peppol_invoice_is_sent_only_to_a_registered_receiver_in_a_supported_format()
        {
            var dep = fx.New();
            string name;
            string folderId = NewFolder(dep, out name);
            Assert.Equal("", dep.AddModulePeppolOnFolder("shop", "secret", folderId));
            string dir = Path.Combine(fx.WorkDir, Unique("peppol")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "P001.xml", "<Invoice>peppol</Invoice>");
            string err; int num;

            // The receiver (tenth argument) is registered and the format "ubl-be" is in its
            // invoice list, so the upload succeeds.
            Assert.True(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "P001", "BE0123456789", true,
                                           "BE0123456789", true, "peppol", "", "ubl-be", out err, out num), err);
            // The same registered receiver with a format it does not list fails, and the French
            // error text says the format is not supported.
            Assert.False(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "P001", "BE0123456789", true,
                                           "BE0123456789", true, "peppol", "", "other-format", out err, out num));
            Assert.Contains("pas supporté", err);
            // A receiver that is not in the directory fails with a "not registered" message, even
            // though the format is valid.
            Assert.False(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "P001", "BE0123456789", true,
                                           "BE0555666777", true, "peppol", "", "ubl-be", out err, out num));
            Assert.Contains("pas enregistré", err);
        }

        [Fact]
        public void open_batch_is_still_closed_after_a_file_for_an_unregistered_receiver()
        {
            var dep = fx.New();
            string name;
            string folderId = NewFolder(dep, out name);
            Assert.Equal("", dep.AddModulePeppolOnFolder("shop", "secret", folderId));
            string dir = Path.Combine(fx.WorkDir, Unique("open")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "P001.xml", "<Invoice>peppol</Invoice>");
            string err; int num;
            // The extra true leaves the batch open after a successful upload, so batchId still
            // holds the batch for the next call.
            Assert.True(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "P001", "BE0123456789", true,
                                           "BE0123456789", true, "peppol", "", "ubl-be", out err, out num, true), err);
            string batch = dep.batchId;
            // A later upload that fails on its receiver check still closes the open batch: batchId
            // goes back to "", and the server reports that batch as closed.
            Assert.False(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "P001", "BE0123456789", true,
                                            "BE0555666777", true, "peppol", "", "ubl-be", out err, out num));
            Assert.Equal("", dep.batchId);
            Assert.True(dep.oDataExchange.BatchIsClosed(dep.tokenSession, batch).IsClosed);
        }

        [Fact]
        public void peppol_needs_the_module_on_the_folder()
        {
            var dep = fx.New();
            string name;
            string folderId = NewFolder(dep, out name);
            string err; int num;
            // fx.WorkDir holds no P001.xml, yet the error expected is the one about the missing
            // Peppol module on the folder.
            Assert.False(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, fx.WorkDir, "P001", "BE0123456789", true,
                                           "BE0123456789", true, "peppol", "", "ubl-be", out err, out num));
            Assert.Contains("module peppol", err);
        }

        [Fact]
        public void peppol_receiver_check()
        {
            var dep = fx.New();
            // "BE 0123.456.789" with spaces and dots still matches a registered receiver. A number
            // that is not in the seeded list does not.
            Assert.True(dep.CheckIdIsPeppolCustomer("SER-0001", "shop", "secret", "BE 0123.456.789", "BE", true));
            Assert.False(dep.CheckIdIsPeppolCustomer("SER-0001", "shop", "secret", "BE0555666777", "BE", true));
        }

        [Fact]
        public void peppol_history_lists_the_invoices_sent_over_peppol()
        {
            var dep = fx.New();
            string name;
            string folderId = NewFolder(dep, out name);
            Assert.Equal("", dep.AddModulePeppolOnFolder("shop", "secret", folderId));
            string dir = Path.Combine(fx.WorkDir, Unique("hist")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "H1.xml", "<Invoice>1</Invoice>");
            File.WriteAllText(dir + "H2.xml", "<Invoice>2</Invoice>");
            File.WriteAllText(dir + "U1.xml", "<Invoice>3</Invoice>");
            string err; int num;
            // Two Peppol uploads and one plain "ubl" upload go to the same folder. The history
            // should show only the first two.
            Assert.True(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "H1;H2", "BE0123456789", true,
                                           "BE0123456789", true, "peppol", "", "ubl-be", out err, out num), err);
            Assert.True(dep.UploadDocument("SER-0001", "shop", "secret", name, folderId, dir, "U1", "BE0123456789", true,
                                           "BE0999888777", true, "ubl", "", "", out err, out num), err);

            var history = dep.GetPeppolHistory(folderId);
            // Entries come back in no guaranteed order, so the names are sorted before comparing.
            // U1.xml went up as "ubl" and is missing from the list.
            Assert.Equal(new[] { "H1.xml", "H2.xml" }, history.Select(h => h.name).OrderBy(n => n).ToArray());
            // With the second argument set to 2, only one entry comes back.
            Assert.Single(dep.GetPeppolHistory(folderId, 2));
        }
    }
}
