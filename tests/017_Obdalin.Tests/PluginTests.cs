/*
 * Checks that the handler's DEP plugin commands are published on the broker as JSON that names the
 * target plugin. Each of the three plugin ids doubles as the routing name of a fixture queue and
 * as the idPlugin field. Connected returns a handler already connected to the broker; each test
 * reads the messages back from the plugin queues and disconnects in finally. Documents are
 * gathered into a batch and sent together by SendLastBatchToDEP. Folder subscriptions fan out to
 * the Communication and AutoDEP plugins, removals to the Communication and Indexing plugins, and
 * downloads go to AutoDEP.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Obdalin.MessageQueue.Tests
{
    /// <summary>The DEP plugin commands land on the broker under the plugin ids.</summary>
    [Collection("host")]
    public class PluginTests
    {
        const string AutoDEP = "ab6b2d45-6993-4d21-8717-f8b7d7d4d626", Communication = "ec634d24-7174-41ea-bba5-ab96d44a6ec9", Indexing = "90d8ab92-6a0e-4c42-83fa-5aa86717eacd";
        readonly HostFixture f;
        public PluginTests(HostFixture f) { this.f = f; }

        /// <summary>
        /// Fails the test at once, with the handler's error text, when the broker connection cannot
        /// be made.
        /// </summary>
        MessageQueueHandler Connected()
        {
            var handler = f.Handler();
            Assert.True(handler.Connect(f.BrokerHost, f.BrokerPort, "guest", "guest"), handler.LastErrorMessage);
            return handler;
        }

        [Fact]
        public void DocumentsOfABatch_AreSentAsOneUploadMessage()
        {
            string queue = f.Queue(AutoDEP);
            var handler = Connected();
            try
            {
                // The batch keeps the first call's folder, journal, type and connection: the
                // second call only adds its file, although its user, folder and socket differ.
                handler.SendDocumentToDEP("C:\\scan", f.DepUrl, "admin", "epwd", "fold1", "jnl1", "Purchases", "", "invoice", "C:\\scan\\a.pdf", null, null, "sock1");
                handler.SendDocumentToDEP("C:\\scan", f.DepUrl, "other", "x", "fold2", "jnl2", "Sales", "7", "other", "C:\\scan\\b.pdf", null, null, "sock2");
                // Publishes the accumulated batch as one batch.upload.files message and starts a
                // new, empty batch.
                Assert.True(handler.SendLastBatchToDEP());
                var batch = JObject.Parse(f.GetText(queue));
                Assert.Equal("batch.upload.files", (string)batch["action"]);
                Assert.Equal(AutoDEP, (string)batch["idPlugin"]);
                Assert.Equal(256, (int)batch["batch_action"]);
                Assert.Equal("fold1", (string)batch["folder_id"]);
                Assert.Equal("jnl1", (string)batch["journal_id"]);
                Assert.Equal("invoice", (string)batch["custom_type"]);
                Assert.Equal(new[] { "C:\\scan\\a.pdf", "C:\\scan\\b.pdf" }, batch["files"].Select(x => (string)x));
                Assert.Equal("admin", (string)batch["connection"]["username"]);
                Assert.Equal("epwd", (string)batch["connection"]["epassword"]);
                Assert.Equal("sock1", (string)batch["connection"]["storage"]["socket"]);

                // The batch was reset: the next one takes its own action
                handler.SendDocumentToDEP("C:\\scan", f.DepUrl, "admin", "epwd", "fold1", "jnl1", "Purchases", "7", "invoice", "C:\\scan\\c.pdf", null, null, "sock1");
                handler.SendLastBatchToDEP();
                batch = JObject.Parse(f.GetText(queue));
                Assert.Equal(7, (int)batch["batch_action"]);
                Assert.Equal(new[] { "C:\\scan\\c.pdf" }, batch["files"].Select(x => (string)x));
            }
            finally { handler.Disconnect(); }
        }

        [Fact]
        public void FolderSubscriptions_GoToTheirPlugins()
        {
            string auto = f.Queue(AutoDEP), comm = f.Queue(Communication), index = f.Queue(Indexing);
            var handler = Connected();
            try
            {
                var folder = new DepFolder { id = "fold1", name = "ACME" };
                folder.SetDepdata(new DepData { processing_path_processed = "C:\\out", processing_path_originals = "C:\\orig" });
                // One call publishes two messages: folder.insert to Communication, and to AutoDEP
                // the folder data with the socket.
                Assert.True(handler.AddFolderToAutoDownloadFromDEP(f.DepUrl, "admin", "epwd", "sock1", new[] { folder }));
                var toComm = JObject.Parse(f.GetText(comm));
                var toAuto = JObject.Parse(f.GetText(auto));
                Assert.Equal("folder.insert", (string)toComm["action"]);
                Assert.Equal(Communication, (string)toComm["idPlugin"]);
                Assert.Equal(AutoDEP, (string)toAuto["idPlugin"]);
                Assert.Equal("C:\\out", (string)toAuto["folders"][0]["data"]["processing_path_processed"]);
                Assert.Equal("sock1", (string)toAuto["connection"]["storage"]["socket"]);

                // An empty socket leaves connection.storage out of the message, which reads back
                // as null.
                Assert.True(handler.RemoveFoldersToAutoDownloadFromDEP(f.DepUrl, "admin", "epwd", "", new[] { folder }));
                var removed = JObject.Parse(f.GetText(comm));
                Assert.Equal("folder.remove", (string)removed["action"]);
                Assert.Null(removed["connection"]["storage"]);

                // Removal from indexing is published only to the Indexing plugin's queue.
                Assert.True(handler.RemoveFoldersFromIndexing(f.DepUrl, "admin", "epwd", "", new[] { folder }));
                Assert.Equal(Indexing, (string)JObject.Parse(f.GetText(index))["idPlugin"]);
            }
            finally { handler.Disconnect(); }
        }

        [Fact]
        public void DownloadBatch_AsksTheManualDownloadPlugin()
        {
            string auto = f.Queue(AutoDEP);
            var handler = Connected();
            try
            {
                // The download request goes to AutoDEP with the action held in
                // handler.DonwloadBatchAction; the refresh_token in the connection is sent as "".
                Assert.True(handler.DownloadBatchFromDEP(f.DepUrl, "admin", "epwd", "sock1", "fold1", "C:\\out", "C:\\orig", "invoice"));
                var msg = JObject.Parse(f.GetText(auto));
                Assert.Equal(handler.DonwloadBatchAction, (string)msg["action"]);
                Assert.Equal("fold1", (string)msg["folder_id"]);
                Assert.Equal("invoice", (string)msg["custom_type"]);
                Assert.Equal("", (string)msg["connection"]["refresh_token"]);

                // SendInscription publishes the message as given; only idPlugin and action are
                // set, and FileDelete is the text delete.file.
                Assert.True(handler.SendInscription(new JSonClass.JsonMessage { idPlugin = AutoDEP, action = handler.FileDelete }));
                // The expected JSON holds just those two fields in this order, so unset fields
                // must not appear in the output.
                Assert.Equal("{\"idPlugin\":\"" + AutoDEP + "\",\"action\":\"delete.file\"}", f.GetText(auto));
            }
            finally { handler.Disconnect(); }
        }
    }
}
