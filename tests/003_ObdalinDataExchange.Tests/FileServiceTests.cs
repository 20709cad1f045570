/*
 * Runs FileService against a local HTTPS file server started per test on a free loopback port with
 * one account. It sends a 30000-byte random file either in one call or as blocks, then compares
 * the bytes the server stored. The block path needs a fixed order on one FileService instance.
 * SendSplitFFS logs in and reports the block count, SendBlockFFS pushes one block of that file,
 * and FinishBlockFFS sends the rest into the target folder. The certificate callback set here
 * applies to the whole process through ServicePointManager.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Obdalin.DataExchange.Tests
{
    /// <summary>FileService, the client of the WoW file service, against its stand-in (stubs/WowFileService) over HTTPS.</summary>
    public class FileServiceTests : IDisposable
    {
        readonly WowFileService.Server server;
        readonly string work = Path.Combine(Path.GetTempPath(), "wowfile-" + Guid.NewGuid().ToString("N"));
        readonly string source;
        readonly byte[] data = new byte[30000];

        public FileServiceTests()
        {
            // Binding to port 0 lets the system pick a free port, which is read and released so
            // the server can take it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new WowFileService.Server(port, Path.Combine(work, "store"));
            server.AddUser("wow", "wowpw");
            server.Start();
            // The stand-in's self-signed certificate is the only one accepted besides valid ones.
            ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
                errors == System.Net.Security.SslPolicyErrors.None || (cert != null && cert.GetCertHashString() == server.Certificate.GetCertHashString());
            // source ends with "/" so the same string serves as the folder argument and as the
            // prefix for the file name.
            source = Path.Combine(work, "src") + "/";
            Directory.CreateDirectory(source);
            new Random(15).NextBytes(data);
            File.WriteAllBytes(source + "scan.pdf", data);
        }

        public void Dispose()
        {
            // The server is stopped before its folder is deleted, and errors from the delete are
            // ignored.
            server.Stop();
            try { Directory.Delete(work, true); } catch { }
        }

        FileService Service()
        {
            var fs = new FileService();
            fs.SetEndPoint(server.Url);
            return fs;
        }

        /// <summary>
        /// Stored files are read from the server's store under "1" and the target folder, so the
        /// "IN\\" target arrives as folder "IN".
        /// </summary>
        byte[] Stored(string folder) { return File.ReadAllBytes(Path.Combine(work, "store", "1", folder, "scan.pdf")); }

        [Fact]
        public void A_file_sent_in_one_call_or_in_blocks_arrives_whole()
        {
            Assert.True(Service().SendFFS("wow", "wowpw", "scan.pdf", source, "IN\\"));
            Assert.Equal(data, Stored("IN"));

            var fs = Service();
            // Starting a split returns the block count, 3 for these 30000 bytes, and -1 when the
            // login fails.
            Assert.Equal(3, fs.SendSplitFFS("wow", "wowpw", "scan.pdf", source));
            Assert.True(fs.SendBlockFFS("scan.pdf", source));
            // Blocks are tied to the file the split began with, so another name is refused.
            Assert.False(fs.SendBlockFFS("other.pdf", source));
            // Finishing sends the two blocks not yet pushed, then refuses further blocks.
            Assert.True(fs.FinishBlockFFS("scan.pdf", source, "OUT\\"));
            Assert.Equal(data, Stored("OUT"));
            Assert.False(fs.SendBlockFFS("scan.pdf", source));
        }

        [Fact]
        public void A_wrong_password_sends_nothing()
        {
            Assert.False(Service().SendFFS("wow", "other", "scan.pdf", source, "IN\\"));
            Assert.Equal(-1, Service().SendSplitFFS("wow", "other", "scan.pdf", source));
            // The store folder is not created when the login fails, which shows that neither call
            // wrote anything.
            Assert.False(Directory.Exists(Path.Combine(work, "store")));
        }
    }
}
