/*
 * Runs the Connect SDK client against a ConnectServer started on a free loopback port for each
 * test, and exercises login, company selection and each DAO end to end. The constructor seeds one
 * user and two flags, then starts the server. Dispose stops it, and xUnit builds a new instance
 * per test, so no data carries over between tests. Company-scoped calls return null until a
 * company is set, so most tests call SelectCompany first. NewDocument chains a FileDAO upload into
 * DocumentDAO.Create, because a document is created from an uploaded file's uuid. Failed calls
 * give null or false and leave the details on the DAO's Error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using ObdaLin.Connect.SDK.Client;
using ObdaLin.Connect.SDK.Client.DAO;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;
using Xunit;
using IOFile = System.IO.File;
using Server = ConnectServer.ConnectServer;
using Store = ConnectServer.ConnectStore;

namespace ObdaLin.Connect.SDK.Client.Tests
{
	/// <summary>
	/// The SDK against the Connect stand-in (stubs/ConnectServer), started on 127.0.0.1 for each test.
	/// </summary>
	public class ConnectClientTests : IDisposable
	{
		/// <summary>
		/// Kept as a field because some tests change its rate limit, clear its sessions or stop it
		/// in the middle of the test.
		/// </summary>
		readonly Server server;
		/// <summary>
		/// Every DAO in a test is built on this one Connection, so a token obtained or renewed
		/// through one DAO is used by the others.
		/// </summary>
		readonly Connection connection;

		public ConnectClientTests()
		{
			// Binding to port 0 lets the OS pick a free port. The probe is stopped at once so the
			// server can bind that number.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Store store = new Store();
			// These credentials match the ones given to Authentication below.
			// Unauthorized_LogsInAgainOnceThenFails uses a wrong password to get a 401.
			store.Seed("user", "password");
			// Exactly two flags are seeded, and the flags test expects List().Count to be 2 and
			// "ocr" to read "on".
			store.Flags["ocr"] = "on";
			store.Flags["peppol"] = "off";
			server = new Server(port, store);
			server.Start();
			// Only a few tests call Refresh, so the first DAO call in any other test has to obtain
			// a token by itself.
			connection = new Connection(new Authentication(server.BaseUrl + "api", "client", "secret", "user", "password"));
		}

		public void Dispose()
		{
			server.Stop();
		}

		// A two-page PDF (only its page objects matter here).
		static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj<</Type /Catalog /Pages 2 0 R>>endobj\n2 0 obj<</Type /Pages /Kids[3 0 R 4 0 R]/Count 2>>endobj\n3 0 obj<</Type /Page /Parent 2 0 R>>endobj\n4 0 obj<</Type /Page /Parent 2 0 R>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");

		/// <summary>
		/// Looks the company up by name and makes it the active one through Set with its id. The
		/// assertion makes a test fail here instead of later on a null list. The company is
		/// returned so tests can read its Users.
		/// </summary>
		Company SelectCompany(string name = "Company One")
		{
			CompanyDAO companies = new CompanyDAO(connection);
			Company company = companies.Get(name);
			Assert.True(companies.Set(company.id.Value));
			return company;
		}

		/// <summary>
		/// Uploads the bytes, then writes the returned file_uuid onto the given fields object, or
		/// onto a new Document when none is given. The caller's object is changed in place before
		/// Create sends it.
		/// </summary>
		Document NewDocument(string fileName, byte[] data, Document fields = null)
		{
			UploadResult upload = new FileDAO(connection).Upload(new FileData(fileName, data));
			Document document = fields ?? new Document();
			document.file_uuid = upload.file_uuid;
			DocumentDAO documents = new DocumentDAO(connection);
			Document created = documents.Create(document);
			// On failure the assertion message is the DAO's Error message, or "" when Error is
			// null.
			Assert.True(created != null, documents.Error == null ? "" : documents.Error.message);
			return created;
		}

		[Fact]
		public void LoginSelectCompanyLogout()
		{
			// Refresh logs in directly. The returned token is expected to be non-empty and valid
			// for more than 50 minutes.
			Assert.True(connection.Refresh());
			Assert.False(string.IsNullOrEmpty(connection.Auth.access_token));
			Assert.True(connection.Auth.expiration > DateTime.Now.AddMinutes(50));

			CompanyDAO companies = new CompanyDAO(connection);
			Assert.Null(new TaskDAO(connection).List());   // no company chosen yet
			Company company = companies.Get("Company Two");
			Assert.Equal("BE0000000196", company.identifier);
			Assert.True(companies.Set(company.id.Value));
			Assert.NotNull(new TaskDAO(connection).List());
			// An unknown company id gives false, and a 404 is left on Error.
			Assert.False(companies.Set(9999));
			Assert.Equal(HttpStatusCode.NotFound, companies.Error.status_code);

			string token = connection.Auth.access_token;
			// Close must both clear the local token to "" and end the session on the server, whose
			// session keys no longer hold the old token.
			Assert.True(connection.Close());
			Assert.Equal("", connection.Auth.access_token);
			Assert.DoesNotContain(token, server.Store.Sessions.Keys);
		}

		[Fact]
		public void ListCompanies()
		{
			CompanyDAO companies = new CompanyDAO(connection);
			// Sorting by name in descending order puts "Company Two" before "Company One". The
			// first company in that list has two users.
			List<Company> all = companies.List(orderField: "name", orderDirection: "desc");
			Assert.Equal(new[] { "Company Two", "Company One" }, all.Select(c => c.name));
			Assert.Equal(2, all[0].Users.Count);
			// The filter "one" matching "Company One" shows the q search ignores case. The next
			// call passes an identifier as the first positional argument.
			Assert.Equal("Company One", companies.List(q: "one").Single().name);
			Assert.Equal("Company One", companies.List("BE0000000097", null).Single().name);
		}

		[Fact]
		public void DocumentsCreateGetUpdateListSearchDelete()
		{
			SelectCompany();
			DocumentDAO documents = new DocumentDAO(connection);
			// The name comes from the file name without its extension, so "invoice-17.pdf" becomes
			// "invoice-17". The two page objects in Pdf give page_count 2.
			Document invoice = NewDocument("invoice-17.pdf", Pdf, new Document { type = BaseDocument.Type.Invoices, notes = "electricity march" });
			Assert.Equal("invoice-17", invoice.name);
			Assert.Equal(2, invoice.page_count);
			Assert.Equal(2, invoice.pages.Count);
			// A second document of the default type, so the Invoices filter below must leave it
			// out.
			NewDocument("letter.txt", Encoding.UTF8.GetBytes("hello"));

			invoice.starred = true;
			invoice.name = "Invoice 17";
			// Update returns the stored document, and a later Get shows the starred change was
			// saved.
			Assert.Equal("Invoice 17", documents.Update(invoice.id.Value, invoice).name);
			Assert.Equal(true, documents.Get(invoice.id.Value).starred);

			// The arguments are the type, no second filter, page 1 and a limit of 20.
			Array<Document> invoices = documents.List(BaseDocument.Type.Invoices, null, 1, 20);
			Assert.Equal(new[] { invoice.id }, invoices.Select(d => d.id));
			Array<DocumentLightweight> starred = documents.ListLight(new DocumentDAO.ListDocumentQuery { starred = true });
			Assert.Equal(invoice.id, starred.Single().id);
			Assert.Equal(invoice.id, documents.Search(new DocumentDAO.SearchDocumentQuery { q = "electricity" }).Single().id);

			// Deleting moves the document to the trash. It drops out of the normal list but comes
			// back when trash = true.
			Assert.True(documents.Delete(invoice.id.Value));
			Assert.Empty(documents.List(BaseDocument.Type.Invoices, null, 1, 20));
			Assert.Equal(invoice.id, documents.List(new DocumentDAO.ListDocumentQuery { trash = true }).Single().id);
		}

		[Fact]
		public void PagesCreateUpdateMoveDelete()
		{
			SelectCompany();
			Document first = NewDocument("a.pdf", Pdf);
			Document second = NewDocument("b.txt", Encoding.UTF8.GetBytes("b"));
			PageDAO pages = new PageDAO(connection);
			UploadResult extra = new FileDAO(connection).Upload(new FileData("scan.png", new byte[] { 1, 2, 3 }));

			// Inserts the uploaded image at position 1 of the two-page PDF document, so its
			// page_count goes from 2 to 3.
			List<Page> added = pages.Create(new Page { document_id = first.id, position = 1, file = new FileEx { uuid = extra.file_uuid } });
			Assert.Single(added);
			Assert.Equal(1, pages.Get(added[0].id.Value).position);
			Assert.Equal(3, new DocumentDAO(connection).Get(first.id.Value).page_count);

			Assert.True(pages.Update(new PageDoc { id = added[0].id, ocr = "total 42" }));
			Assert.Equal("total 42", pages.Get(added[0].id.Value).ocr);
			// Moves the page to the one-page text document, which then has 2 pages. Deleting the
			// page at the end brings that count back to 1.
			Assert.True(pages.Move(added[0], second));
			Assert.Equal(second.id, pages.Get(added[0].id.Value).document_id);
			Assert.True(pages.Delete(added[0].id.Value));
			Assert.Null(pages.Get(added[0].id.Value));
			Assert.Equal(1, new DocumentDAO(connection).Get(second.id.Value).page_count);
		}

		[Fact]
		public void FoldersPathTreeUpdateDeleteRestore()
		{
			SelectCompany();
			FolderDAO folders = new FolderDAO(connection);
			// Creates every missing level of the backslash path and returns the deepest folder.
			// The same path without the leading backslash must resolve to the same folder, and Get
			// matches the path ignoring case.
			Folder deepest = folders.Create(@"\2024\Purchases\March", FolderBase.Type.Folder, "docs");
			Assert.Equal("March", deepest.name);
			Assert.Equal(deepest.id, folders.Create(@"2024\Purchases\March", FolderBase.Type.Folder, "docs").id);   // reused, not doubled
			Assert.Equal(deepest.id, folders.Get(@"2024\purchases\MARCH", FolderBase.Type.Folder, "docs").id);
			Folder year = folders.Get("2024", FolderBase.Type.Folder, "docs");
			// GetTree from the top folder lists the chain from that folder down to the deepest
			// one, in order.
			Assert.Equal(new[] { "2024", "Purchases", "March" }, folders.GetTree(year.id.Value).Select(f => f.name));

			NewDocument("in-march.txt", Encoding.UTF8.GetBytes("x"), new Document { folder_id = deepest.id });
			// deep_document_count also counts documents in subfolders, so the document filed in
			// March counts for 2024.
			Assert.Equal(1, folders.Get(year.id.Value).deep_document_count);

			Assert.Equal("Q1", folders.Update(deepest.id.Value, new FolderBase { name = "Q1" }).name);
			// After Delete, Get returns null. Update with true as its third argument restores the
			// folder, which keeps the "Q1" name given before.
			Assert.True(folders.Delete(deepest.id.Value));
			Assert.Null(folders.Get(deepest.id.Value));
			Assert.Equal("Q1", folders.Update(deepest.id.Value, new FolderBase(), true).name);
			Assert.NotNull(folders.Get(deepest.id.Value));
		}

		[Fact]
		public void FilesExistUploadDownload()
		{
			SelectCompany();
			FileDAO files = new FileDAO(connection);
			string path = System.IO.Path.GetTempFileName();
			IOFile.WriteAllBytes(path, Pdf);
			// The CRC is computed from the file before upload. Exist looks a file up by this CRC:
			// it gives 404 before the upload and the uploaded uuid after it.
			string crc = HashTools.Crc32(path);

			Assert.Null(files.Exist(crc));
			Assert.Equal(HttpStatusCode.NotFound, files.Error.status_code);
			UploadResult uploaded = files.Upload(new FileData("report.pdf", IOFile.ReadAllBytes(path)));
			Assert.Equal(2, uploaded.pdf_page_count);
			Assert.Equal(uploaded.file_uuid, files.Exist(crc).file_uuid);

			FileData back = files.Download(uploaded.file_uuid);
			Assert.Equal(Pdf, back.data);
			Assert.Equal("report.pdf", back.name);
			// The list overload uploads several files and returns one result per file.
			Assert.Equal(2, files.Upload(new List<FileData> { new FileData("a.txt", new byte[] { 65 }), new FileData("b.txt", new byte[] { 66 }) }).Count);
		}

		[Fact]
		public void BankAccounts()
		{
			SelectCompany();
			BankAccountDAO accounts = new BankAccountDAO(connection);
			BankAccount created = accounts.Create("BE68539007547034", "GKCCBEBB", "Main account", 1);
			Assert.Equal("Main account", created.name);
			Assert.Equal("BE68539007547034", accounts.Get(created.id.Value).iban);
			Assert.Equal("Current", accounts.Update(created.id.Value, name: "Current").name);
			Assert.Single(accounts.List());

			// An IBAN that differs from the first only in its last digit. Creating it is expected
			// to fail with 422 on Error.
			Assert.Null(accounts.Create("BE68539007547035"));
			Assert.Equal((HttpStatusCode)422, accounts.Error.status_code);
			Assert.True(accounts.Delete(created.id.Value));
			Assert.Empty(accounts.List());
		}

		[Fact]
		public void Conversations()
		{
			Company company = SelectCompany();
			// Single also checks that the company has exactly one accountant user.
			int accountant = company.Users.Single(u => u.is_accountant == true).id.Value;
			Document document = NewDocument("question.txt", Encoding.UTF8.GetBytes("?"));
			ConversationDAO conversations = new ConversationDAO(connection);

			// Giving a document_id links the conversation to the document, which then reports it
			// as its conversation_id.
			ConversationMessages created = conversations.Create(new CreateConversation { recipients = new[] { accountant }, subject = "VAT", content = "Which rate?", document_id = document.id });
			Assert.Equal("Which rate?", created.messages.data.Single().content);
			Assert.Equal(created.id, new DocumentDAO(connection).Get(document.id.Value).conversation_id);
			// Update adds a reply, so Get then returns two messages.
			Assert.True(conversations.Update(created.id.Value, new UpdateConversation { content = "21 %, I think" }));
			Assert.Equal(2, conversations.Get(created.id.Value).messages.data.Count);
			Assert.Equal(created.id, conversations.List(documentId: document.id).Single().id);
			Assert.Empty(conversations.List(body: "nothing like this"));

			// An unknown recipient id makes Create return null.
			Assert.Null(conversations.Create(new CreateConversation { recipients = new[] { 9999 }, subject = "x", content = "x" }));
			Assert.True(conversations.Delete(created.id.Value));
			Assert.Empty(conversations.List());
		}

		[Fact]
		public void Tasks()
		{
			Company company = SelectCompany();
			TaskDAO tasks = new TaskDAO(connection);
			SetTask request = new SetTask
			{
				name = "Missing invoices",
				assigned_to = company.Users[0].id,
				missing_invoices = new[] { new SetTask.SetMissingInvoice { name = "Telecom", amount = 1999, amount_in_cents = true } }
			};
			// With amount_in_cents set, 1999 comes back as 19.99. A new task starts with status 0.
			Task created = tasks.Create(request);
			Assert.Equal(19.99, created.missing_invoices.Single().amount);
			Assert.Equal(0, created.status);

			// The update sends only the status, yet the name is kept, so fields left unset are not
			// cleared.
			Task done = tasks.Update(created.id.Value, new SetTask { status = 1 });
			Assert.Equal(1, done.status);
			Assert.Equal("Missing invoices", done.name);
			Assert.Single(tasks.List());
			Assert.True(tasks.Delete(created.id.Value));
			Assert.Empty(tasks.List());
		}

		[Fact]
		public void DashboardStatisticsProfileFlagsJournalsVersion()
		{
			SelectCompany();
			DashboardDAO dashboard = new DashboardDAO(connection);
			// Get is null until a dashboard file has been created. The first one reads as version
			// "1", with a path under v1/files/.
			Assert.Null(dashboard.Get());
			Assert.True(dashboard.Create(new FileData("dashboard.json", Encoding.UTF8.GetBytes("{}"))));
			Dashboard current = dashboard.Get();
			Assert.Equal("1", current.version);
			Assert.StartsWith("v1/files/", current.path);

			// The journal sent with this invoice is what JournalDAO.Get("VF1") finds below. The
			// same invoice makes documents, unreadInvoices and the invoice notifications each
			// equal 1.
			NewDocument("sale.txt", Encoding.UTF8.GetBytes("s"), new Document { type = BaseDocument.Type.Invoices, journal = new Document.Journal { code = "VF1", name = "Sales", type = Document.Journal.Type.Sales } });
			Counters counters = new StatisticsDAO(connection).GetCounters();
			Assert.Equal(1, counters.documents);
			Assert.Equal(1, counters.unreadInvoices);

			ProfileDAO profile = new ProfileDAO(connection);
			Assert.Equal("Demo", profile.Get().first_name);
			NotificationCount notifications = profile.GetNotification();
			Assert.Equal(1, notifications.invoices);
			Assert.Equal("document", notifications.activities.Single().type);

			FlagDAO flags = new FlagDAO(connection);
			Assert.Equal(2, flags.List().Count);
			Assert.Equal("on", flags.Get("ocr").Single().value);

			Journal journal = new JournalDAO(connection).Get("VF1");
			Assert.Equal("Sales", journal.name);
			Assert.Equal(Document.Journal.Type.Sales, journal.type);
			Assert.False(string.IsNullOrEmpty(new HelperDAO(connection).GetVersion().api));
		}

		[Fact]
		public void Paging_FollowsTheCursorToTheLastPage()
		{
			SelectCompany();
			for (int i = 0; i < 5; i++)
				NewDocument("doc" + i + ".txt", new byte[] { (byte)i });
			DocumentDAO documents = new DocumentDAO(connection);
			List<int?> seen = new List<int?>();
			// Walks the pages until Cursor.next is null. With 5 documents and a limit of 2 this
			// reads pages 1, 2 and 3, and each page reports a total of 5.
			int? page = 1;
			while (page.HasValue)
			{
				Array<Document> batch = documents.List(BaseDocument.Type.Documents, null, page.Value, 2);
				Assert.Equal(5, batch.Cursor.count);
				Assert.Equal(page, batch.Cursor.current);
				seen.AddRange(batch.Select(d => d.id));
				page = batch.Cursor.next;
			}
			// Five distinct ids show the pages neither overlap nor skip a document.
			Assert.Equal(5, seen.Distinct().Count());

			// Listing folders from cursor 0 when there are none still returns a Cursor, whose next
			// is null.
			Array<Folder> none = new FolderDAO(connection).List(cursor: 0, limit: 10);
			Assert.Null(none.Cursor.next);
		}

		[Fact]
		public void HashTools_Crc32_IsTheStandardCrcInHex()
		{
			string path = System.IO.Path.GetTempFileName();
			IOFile.WriteAllText(path, "123456789");
			// "cbf43926" is the standard CRC-32 check value for "123456789", written as lowercase
			// hex.
			Assert.Equal("cbf43926", HashTools.Crc32(path));
		}

		[Fact]
		public void HashTools_Crc32_ReadsAFileThatIsStillOpenForWriting()
		{
			string path = System.IO.Path.GetTempFileName();
			IOFile.WriteAllText(path, "123456789");
			// The writer holds the file open with write access and ReadWrite sharing. Crc32 must
			// open it with sharing that allows that writer.
			using (new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
				Assert.Equal("cbf43926", HashTools.Crc32(path));
		}

		[Fact]
		public void TooManyRequests_WaitsRetryAfterAndRetriesOnce()
		{
			SelectCompany();
			// With at most 2 calls per 1-second window, the third List is refused. The SDK waits
			// for Retry-After and retries, so the three calls take at least 400 ms.
			server.RateLimit = 2;
			server.RateWindowSeconds = 1;
			TaskDAO tasks = new TaskDAO(connection);
			Stopwatch watch = Stopwatch.StartNew();
			for (int i = 0; i < 3; i++)
				Assert.NotNull(tasks.List());
			Assert.True(watch.ElapsedMilliseconds >= 400, "the third call waited for Retry-After");

			// With waiting switched off, two calls fill the new window and the third returns null.
			// Its Error reports too many requests and a retry time of at least 1.
			connection.SleepOnTooManyRequests = false;
			for (int i = 0; i < 2; i++)
				tasks.List();
			Assert.Null(tasks.List());
			Assert.True(tasks.Error.IsTooManyRequests());
			Assert.True(tasks.Error.RetryTime >= 1);
		}

		[Fact]
		public void Unauthorized_LogsInAgainOnceThenFails()
		{
			SelectCompany();
			// Once the server forgets the token, the call still succeeds: the SDK logs in again
			// and repeats the request.
			server.Store.Sessions.Clear();           // the server forgot the token
			Assert.NotNull(new ProfileDAO(connection).Get());

			Connection wrong = new Connection(new Authentication(server.BaseUrl, "client", "secret", "user", "bad"));
			// With a wrong password, Refresh fails, and a DAO call ends with null and 401 rather
			// than retrying forever.
			Assert.False(wrong.Refresh());
			ProfileDAO profile = new ProfileDAO(wrong);
			Assert.Null(profile.Get());
			Assert.Equal(HttpStatusCode.Unauthorized, profile.Error.status_code);
		}

		[Fact]
		public void ErrorResults_CarryStatusAndMessage()
		{
			SelectCompany();
			DocumentDAO documents = new DocumentDAO(connection);
			Assert.Null(documents.Get(424242));
			Assert.Equal(HttpStatusCode.NotFound, documents.Error.status_code);
			Assert.Equal("Document not found.", documents.Error.message);

			// An unknown file uuid gives 422. A task sent without a name also gives null.
			Assert.Null(documents.Create(new Document { file_uuid = "no-such-file" }));
			Assert.Equal((HttpStatusCode)422, documents.Error.status_code);
			Assert.Null(new TaskDAO(connection).Create(new SetTask { description = "no name" }));

			// Once the server is stopped, a call cannot connect, and Error is expected to carry
			// ServiceUnavailable.
			server.Stop();
			Assert.Null(documents.Get(1));
			Assert.Equal(HttpStatusCode.ServiceUnavailable, documents.Error.status_code);
		}

		[Fact]
		public void CombineMovesPagesAndDecombineGivesThemBack()
		{
			SelectCompany();
			DocumentDAO documents = new DocumentDAO(connection);
			Document parent = NewDocument("p.pdf", Pdf);
			Document child = NewDocument("c.txt", new byte[] { 1 });
			// Combining moves the child's one page into the two-page parent, giving 3, and the
			// child document no longer exists.
			Assert.True(documents.Combine(parent.id.Value, new[] { child.id.Value }));
			Assert.Equal(3, documents.Get(parent.id.Value).page_count);
			Assert.Null(documents.Get(child.id.Value));

			// The values of the returned map are the ids of the restored documents. A second
			// Decombine gives null because nothing is combined any more.
			Dictionary<string, int> restored = documents.Decombine(parent.id.Value);
			Assert.Equal(new[] { child.id.Value }, restored.Values);
			Assert.Equal(2, documents.Get(parent.id.Value).page_count);
			Assert.Equal(1, documents.Get(child.id.Value).page_count);
			Assert.Null(documents.Decombine(parent.id.Value));
		}
	}
}
