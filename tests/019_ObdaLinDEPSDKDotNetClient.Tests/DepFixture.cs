/*
 * Reserves a loopback port by binding a TcpListener to port 0 and releasing it, then starts
 * DepServer there. The server gets one client id and JSON seed records that link a user to a
 * licence, a contact and a role by id. Host exposes the server's base URL. Login builds a Factory
 * for a password grant and refreshes it once. The assembly attribute turns off parallel test runs,
 * and DepCollection shares this one fixture with every class marked with the "dep" collection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using ObdaLin.DEP.SDK.DotNet.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObdaLin.DEP.SDK.DotNet.Client.Tests
{
    /// <summary>
    /// Starts the DEP REST stand-in (stubs/DepServer) on a free 127.0.0.1 port with one client, one
    /// signed-in user on a licence, and the records the API has no write call for.
    /// </summary>
    public class DepFixture : IDisposable
    {
        public const string ClientId = "sdk-tests";
        public const string LicenseId = "lic1";
        public const string Serial = "SER-0001";
        public readonly DepServer.Server Server;
        public readonly string Host;

        public DepFixture()
        {
            // Port 0 lets the system choose; the listener is stopped so the server can bind the
            // same port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Server = new DepServer.Server(port);
            Server.AddClient(ClientId);
            // The JSON is written with single quotes, and Replace turns them into double quotes.
            // No seeded value can therefore contain an apostrophe.
            Server.Seed(@"{
                'users': [ { 'id': 'admin1', 'username': 'admin', 'password': 'secret', 'license_id': 'lic1', 'contact_id': 'c1', 'is_enabled': true } ],
                'licenses': [ { 'id': 'lic1', 'serial': 'SER-0001', 'name': 'Main licence', 'dealer_id': 'd1', 'is_enabled': true } ],
                'contacts': [ { 'id': 'c1', 'firstname': 'Ada', 'lastname': 'Admin', 'city': 'Namur' } ],
                'roles': [ { 'id': 'r1', 'license_id': 'lic1', 'name': 'Registrar', 'acls': { 'dep.obdalin.registrations.generate.allow': true } } ],
                'modulestypes': [ { 'id': 'mt1', 'code': 'PEPPOL', 'name': 'Peppol' } ],
                'plugins/versionmanager/modulestypes': [ { 'id': 'vmt1', 'reference': 'ACC-STD', 'name': 'Accounting standard', 'product_type': 1 } ],
                'peppol_receivers': [ { 'scheme_id': '0208', 'value': '0123456789', 'supported_formats': { 'invoice': [ 'ubl-be' ], 'creditnote': [ 'ubl-be' ] } } ]
            }".Replace('\'', '"'));
            Server.Start();
            Host = Server.Url;
        }

        /// <summary>
        /// The result of Refresh is not checked, so a wrong password still returns a Factory, just
        /// not signed in.
        /// </summary>
        public Factory Login(string username = "admin", string password = "secret")
        {
            var factory = new Factory(new Authentication(Host, ClientId, username, password));
            factory.Refresh();
            return factory;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    /// <summary>
    /// Test classes join this fixture through [Collection("dep")].
    /// </summary>
    [CollectionDefinition("dep")]
    public class DepCollection : ICollectionFixture<DepFixture> { }
}
