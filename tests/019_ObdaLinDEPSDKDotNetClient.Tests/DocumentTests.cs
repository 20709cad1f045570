using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Xunit;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tests
{
    /// <summary>Folders, batches, files, journals, settings, storage, disputes.</summary>
    [Collection("dep")]
    public class DocumentTests
    {
        readonly DepFixture fx;
        public DocumentTests(DepFixture fx) { this.fx = fx; }

        Folder NewFolder(Factory factory)
        {
            return factory.Get<FolderDAO>().Create(new Folder(DepFixture.LicenseId, "Docs " + Guid.NewGuid().ToString("N"), "BE0999999999"));
        }

        [Fact]
        public void Batch_upload_count_download_and_delete()
        {
            var factory = fx.Login();
            Folder folder = NewFolder(factory);
            Assert.Equal(folder.id, factory.Get<FolderDAO>().Get(DepFixture.LicenseId, folder.name).id);
            Journal journal = factory.Get<JournalDAO>().Create(new Journal(folder.id, "Purchases", 1));
            Assert.Equal(journal.id, factory.Get<JournalDAO>().Get(folder.id, "PURCHASES").id);

            var batches = factory.Get<BatchDAO>();
            Batch batch = batches.Create(new Batch(folder.id, journal.id, "scan 1", "invoice", 1, ""));
            var files = factory.Get<FileDAO>();
            byte[] pdf = Encoding.UTF8.GetBytes("%PDF-1.4 first page");
            UploadResult uploaded = files.Upload(batch.id, new List<FileData> { new FileData("facture é.pdf", pdf), new FileData("b.xml", Encoding.UTF8.GetBytes("<x/>")) });
            Assert.Equal(2, uploaded.Count);
            File file = uploaded[0].file;
            Assert.Equal(FTools.ComputeHash(pdf), file.checksum);

            File second = files.Upload64(batch.id, Encoding.UTF8.GetBytes("second"), "c.txt");
            Assert.Equal("second", Encoding.UTF8.GetString(Convert.FromBase64String(files.Download64(second.id))));

            Assert.Equal(3, files.Count(batch.id));
            Assert.Equal(3, batches.GetInfos(batch.id).processing.count.documents);
            ResultByte download = files.Download(file.id);
            Assert.Equal(pdf, download.Value());
            Assert.Equal("facture é.pdf", download.filename);
            Assert.Equal(pdf, factory.Get<OriginalDAO>().Download(file.id).Value());

            Assert.Equal(0, batches.Count(folder.id, "", "", "", is_ready: true));
            Assert.True(batches.SetReady(batch.id));
            Assert.Equal(1, batches.Count(folder.id, "", "", "", is_ready: true));
            Assert.Single(batches.List(folder.id, "", "invoice", 1, 10));

            Assert.True(files.Delete(second.id));
            Assert.Equal(2, files.List(batch.id, 1, 10).Count);
            Assert.True(batches.Delete(batch.id));
            Assert.Null(files.Get(file.id));
            Assert.Equal(HttpStatusCode.NotFound, files.Error.status_code);
        }

        [Fact]
        public void A_file_sent_in_chunks_without_a_length_is_downloaded()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string host = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            byte[] pdf = Encoding.UTF8.GetBytes("%PDF-1.4 sent in chunks");
            var server = new HttpListener();
            server.Prefixes.Add(host);
            server.Start();
            server.BeginGetContext(ar =>
            {
                HttpListenerResponse response = server.EndGetContext(ar).Response;
                response.SendChunked = true;
                response.OutputStream.Write(pdf, 0, pdf.Length);
                response.Close();
            }, null);
            try
            {
                var auth = new Authentication(host, DepFixture.ClientId).SetAccessToken("token", DateTime.Now.AddHours(1));
                Assert.Equal(pdf, new Factory(auth).Get<FileDAO>().DownloadBytes("f1"));
            }
            finally { server.Close(); }
        }

        [Fact]
        public void Uploads_to_a_missing_batch_are_refused()
        {
            var factory = fx.Login();
            var files = factory.Get<FileDAO>();
            Assert.Null(files.Upload64("no-such-batch", new byte[] { 1 }, "a.bin"));
            Assert.Equal(HttpStatusCode.NotFound, files.Error.status_code);
            Assert.Null(files.Upload("no-such-batch", new FileData("a.bin", new byte[] { 1 })));
        }

        [Fact]
        public void Settings_resources_and_dispute_history()
        {
            var factory = fx.Login();
            Folder folder = NewFolder(factory);
            var settings = factory.Get<SettingsDAO>();
            var setting = new Setting { folder_id = folder.id, user_id = "admin1", code = "export.path", name = "Export" };
            setting.Set(new JObject { { "path", "/tmp/out" } });
            setting = settings.Create(setting);
            Assert.Equal("/tmp/out", (string)settings.Get("admin1", folder.id, "export.path").Get<JObject>()["path"]);
            Assert.True(settings.Update(setting.id, new JObject { { "value", "{\"path\":\"/srv\"}" } }));
            Assert.Equal("/srv", (string)settings.Get("admin1", folder.id, "export.path").Get<JObject>()["path"]);
            Assert.Null(settings.Get("admin1", folder.id, "no.such.code"));

            var resources = factory.Get<ResourceDAO>();
            Resource resource = resources.Upload(new List<FileData> { new FileData("logo.png", new byte[] { 137, 80, 78, 71 }) }, DepFixture.LicenseId).Single();
            FileData logo = resources.Download(resource.id);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, logo.data);

            Batch batch = factory.Get<BatchDAO>().Create(new Batch(folder.id, "", "client", "", 0, ""));
            File file = factory.Get<FileDAO>().Upload(batch.id, new FileData("disputed.pdf", new byte[] { 1, 2 })).file;
            factory.Get<FileDAO>().Upload(batch.id, new FileData("quiet.pdf", new byte[] { 3 }));
            var stamp = new JObject { { "stamp", new JObject { { "status", "refused" }, { "comments", new JArray("wrong amount", "late") } } } };
            Assert.True(factory.Get<FileDAO>().Update(file.id, new JObject { { "metadata", stamp } }));

            Dispute dispute = factory.Get<DisputeDAO>().ListHistory(folder.id, 1, 10).Single();
            Assert.Equal("disputed.pdf", dispute.name);
            Assert.Equal("refused", dispute.status);
            Assert.Equal(new[] { "wrong amount", "late" }, dispute.comments);
        }
    }
}
