/*
 * Provides the shared setup for the data-exchange tests: a local REST server on a free loopback
 * port, a signed-in service for each test, and a temporary work folder. The DepCollection
 * definition makes xUnit build one DepFixture and share it with every class marked
 * [Collection("dep")]. Those classes therefore see the same server, including records earlier
 * tests created, which is why tests make up unique names. The assembly attribute turns off
 * parallel runs across the whole test assembly, so classes that share the server or change
 * process-wide settings never run at the same time. Open follows a fixed order: application,
 * endpoint, language and download folder are all set before the token request.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Obdalin.DataExchange;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obdalin.DataExchange.Tests
{
    /// <summary>
    /// Starts the DEP REST stand-in (stubs/DepServer) on a free 127.0.0.1 port. The client is the OBDALIN
    /// application id that SetApplication("OBDALIN") picks; one user on a licence, and the records the API has
    /// no write call for.
    /// </summary>
    public class DepFixture : IDisposable
    {
        /// <summary>
        /// This is the one client id registered with the server in the constructor. An application
        /// name that maps to any other id is refused at sign-in.
        /// </summary>
        public const string ObdalinAppId = "51fe3a31-0446-4562-b4d0-5f271f2530f0";
        /// <summary>
        /// Serial of the enabled licence lic1 in the seed data; the admin user belongs to that
        /// licence.
        /// </summary>
        public const string Serial = "SER-0001";
        public readonly DepServer.Server Server;
        public readonly string Host;
        public readonly string WorkDir;

        public DepFixture()
        {
            // Port 0 lets the operating system choose a free port. The listener only reads that
            // port and stops, so the server can then bind to it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Server = new DepServer.Server(port);
            Server.AddClient(ObdalinAppId);
            // The seed JSON is written with single quotes and turned into double quotes before it
            // is sent. Because of this, no seeded value can contain an apostrophe.
            Server.Seed(@"{
                'users': [ { 'id': 'admin1', 'username': 'admin', 'password': 'secret', 'license_id': 'lic1', 'dealer_id': 'd1', 'contact_id': 'c1', 'is_enabled': true, 'level': 0,
                             'acls': { 'dep.obdalin.registrations.generate.allow': true } } ],
                'licenses': [ { 'id': 'lic1', 'serial': 'SER-0001', 'name': 'Main licence', 'dealer_id': 'd1', 'contact_id': 'c1', 'is_enabled': true },
                              { 'id': 'lic2', 'serial': 'SER-0002', 'name': 'Old licence', 'dealer_id': 'd1', 'is_enabled': false } ],
                'dealers': [ { 'id': 'd1', 'partner_id': 'p1', 'name': 'Obdalin', 'contact_id': 'c1' } ],
                'contacts': [ { 'id': 'c1', 'firstname': 'Ada', 'lastname': 'Admin', 'city': 'Namur' } ],
                'cartridgestypes': [ { 'id': 'ct1', 'code': 'STD', 'name': 'Standard 100', 'type': 4, 'capacity': 100, 'license_id': 'lic1' } ],
                'cartridges': [ { 'id': 'k1', 'license_id': 'lic1', 'type_id': 'ct1', 'type': 4, 'capacity': 100, 'used': 10, 'is_ready': true, 'is_expired': false, 'activationtime': '2026-01-01T00:00:00' },
                                { 'id': 'k2', 'license_id': 'lic1', 'type_id': 'ct1', 'type': 4, 'capacity': 100, 'used': 0, 'is_ready': true, 'is_expired': true, 'activationtime': '2025-01-01T00:00:00' } ],
                'plugins/versionmanager/modulestypes': [ { 'id': 'vmt1', 'reference': 'ACC-STD', 'name': 'Accounting standard', 'product_type': 1 } ],
                'modulestypes': [ { 'id': 'mt1', 'code': '40a7d0c4-e15d-477d-b2a2-7c1b53cb2c82', 'name': 'Peppol' } ],
                'peppol_receivers': [ { 'scheme_id': '9925', 'value': 'BE0123456789', 'supported_formats': { 'invoice': [ 'ubl-be' ], 'creditnote': [ 'ubl-be' ] } } ]
            }".Replace('\'', '"'));
            // The server is started only after the client and records are in place.
            Server.Start();
            // Trailing slashes are stripped so Host can be passed to SetEndPoint the same way in
            // every test.
            Host = Server.Url.TrimEnd('/');
            WorkDir = Path.Combine(Path.GetTempPath(), "dep003-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
        }

        /// <summary>A DepService set up the way the host does it, signed in as admin.</summary>
        public T Open<T>(out string token, string login = "admin", string password = "secret") where T : DepService, new()
        {
            // The new() constraint lets tests get either a DepService or a subclass such as
            // DepAdmin with the same set-up.
            var dep = new T();
            dep.SetApplication("OBDALIN");
            dep.SetEndPoint(Host);
            dep.SetLanguage("EN");
            // Downloads land in WorkDir; the document tests read downloaded files back from there.
            // The path is given with a trailing separator.
            dep.SetDownloadDirectoryPath(WorkDir + Path.DirectorySeparatorChar);
            Result r = dep.GetTokenSession(login, password);
            // Open does not check the Result. On a failed sign-in the token is whatever the Result
            // holds, and the caller must assert on it.
            token = r.TokenSession;
            return dep;
        }

        public DepService Open(out string token) { return Open<DepService>(out token); }

        public string NewFile(string name, string text)
        {
            // Each file gets its own subfolder, so tests can reuse names such as a.txt without
            // overwriting one another.
            string dir = Path.Combine(WorkDir, "in-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), text);
            // The trailing separator lets callers build a path by appending the file name
            // directly, as the big-file upload test does.
            return dir + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            Server.Stop();
            // Errors during deletion are swallowed so that a file still in use cannot fail the
            // teardown after the server has stopped.
            try { Directory.Delete(WorkDir, true); } catch { }
        }
    }

    [CollectionDefinition("dep")]
    public class DepCollection : ICollectionFixture<DepFixture> { }
}
