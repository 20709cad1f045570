/*
 * Runs the Dep client against a local SOAP server over HTTPS. Each instance starts its own server
 * on a free loopback port with one admin account and a block size of 1000 bytes, trusts that
 * server's certificate, and works in a temporary directory removed in Dispose. Connected signs in
 * with the admin account plus a licence, a folder and a user, then returns the client. Downloads
 * land in the current directory, so each test points it at a download folder and restores it in a
 * finally block. The token login runs in a separate application domain, since the client builds it
 * from the configuration file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Obdalin.DataExchange.Tests
{
    /// <summary>The Dep client of the SOAP service of 2013, against its stand-in (stubs/DepSoap2013) over HTTPS.</summary>
    public class Soap2013Tests : IDisposable
    {
        readonly DepSoap2013.Server server;
        /// <summary>
        /// A new GUID per instance keeps parallel runs from sharing files.
        /// </summary>
        readonly string work = Path.Combine(Path.GetTempPath(), "dep2013-" + Guid.NewGuid().ToString("N"));

        public Soap2013Tests()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // server can bind that same port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new DepSoap2013.Server(port);
            server.Service.AddUser("admin", "adminpw", null, true);
            // At 1000 bytes a block, the 3500 and 2500 byte files uploaded below are each larger
            // than one block.
            server.Service.MaxBlockSize = 1000;
            server.Start();
            // The stand-in's self-signed certificate is the only one accepted besides valid ones.
            ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
                errors == System.Net.Security.SslPolicyErrors.None || (cert != null && cert.GetCertHashString() == server.Certificate.GetCertHashString());
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            server.Stop();
            // Failures while deleting the directory are swallowed so that cleanup never fails a
            // test.
            try { Directory.Delete(work, true); } catch { }
        }

        Dep Connected(string user, string password)
        {
            var dep = new Dep();
            dep.SetEndPoint(server.Url);
            // The first two arguments are the admin credentials, then the licence, the folder, and
            // the user and password to connect.
            Assert.True(dep.Connection("admin", "adminpw", "LIC-2013", "FOLDER-1", user, password));
            return dep;
        }

        [Fact]
        public void Admin_sets_up_licence_folder_and_user_then_the_user_uploads_downloads_and_deletes()
        {
            var dep = Connected("alice", "alicepw");
            string file = Path.Combine(work, "scan.pdf");
            var data = new byte[3500];
            // A fixed seed gives the same random bytes on every run.
            new Random(7).NextBytes(data);
            File.WriteAllBytes(file, data);
            string err;
            Assert.True(dep.UploadDocument("scan.pdf", file, "FOLDER-1", "SCAN", out err), err);

            string before = Environment.CurrentDirectory;
            string down = Path.Combine(work, "down");
            Directory.CreateDirectory(down);
            try
            {
                // GetFiles writes into the current directory, which is process-wide. The finally
                // block puts it back even when the assert fails.
                Environment.CurrentDirectory = down;
                Assert.True(dep.GetFiles("FOLDER-1", "SCAN", out err), err);
            }
            finally { Environment.CurrentDirectory = before; }
            // The downloaded file must match the uploaded bytes exactly.
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(down, "scan.pdf")));

            Assert.True(dep.DeleteFiles("FOLDER-1", "SCAN", out err), err);
            dep.Disconnection();
        }

        [Fact]
        public void A_download_replaces_the_local_file_left_from_an_earlier_run()
        {
            var dep = Connected("dora", "dorapw");
            string file = Path.Combine(work, "scan.pdf");
            var data = new byte[2500];
            new Random(9).NextBytes(data);
            File.WriteAllBytes(file, data);
            string err;
            Assert.True(dep.UploadDocument("scan.pdf", file, "FOLDER-1", "SCAN", out err), err);

            string before = Environment.CurrentDirectory;
            string down = Path.Combine(work, "down");
            Directory.CreateDirectory(down);
            // The leftover file holds different text, so the compare after the download only
            // passes if the file was overwritten.
            File.WriteAllText(Path.Combine(down, "scan.pdf"), "copy of an earlier run");
            try
            {
                Environment.CurrentDirectory = down;
                Assert.True(dep.GetFiles("FOLDER-1", "SCAN", out err), err);
            }
            finally { Environment.CurrentDirectory = before; }
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(down, "scan.pdf")));
        }

        [Fact]
        public void Files_of_every_folder_of_the_current_user_are_downloaded()
        {
            var dep = new Dep();
            dep.SetEndPoint(server.Url);
            // Here the admin connects as itself, so both uploads below belong to the admin.
            Assert.True(dep.Connection("admin", "adminpw", "LIC-2013", "FOLDER-1", "admin", "adminpw"));
            string err;
            foreach (string name in new[] { "a", "b" })
            {
                File.WriteAllText(Path.Combine(work, name + ".pdf"), "scan " + name);
                // "a" goes to FOLDER-1 and "b" to FOLDER-2. GetFilesOfCurrentUser has to collect
                // from both folders to find the two files.
                Assert.True(dep.UploadDocument(name + ".pdf", Path.Combine(work, name + ".pdf"), name == "a" ? "FOLDER-1" : "FOLDER-2", "SCAN", out err), err);
            }

            string before = Environment.CurrentDirectory;
            string down = Path.Combine(work, "down");
            Directory.CreateDirectory(down);
            try
            {
                Environment.CurrentDirectory = down;
                Assert.True(dep.GetFilesOfCurrentUser("SCAN", out err), err);
            }
            finally { Environment.CurrentDirectory = before; }
            Assert.Equal("scan a", File.ReadAllText(Path.Combine(down, "a.pdf")));
            Assert.Equal("scan b", File.ReadAllText(Path.Combine(down, "b.pdf")));
        }

        [Fact]
        public void A_known_user_with_another_password_is_refused()
        {
            // The first connection registers the user with its password, then disconnects.
            Connected("bob", "bobpw").Disconnection();
            var dep = new Dep();
            dep.SetEndPoint(server.Url);
            // Same user, different password: refused.
            Assert.False(dep.Connection("admin", "adminpw", "LIC-2013", "FOLDER-1", "bob", "other"));
            // Right user password but a wrong admin password: also refused.
            Assert.False(dep.Connection("admin", "wrong", "LIC-2013", "FOLDER-1", "bob", "bobpw"));
        }
    }

    /// <summary>
    /// Token login: ConnectionToken builds its client from the configuration, which App.config points at the
    /// stand-in started here with one customer token. Under Mono the first URL encoding of System.Web in a process (the
    /// SDK's Url, in the other tests) swaps the application configuration for the web one, so the login runs in an
    /// application domain of its own, as in a host that starts with it.
    /// </summary>
    public class Soap2013TokenTests : IDisposable
    {
        /// <summary>
        /// The port is fixed because the configuration the client reads names this address.
        /// </summary>
        readonly DepSoap2013.Server server = new DepSoap2013.Server(18213);

        public Soap2013TokenTests()
        {
            // Only this token is registered, which is why the second token tried below is refused.
            server.Service.AddCustomer("customer-token-1");
            server.Start();
        }

        public void Dispose() { server.Stop(); }

        /// <summary>
        /// Deriving from MarshalByRefObject lets the test domain call this class through a proxy
        /// while it runs inside the new domain.
        /// </summary>
        public class Host : MarshalByRefObject
        {
            public bool ConnectionToken(string certificateHash, string tokenCustomer, string licenseCode)
            {
                // Each application domain has its own static state, so the certificate callback
                // must be set again here. It accepts only the server's certificate hash.
                ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) => cert != null && cert.GetCertHashString() == certificateHash;
                string err;
                var dep = new Dep();
                // A null licence code selects the overload without a licence.
                bool ok = licenseCode == null ? dep.ConnectionToken(tokenCustomer, out err) : dep.ConnectionToken(tokenCustomer, licenseCode, out err);
                if (ok) dep.Disconnection();
                return ok;
            }
        }

        [Fact]
        public void Customer_token_signs_in_and_connects_a_licence_other_tokens_are_refused()
        {
            // Passing the current setup information gives the new domain the same base directory
            // and configuration file.
            AppDomain domain = AppDomain.CreateDomain("token-login", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var host = (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
                // The hash is passed as a string because it crosses the domain boundary.
                string hash = server.Certificate.GetCertHashString();
                Assert.True(host.ConnectionToken(hash, "customer-token-1", "LIC-T1"));
                Assert.False(host.ConnectionToken(hash, "customer-token-2", null));
            }
            finally { AppDomain.Unload(domain); }
        }
    }
}
