/*
 * Runs PrivoMex through its IPrivoMex interface against ConnectServer.ConnectServer on loopback,
 * backed by a ConnectStore seeded with one user. The constructor finds a free port, starts the
 * server, makes a temporary directory and sets client id, secret and base URL. Dispose stops the
 * server and deletes the directory, and xUnit runs both around each test. Helpers write PDF-like
 * files, log in to the seeded company and create invoices through the query-string object. The
 * tests check documents, pages, files, folders, tasks, conversations, accounts, flags and the time
 * log through the Result or ConnectResponseCOM each call returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;
using Server = ConnectServer.ConnectServer;
using Store = ConnectServer.ConnectStore;

namespace PrivoMex.Tests
{
    /// <summary>
    /// The main class as the host creates it, against the Connect stand-in (stubs/ConnectServer) on 127.0.0.1.
    /// </summary>
    public class PrivoMexTests : IDisposable
    {
        readonly Server server;
        readonly Store store;
        readonly IPrivoMex px;
        readonly string dir;

        public PrivoMexTests()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the server can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            store = new Store();
            store.Seed("user", "password");
            server = new Server(port, store);
            server.Start();
            dir = Path.Combine(Path.GetTempPath(), "privomex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            px = new PrivoMex();
            px.SetClientId("client");
            px.SetClientSecret("secret");
            // The base URL carries the /api/v1 prefix, and the port found above ties the client to
            // this test's own server.
            px.Globals.SetBaseUrl("http://127.0.0.1:" + port + "/api/v1");
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(dir, true);
        }

        string NewFile(string name, string text)
        {
            string path = Path.Combine(dir, name);
            // A PDF header, one page object and an end marker wrap the text, so each call's text
            // makes the file content differ.
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj<</Type /Page>>endobj\n" + text + "\n%%EOF\n");
            return path;
        }

        void LoginToCompany()
        {
            Assert.True(px.Login("user", "password").IsSuccess);
            Assert.True(px.ConnectToCompany(px.GetCompanyId("Company One").Id).IsSuccess);
        }

        static SetDocumentCOM Invoice(string name)
        {
            SetDocumentCOM doc = new SetDocumentCOM();
            doc.name = name;
            doc.status = 0;
            doc.type = 0;
            doc.GetInvoiceToAdd().amount = 12100;
            doc.GetInvoiceToAdd().AddVat("BE0000000097");
            doc.GetInvoiceToAdd().AddIbanBic("BE71096123456769", "GKCCBEBB");
            return doc;
        }

        /// <summary>
        /// An invoice with its file, created through the query object the host fills.
        /// </summary>
        string NewInvoice(string name)
        {
            QueryStringCOM query = new QueryStringCOM();
            // Values go in as [#key#],"value" pairs joined by commas; file_path names the file
            // uploaded with the document.
            Assert.True(query.LoadQueryString("[#name#],\"" + name + "\",[#status#],\"0\",[#type#],\"0\",[#amount#],\"12100\",[#vat_numbers#],\"BE0000000097\",[#iban#],\"BE71096123456769\",[#file_path#],\"" + NewFile(name + ".pdf", name) + "\""));
            ConnectResponseCOM created = px.UploadDocumentWithQueryObject(query);
            Assert.True(created.IsSuccess, created.message);
            return created.GetDocument().idToString();
        }

        [Fact]
        public void LoginSelectsCompanyAndRefusesWrongPassword()
        {
            Result login = px.Login("user", "password");
            Assert.True(login.IsSuccess);
            Assert.False(string.IsNullOrEmpty(login.Id));
            Result company = px.GetCompanyId("Company One");
            // GetCompanyId looks the company up by name; the seeded store gives it id 3, and the
            // user id 1.
            Assert.Equal("3", company.Id);
            Assert.Equal("Company One", company.Companies.Item(0).name);
            Assert.True(px.ConnectToCompany(company.Id).IsSuccess);
            Assert.Equal("1", px.GetUserId().Id);

            // A second instance with no client id or secret, pointed at the same server, shows a
            // wrong password comes back as a Result with BadLoginPassword, not an exception.
            IPrivoMex other = new PrivoMex();
            other.Globals.SetBaseUrl(px.Globals.sBaseUrl);
            Result refused = other.Login("user", "wrong");
            Assert.False(refused.IsSuccess);
            Assert.Equal((int)ErrorType.BadLoginPassword, refused.ErrorCode);
        }

        [Fact]
        public void DebugTrace_DateGivenByTheHostIsPrinted()
        {
            // The trace dumps the DateTime's members with their types, so the day of the given
            // date shows as "Day(Int32) : 5".
            string trace = px.DebugTraceCsharpObj(new DateTime(2026, 3, 5, 14, 7, 9));
            Assert.Contains("Day(Int32) : 5", trace);
        }

        [Fact]
        public void TimeLog_StepsOfLoginAndOlderUploadWrittenWithCommentsEncrypted()
        {
            string logs = Path.Combine(dir, "logs");
            Directory.CreateDirectory(logs);
            px.SetLogTimeDirectory(logs);
            px.SetWithLogTime(true);
            Assert.True(px.Globals.bWithLogTime);
            LoginToCompany();
            Assert.True(px.UploadDocumentFile(NewFile("logged.pdf", "logged"), "logged.pdf", "", "", null).IsSuccess);
            // The time log is closed before its files are read below.
            px.Globals.CloseLogTime();

            // Searched through the whole test directory recursively, and all matching CSV files
            // are read as one list of lines.
            string[] lines = Directory.GetFiles(dir, "*LogConnectTime_*.csv", SearchOption.AllDirectories).SelectMany(File.ReadAllLines).ToArray();
            Assert.StartsWith("Time; Function; Call; Data", lines[0]);
            Assert.Contains(lines, x => x.Contains("; Login; Start;"));
            string posted = lines.First(x => x.Contains("; PostFiles; Response read;"));
            // The fourth column after the split on ';' is the comment: it must be Base64 of more
            // than 64 bytes and not show file_uuid in plain text.
            string comment = posted.Split(';')[3].Trim();
            Assert.DoesNotContain("file_uuid", comment);
            Assert.True(Convert.FromBase64String(comment).Length > 64);
        }

        [Fact]
        public void DocumentCreatedReadUpdatedListedDeleted()
        {
            LoginToCompany();
            string id = NewInvoice("Invoice 1");

            // Arguments are positional; here they change name, notes, amount and third-party name,
            // which GetDocument reads back below.
            Assert.True(px.UpdateDocument(Convert.ToInt32(id), "Invoice 1b", "", "2026-12-31", "1", "", "checked", new[] { "k1" }, "", "15000", "", "Acme").IsSuccess);
            Result read = px.GetDocument(id);
            Assert.Equal("Invoice 1b", read.Document.name);
            Assert.Equal("checked", read.Document.notes);
            Assert.Equal(15000, read.Document.invoice.amount);
            Assert.Equal("Acme", read.Document.invoice.third_name);
            Assert.Equal(1, px.GetDocuments().Count);

            Assert.True(px.DeleteDocument(id).IsSuccess);
            Assert.Equal(0, px.GetDocuments().Count);
        }

        [Fact]
        public void DocumentRules_StatusTypeAndFormatErrors()
        {
            LoginToCompany();
            SetDocumentCOM noStatus = new SetDocumentCOM();
            noStatus.name = "x";
            // The refusal comes back through IsSuccess and message rather than as an exception.
            ConnectResponseCOM refused = px.CreateDocumentSDK(noStatus, false, false);
            Assert.False(refused.IsSuccess);
            Assert.Contains("status property is required", refused.message);

            // status 3 with type 1 (payment) accepts no folder of another type: a payment folder is needed
            SetDocumentCOM payment = Invoice("Payment");
            payment.status = 3;
            payment.type = 1;
            // Finds or creates a folder of type 2, so its type differs from the payment's type 1.
            payment.folder_id = px.FindFolderIdSDK("Reports", true, 2).GetFolder().id;
            ConnectResponseCOM wrongFolder = px.CreateDocumentSDK(payment, false, false);
            Assert.False(wrongFolder.IsSuccess);
            Assert.Contains("incorrect type", wrongFolder.message);

            // A comma as decimal separator is refused with BadUpdateFormatAmount.
            Result badAmount = px.UpdateDocumentBasic("1", "", "", "12,5", "", "");
            Assert.Equal((int)ErrorType.BadUpdateFormatAmount, badAmount.ErrorCode);
            Assert.Equal((int)ErrorType.DocumentIdDoesntExists, px.DocumentIdExists("999").ErrorCode);
        }

        [Fact]
        public void DocumentRules_InvoiceWithPaymentStatusRefusedInDirectDebitFolder()
        {
            LoginToCompany();
            SetDocumentCOM invoice = Invoice("Invoice 3");
            invoice.status = 3;
            invoice.folder_id = px.FindFolderIdSDK("Direct debit", true, 5).GetFolder().id;
            ConnectResponseCOM refused = px.CreateDocumentSDK(invoice, false, false);
            Assert.False(refused.IsSuccess);
            Assert.Contains("invalid document status and type", refused.message);
        }

        [Fact]
        public void PagesCombinedAndDecombined()
        {
            LoginToCompany();
            string main = NewInvoice("Main");
            string child = NewInvoice("Child");

            Result page = px.UploadPage(NewFile("page.pdf", "page"), main, 1, "ocr text");
            Assert.True(page.IsSuccess, page.ErrorMessage);
            Assert.Equal(main, page.Page_Infos.Item(0).DocId);

            // Combining moves the child into the main document, so only one document is left
            // listed.
            Assert.True(px.CombineDocuments(main, child).IsSuccess);
            Assert.Equal(1, px.GetDocuments().Count);
            // Decombining gives the child back among the page infos, and both documents are listed
            // again.
            Result decombined = px.DecombineDocuments(main);
            Assert.True(decombined.IsSuccess, decombined.ErrorMessage);
            Assert.Contains(decombined.Page_Infos.data, x => x.DocId == child);
            Assert.Equal(2, px.GetDocuments().Count);

            Assert.True(px.DeletePage(page.Page_Infos.Item(0).PageId).IsSuccess);
        }

        [Fact]
        public void PageDatesKeepTheirSlashesUnderAnyCulture()
        {
            LoginToCompany();
            string doc = NewInvoice("Dated");
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // de-DE writes dates with dots, so slashes in created_at show the format does not
            // follow the thread culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                ConnectResponseCOM page = px.UploadPageSDK(NewFile("dated.pdf", "dated"), doc, 1, "");
                Assert.True(page.IsSuccess, page.message);
                Assert.Matches(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}$", ((PageCOM)page.GetPages().Item(0)).created_at);
            }
            finally
            {
                // The culture is restored in finally so later tests on this thread are not
                // affected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FileUploadedInOlderFormAndDownloaded()
        {
            LoginToCompany();
            string path = NewFile("report.pdf", "report body");
            Result upload = px.UploadReportFile(path, "report.pdf", "monthly", @"Reports\2026", new[] { "report" }, false);
            Assert.True(upload.IsSuccess, upload.ErrorMessage);
            Assert.Equal((int)DocType.Report_and_Misc_operation, upload.Document.type);
            // The upload made the nested folder with the report type, so a lookup without creating
            // finds the same id.
            Assert.Equal(px.FindFolderId(@"Reports\2026", false, (int)DocType.Report_and_Misc_operation).Id, upload.Document.folder_idToString());

            string target = Path.Combine(dir, "back.pdf");
            Assert.True(px.DownloadFile(upload.Document.file_uuid, target).IsSuccess);
            // The downloaded bytes must equal the uploaded file exactly.
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(target));

            // A missing local file is reported as FileDoesntExists in the Result.
            Assert.Equal((int)ErrorType.FileDoesntExists, px.UploadDocumentFile(Path.Combine(dir, "none.pdf"), "none.pdf", "", "", null).ErrorCode);
            Assert.True(px.FileNameExists("report.pdf", path).IsSuccess);
            Assert.Equal((int)ErrorType.DocumentDoesntExists, px.FileNameExists("other.pdf", "").ErrorCode);
        }

        [Fact]
        public void FileUploadToUnreachableServiceReportedInResult()
        {
            LoginToCompany();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closed = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Only the base URL changes after login, pointing to a port freed above where nothing
            // listens.
            px.Globals.SetBaseUrl("http://127.0.0.1:" + closed + "/api/v1");
            Result upload = px.UploadDocumentFile(NewFile("away.pdf", "away"), "away.pdf", "", "", null);
            Assert.False(upload.IsSuccess);
            Assert.Equal((int)ErrorType.ImpossibleToPostData, upload.ErrorCode);
        }

        [Fact]
        public void InvoiceUploadedFromQueryString()
        {
            LoginToCompany();
            string path = NewFile("inv.pdf", "invoice");
            // keywords takes a bracketed list of quoted strings instead of one quoted value.
            Result upload = px.UploadInvoiceFile("[#name#],\"Invoice Q\",[#status#],\"0\",[#type#],\"0\",[#amount#],\"500\",[#vat_numbers#],\"BE0000000097\",[#iban#],\"BE71096123456769\",[#keywords#],[\"a\", \"b\"],[#file_path#],\"" + path + "\"");
            Assert.True(upload.IsSuccess, upload.ErrorMessage);
            Assert.Equal("Invoice Q", upload.Document.name);
            Assert.Equal(new[] { "a", "b" }, upload.Document.keywords.ToArray());
            Assert.Equal(500, upload.Document.invoice.amount);
            // A string with only a non-numeric status is refused with InvalidParameters.
            Assert.Equal((int)ErrorType.InvalidParameters, px.UploadInvoiceFile("[#status#],\"x\"").ErrorCode);
        }

        [Fact]
        public void FolderFoundCreatedAndListed()
        {
            LoginToCompany();
            Assert.Equal((int)ErrorType.FolderDoesntExists, px.FindFolderId(@"Inbox\2026", false, 0).ErrorCode);
            // With the create flag set the missing path is made, and a lookup without the flag
            // then gives the same id.
            Result created = px.FindFolderId(@"Inbox\2026", true, 0);
            Assert.True(created.IsSuccess, created.ErrorMessage);
            Assert.Equal(created.Id, px.FindFolderId(@"Inbox\2026", false, 0).Id);
            Result folders = px.GetFoldersWithType(0);
            Assert.Contains(folders.Folders.data, x => x.name == "2026" && x.idToString() == created.Id);
            Assert.Equal(0, px.GetFolders(true).Count);
        }

        [Fact]
        public void TasksCreatedFilteredUpdatedDeleted()
        {
            LoginToCompany();
            Result task = px.CreateTasks("Check", "see it", "2026-12-31", "1", "");
            Assert.True(task.IsSuccess, task.ErrorMessage);
            // This adds a second task, so an empty query string below lists two.
            Assert.True(px.CreateTasksMissingInvoices("Missing", "send them", "2026-12-31", "1", "", true, new[] { "[#name#]=\"Invoice 7\"" }).IsSuccess);
            string id = task.Tasks.Item(0).id.ToString();

            // A query string of [#name#]="value" filters tasks by name; an empty one returns them
            // all.
            Result found = px.GetTasksByQueryString("[#name#]=\"Check\"");
            Assert.Equal(1, found.Count);
            Assert.Equal(2, px.GetTasksByQueryString("").Count);

            // The id selects the task and the other pair sets its new name, both in one
            // space-separated string.
            Assert.True(px.UpdateTaskByQueryString("[#id#]=\"" + id + "\" [#name#]=\"Checked\"").IsSuccess);
            Assert.Equal(1, px.GetTasksByQueryString("[#name#]=\"Checked\"").Count);
            Assert.True(px.DeleteTask(id).IsSuccess);
            Assert.Equal(1, px.GetTasksByQueryString("").Count);
        }

        [Fact]
        public void ConversationsCreatedUpdatedListed()
        {
            LoginToCompany();
            string doc = NewInvoice("Talk");
            // User ids are passed as strings; the conversation is tied to the invoice made just
            // above.
            Result created = px.CreateConversations(new[] { "2" }, "Question", "Is it paid?", doc, true);
            Assert.True(created.IsSuccess, created.ErrorMessage);
            ConnectResponseCOM list = px.GetConversationsSDK("", doc, "", false);
            ConversationElementCOM conversation = (ConversationElementCOM)list.GetConversations().Item(0);
            Assert.Equal("Question", conversation.subject);
            Assert.True(px.UpdConversation(conversation.id, "Yes").IsSuccess);
            Assert.Equal(1, px.GetConversations(false).Count);
            // A user id that is not a number is refused with InvalidParameters.
            Assert.Equal((int)ErrorType.InvalidParameters, px.CreateConversations(new[] { "x" }, "s", "c", "", false).ErrorCode);
        }

        [Fact]
        public void BankAccountCreated()
        {
            LoginToCompany();
            Result account = px.CreateBankAccount("Main", "BE71096123456769", "GKCCBEBB");
            Assert.True(account.IsSuccess, account.ErrorMessage);
            Assert.Equal("BE71096123456769", account.Bank_Accounts.Item(0).iban);
            Assert.Equal("Main", account.Bank_Accounts.Item(0).name);
        }

        [Fact]
        public void DashboardProfileFlagsVersionNotifications()
        {
            // Flags are put in the store before login; GetFlags(true) below returns only the one
            // set to "1".
            store.Flags["ocr"] = "1";
            store.Flags["peppol"] = "0";
            LoginToCompany();
            Assert.True(px.UploadDashboard(NewFile("dashboard.xml", "<dashboard/>")).IsSuccess);
            Assert.Equal(1, px.GetProfileSDK().GetProfile().id);
            Assert.Equal(2, px.GetFlags(false).Count);
            Result finished = px.GetFlags(true);
            Assert.Equal("ocr", finished.Flags.Item(0).key);
            Assert.Equal(1, finished.Count);
            Assert.False(string.IsNullOrEmpty(px.GetConnectVersion().Id));
            NewInvoice("Unread");
            Result count = px.GetNotificationCount();
            Assert.True(count.IsSuccess, count.ErrorMessage);
            Assert.NotNull(count.Notification_Count);
            Assert.True(px.Logout().IsSuccess);
        }
    }
}
