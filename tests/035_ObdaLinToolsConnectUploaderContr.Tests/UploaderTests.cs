/*
 * Drives the uploader's wizard window and its upload engine against a local Connect server,
 * started on a free loopback port for each test. The constructor seeds a user and builds a
 * temporary source tree with one file at the top and one in a sub folder. It then opens a
 * connection through Program.Open and creates an Inbox folder; Dispose stops the server and
 * deletes the whole temporary root. Results are checked both as files in the server's received
 * directory and as documents listed through the SDK's DAO classes. The last test feeds progress
 * calls to a processing page that was already disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ObdaLin.Connect.SDK.Client.DAO;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Library.DP.UIHelper.Progress;
using ObdaLin.Tools.Connect.Uploader.Forms;
using Xunit;
using Connection = ObdaLin.Tools.Connect.Uploader.Engine.OM.Connection;
using Server = ConnectServer.ConnectServer;
using Store = ConnectServer.ConnectStore;
using Timer = System.Windows.Forms.Timer;
using File = System.IO.File;

namespace ObdaLin.Tools.Connect.Uploader.Tests
{
    /// <summary>
    /// The uploader's window and engine against the Connect stand-in on 127.0.0.1 (needs a display: Xvfb).
    /// </summary>
    public class UploaderTests : IDisposable
    {
        readonly Server server;
        readonly string source;
        readonly string received;
        readonly Connection connection;
        readonly Company company;
        readonly Folder inbox;

        public UploaderTests()
        {
            // Binding port 0 makes the OS pick a free port; it is read back and released so the
            // server can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Store store = new Store();
            // The seeded credentials are the second and third entries of the array passed to
            // Program.Open.
            store.Seed("user", "password");
            string root = Path.Combine(Path.GetTempPath(), "uploader-" + Guid.NewGuid().ToString("N"));
            source = Path.Combine(root, "source");
            received = Path.Combine(root, "received");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            Directory.CreateDirectory(received);
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "beta");
            server = new Server(port, store) { FilesDirectory = received };
            server.Start();

            // Program.Open takes its settings as a command-line style array and returns the chosen
            // company through out.
            connection = Program.Open(new[] { server.BaseUrl + "api/", "user", "password", "Company One", "client", "secret" }, out company);
            Assert.NotNull(connection);
            // Inbox is the destination for every test; its id feeds the engine and the document
            // queries.
            inbox = new FolderDAO(connection).Create("Inbox", FolderBase.Type.Folder, null, 0);
        }

        public void Dispose()
        {
            server.Stop();
            // The parent of source is the temporary root, so one recursive delete removes both
            // source and received.
            Directory.Delete(Path.GetDirectoryName(source), true);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches nested containers too; Single throws unless exactly one control has that
            // name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        string[] ReceivedNames()
        {
            // Received files carry a prefix up to the first underscore, which is cut off before
            // sorting, so "x_a.txt" becomes "a.txt"; a name without an underscore is kept whole,
            // since IndexOf gives -1 and the cut starts at 0.
            return Directory.GetFiles(received).Select(x => Path.GetFileName(x).Substring(Path.GetFileName(x).IndexOf('_') + 1)).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void WizardUploadsLocalFolderIntoPickedServerFolder()
        {
            WizardForm wizard = new WizardForm(connection, company);
            wizard.Show();
            Find<TextBox>(wizard, "tbxSource").Text = source;
            Find<CheckBox>(wizard, "ckbSubDir").Checked = true;

            // the destination is picked in the server folder dialog the page opens
            Timer pick = new Timer { Interval = 50 };
            // The assertion right after the destination click shows that the click returns only
            // once the folder dialog is closed. The dialog is therefore answered from this tick,
            // polled every 50 ms, which waits for a visible ExplorerForm, stops itself, selects
            // Inbox and confirms.
            pick.Tick += (s, e) =>
            {
                ExplorerForm explorer = Application.OpenForms.OfType<ExplorerForm>().FirstOrDefault(x => x.Visible);
                if (explorer == null) return;
                pick.Stop();
                TreeView tree = Find<TreeView>(explorer, "tvwFolders");
                // Inbox sits under the tree's first top node, which the destination text shows as
                // Documents.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(x => x.Text == "Inbox");
                Find<Button>(explorer, "btnOk").PerformClick();
            };
            pick.Start();
            Find<Button>(wizard, "btnDestination").PerformClick();
            // The chosen folder appears as a path with a backslash.
            Assert.Equal(@"Documents\Inbox", Find<TextBox>(wizard, "tbxDestination").Text);

            Find<Button>(wizard, "btnNext").PerformClick();
            // The upload progresses only while this loop pumps messages with DoEvents; the
            // 30-second deadline bounds the wait, and the assert below then reports a time-out.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!wizard.Finished && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(wizard.Finished);
            Assert.Equal("The directory has been uploaded.", Find<Label>(wizard, "lblDescription").Text);
            // Both files arrive because ckbSubDir was checked.
            Assert.Equal(new[] { "a.txt", "b.txt" }, ReceivedNames());

            DocumentDAO documents = new DocumentDAO(connection);
            Assert.Equal(new[] { "a.txt" }, documents.List(new DocumentDAO.ListDocumentQuery { folder_id = inbox.id }).Select(x => x.name).ToArray());
            // The local sub folder is recreated on the server under Inbox, and b.txt is listed
            // there.
            Folder sub = new FolderDAO(connection).Get("sub", FolderBase.Type.Folder, null, inbox.id);
            Assert.Equal(new[] { "b.txt" }, documents.List(new DocumentDAO.ListDocumentQuery { folder_id = sub.id }).Select(x => x.name).ToArray());
            wizard.Close();
        }

        /// <summary>
        /// Records only the action of each message and the final result; step counts are ignored.
        /// </summary>
        class Listener : IProgressListener
        {
            public List<string> Actions = new List<string>();
            public bool? Result;
            public void OnMessage(string action, string message) { Actions.Add(action); }
            public void OnReady(int steps) { }
            public void OnUpdate() { }
            public void OnStep() { }
            public void OnFinish(bool result) { Result = result; }
        }

        [Fact]
        public void FilesAlreadyOnServerAreSkippedAndSubDirectoriesOnlyWhenAsked()
        {
            Listener first = new Listener();
            // Without UploadSubDir, only the top-level a.txt is sent.
            new Engine.Uploader(connection, first, source, inbox.id.Value, true).Upload();
            Assert.True(first.Result);
            Assert.Equal(new[] { "a.txt" }, ReceivedNames());

            Listener second = new Listener();
            new Engine.Uploader(connection, second, source, inbox.id.Value, true) { UploadSubDir = true }.Upload();
            Assert.True(second.Result);
            // The second run also walks the sub folder; a.txt, already sent by the first run, is
            // the one reported as skip.
            Assert.Equal(new[] { "upload", "skip", "upload" }, second.Actions.ToArray());
            Assert.Equal(new[] { "a.txt", "b.txt" }, ReceivedNames());
        }

        [Fact]
        public void ProgressArrivingAfterTheWizardClosedIsDropped()
        {
            // The page is created and then disposed before any progress arrives.
            var page = new Controls.Tabs.TabProcessing(connection, new Listener());
            page.CreateControl();
            page.Dispose();
            // The test passes by reaching its end: each of these calls after Dispose must return
            // without throwing.
            page.OnReady(2);
            page.OnStep();
            page.OnMessage("upload", "a.txt");
        }
    }
}
