// Stand-in for the Connect REST API server (v1/, v2/), which can't be had here: an HttpListener on 127.0.0.1
// serving the endpoints the Connect SDK client calls, storing what it is given (ConnectStore).
// Routes are matched after the first "v1"/"v2" path segment, so "http://127.0.0.1:PORT/" and
// "http://127.0.0.1:PORT/api/" both work as base URLs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ConnectServer
{
	public class ConnectServer
	{
		public ConnectStore Store;
		public int Port;
		/// <summary>Requests allowed per token (or per caller without token) in each window; 0 turns limiting off.</summary>
		public int RateLimit = 0;
		public int RateWindowSeconds = 60;
		/// <summary>When set, every uploaded file is also written there as &lt;uuid&gt;_&lt;name&gt;.</summary>
		public string FilesDirectory;

		private HttpListener listener;
		private readonly Dictionary<string, KeyValuePair<DateTime, int>> windows = new Dictionary<string, KeyValuePair<DateTime, int>>();

		public ConnectServer(int port, ConnectStore store)
		{
			Port = port;
			Store = store;
		}

		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			Thread thread = new Thread(Loop) { IsBackground = true };
			thread.Start();
		}

		public void Stop()
		{
			try { listener.Close(); } catch { }
		}

		private void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		#region request plumbing

		public class Request
		{
			public string Method;
			public string[] Path;
			public NameValueCollection Query;
			public NameValueCollection Headers;
			public byte[] Body;
			public Session Session;
			public ConnectCompany Company { get { return Session.Company; } }

			public string Segment(int i) { return i < Path.Length ? Path[i] : null; }

			public JObject Json()
			{
				if (Body == null || Body.Length == 0)
					return new JObject();
				return JObject.Parse(Encoding.UTF8.GetString(Body));
			}
		}

		public class Reply
		{
			public int Status = 200;
			public byte[] Body;
			public string ContentType = "application/json";
			public Dictionary<string, string> Headers = new Dictionary<string, string>();

			public Reply(int status, JToken json)
			{
				Status = status;
				Body = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
			}

			public Reply(byte[] body, string contentType)
			{
				Body = body;
				ContentType = contentType;
			}
		}

		private void Serve(HttpListenerContext context)
		{
			Reply reply;
			try
			{
				Request request = new Request
				{
					Method = context.Request.HttpMethod,
					Query = context.Request.QueryString,
					Headers = context.Request.Headers
				};
				using (MemoryStream ms = new MemoryStream())
				{
					context.Request.InputStream.CopyTo(ms);
					request.Body = ms.ToArray();
				}
				string[] segments = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				int version = Array.FindIndex(segments, s => s == "v1" || s == "v2");
				request.Path = version < 0 ? new string[0] : segments.Skip(version + 1).Select(Uri.UnescapeDataString).ToArray();
				lock (Store)
				{
					int remaining;
					reply = Limit(request, context.Request.RemoteEndPoint.Address.ToString(), out remaining) ?? Route(request);
					if (RateLimit > 0 && reply.Status != 429)
					{
						reply.Headers["X-RateLimit-Limit"] = RateLimit.ToString();
						reply.Headers["X-RateLimit-Remaining"] = remaining.ToString();
					}
				}
			}
			catch (JsonException ex)
			{
				reply = Error(400, "Invalid JSON body: " + ex.Message);
			}
			catch (Exception ex)
			{
				reply = Error(500, ex.GetType().Name + ": " + ex.Message);
			}
			try
			{
				HttpListenerResponse response = context.Response;
				response.StatusCode = reply.Status;
				response.ContentType = reply.ContentType;
				foreach (var header in reply.Headers)
					response.AddHeader(header.Key, header.Value);
				response.ContentLength64 = reply.Body.Length;
				response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
				response.OutputStream.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fixed-window rate limiting: X-RateLimit-* on every reply, 429 with Retry-After (whole seconds until the
		/// window ends) once the window's requests are used up.
		/// </summary>
		private Reply Limit(Request request, string caller, out int remaining)
		{
			remaining = -1;
			if (RateLimit <= 0)
				return null;
			string key = request.Headers["Authorization"] ?? caller;
			DateTime now = DateTime.UtcNow;
			KeyValuePair<DateTime, int> window;
			if (!windows.TryGetValue(key, out window) || window.Key <= now)
				window = new KeyValuePair<DateTime, int>(now.AddSeconds(RateWindowSeconds), 0);
			window = new KeyValuePair<DateTime, int>(window.Key, window.Value + 1);
			windows[key] = window;
			if (window.Value > RateLimit)
			{
				Reply tooMany = Error(429, "Too many requests");
				tooMany.Headers["Retry-After"] = Math.Max(1, (int)Math.Ceiling((window.Key - now).TotalSeconds)).ToString();
				tooMany.Headers["X-RateLimit-Limit"] = RateLimit.ToString();
				tooMany.Headers["X-RateLimit-Remaining"] = "0";
				return tooMany;
			}
			remaining = RateLimit - window.Value;
			return null;
		}

		private static Reply Error(int status, string message)
		{
			return new Reply(status, new JObject { ["error"] = new JObject { ["code"] = status, ["message"] = message } });
		}

		private static Reply Data(JToken data, int status = 200)
		{
			return new Reply(status, new JObject { ["data"] = data });
		}

		/// <summary>
		/// A page of a list with its cursor. Paging is by page/per_page (1-based), or by the older cursor/limit
		/// (cursor = index of the first item).
		/// </summary>
		private static Reply List(IEnumerable<JToken> all, Request request, int defaultSize = 50)
		{
			List<JToken> items = all.ToList();
			int count = items.Count;
			int? limit = Int(request.Query["limit"]);
			int? cursor = Int(request.Query["cursor"]);
			JObject meta;
			List<JToken> page;
			if (request.Query["page"] == null && (limit.HasValue || cursor.HasValue))
			{
				int start = Math.Max(0, cursor ?? 0);
				int size = limit.HasValue && limit.Value > 0 ? limit.Value : defaultSize;
				page = items.Skip(start).Take(size).ToList();
				meta = Cursor(start, start > 0 ? Math.Max(0, start - size) : (int?)null, start + size < count ? start + size : (int?)null, count);
			}
			else
			{
				int number = Math.Max(1, Int(request.Query["page"]) ?? 1);
				int size = Int(request.Query["per_page"]) ?? defaultSize;
				if (size <= 0)
					size = defaultSize;
				page = items.Skip((number - 1) * size).Take(size).ToList();
				meta = Cursor(number, number > 1 ? number - 1 : (int?)null, number * size < count ? number + 1 : (int?)null, count);
			}
			return new Reply(200, new JObject { ["data"] = new JArray(page), ["meta"] = new JObject { ["cursor"] = meta } });
		}

		private static JObject Cursor(int current, int? prev, int? next, int count)
		{
			return new JObject { ["current"] = current, ["prev"] = prev, ["next"] = next, ["count"] = count };
		}

		private static int? Int(string value)
		{
			int i;
			return int.TryParse(value, out i) ? i : (int?)null;
		}

		private static bool? Bool(string value)
		{
			if (value == null)
				return null;
			if (value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase))
				return true;
			if (value == "0" || value.Equals("false", StringComparison.OrdinalIgnoreCase))
				return false;
			return null;
		}

		/// <summary>The entity as it leaves the server: a copy without the "_" bookkeeping keys.</summary>
		private static JObject Public(JObject entity)
		{
			JObject copy = (JObject)entity.DeepClone();
			foreach (JProperty p in copy.Properties().Where(p => p.Name.StartsWith("_")).ToList())
				p.Remove();
			return copy;
		}

		private static string Now()
		{
			return DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>Copies the given fields over the stored ones, leaving out the keys the server owns.</summary>
		private static void Merge(JObject target, JObject changes, params string[] owned)
		{
			foreach (JProperty p in changes.Properties().ToList())
			{
				if (p.Name == "id" || p.Name.StartsWith("_") || owned.Contains(p.Name))
					continue;
				if (p.Value is JObject && target[p.Name] is JObject)
					((JObject)target[p.Name]).Merge(p.Value, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
				else
					target[p.Name] = p.Value.DeepClone();
			}
		}

		#endregion

		private Reply Route(Request r)
		{
			string resource = r.Segment(0);
			if (resource == null)
				return Error(404, "Not found");

			if (resource == "auth" && r.Segment(1) == "token" && r.Method == "POST")
				return Token(r);
			if (resource == "version" && r.Method == "GET")
				return new Reply(200, new JObject { ["api"] = Store.ApiVersion });

			Session session = Authenticate(r);
			if (session == null)
				return Error(401, "Unauthenticated.");
			r.Session = session;

			switch (resource)
			{
				case "auth":
					if (r.Segment(1) == "logout" && r.Method == "DELETE")
					{
						Store.Sessions.Remove(session.Token);
						return Data(new JObject { ["message"] = "Logged out" });
					}
					if (r.Segment(1) == "company" && r.Method == "POST")
						return SelectCompany(r);
					break;
				case "companies":
					if (r.Method == "GET")
						return Companies(r);
					break;
				case "profile":
					if (r.Segment(1) == null && r.Method == "GET")
						return Data(Profile(session.User));
					if (r.Segment(1) == "notifications" && r.Method == "GET" && session.Company != null)
						return Notifications(r);
					break;
				case "flags":
					if (r.Method == "GET")
						return List(Store.Flags.Where(f => r.Query["key"] == null || f.Key == r.Query["key"])
							.Select(f => (JToken)new JObject { ["key"] = f.Key, ["value"] = f.Value }), r);
					break;
			}

			if (session.Company == null)
				return Error(403, "No company selected: call auth/company/{company_id} first.");

			switch (resource)
			{
				case "documents": return Documents(r);
				case "pages": return Pages(r);
				case "folders": return Folders(r);
				case "files": return Files(r);
				case "bank_accounts": return BankAccounts(r);
				case "conversations": return Conversations(r);
				case "tasks": return Tasks(r);
				case "dashboard": return Dashboard(r);
				case "statistics":
					if (r.Segment(1) == "count" && r.Method == "GET")
						return new Reply(200, Counters(r));
					break;
				case "journals":
					if (r.Segment(1) == "dep" && r.Segment(2) != null && r.Method == "GET")
					{
						JObject journal = r.Company.Journals.Values.FirstOrDefault(j => (string)j["_code"] == r.Segment(2));
						return journal == null ? Error(404, "Journal not found.") : Data(Public(journal));
					}
					break;
			}
			return Error(404, "Route not found: " + r.Method + " " + string.Join("/", r.Path));
		}

		#region auth, companies, profile

		/// <summary>
		/// Password grant. The body is JSON (the SDK sends its whole Authentication object) or a form.
		/// </summary>
		private Reply Token(Request r)
		{
			JObject body;
			string text = Encoding.UTF8.GetString(r.Body ?? new byte[0]);
			if (text.TrimStart().StartsWith("{"))
				body = JObject.Parse(text);
			else
			{
				body = new JObject();
				NameValueCollection form = System.Web.HttpUtility.ParseQueryString(text);
				foreach (string key in form.AllKeys.Where(k => k != null))
					body[key] = form[key];
			}
			if ((string)body["grant_type"] != "password")
				return Error(400, "Unsupported grant type.");
			if ((string)body["client_id"] != Store.ClientId || (string)body["client_secret"] != Store.ClientSecret)
				return Error(401, "Client authentication failed.");
			ConnectUser user = Store.Users.FirstOrDefault(u => u.Username == (string)body["username"] && u.Password == (string)body["password"]);
			if (user == null)
				return Error(401, "The user credentials were incorrect.");
			Session session = new Session
			{
				Token = Guid.NewGuid().ToString("N"),
				User = user,
				Expires = DateTime.UtcNow.AddSeconds(Store.TokenLifetimeSeconds)
			};
			Store.Sessions[session.Token] = session;
			return new Reply(200, new JObject
			{
				["access_token"] = session.Token,
				["token_type"] = "Bearer",
				["expires_in"] = Store.TokenLifetimeSeconds,
				["refresh_token"] = Guid.NewGuid().ToString("N")
			});
		}

		private Session Authenticate(Request r)
		{
			string header = r.Headers["Authorization"];
			if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
				return null;
			Session session;
			if (!Store.Sessions.TryGetValue(header.Substring(7).Trim(), out session))
				return null;
			if (session.Expires <= DateTime.UtcNow)
			{
				Store.Sessions.Remove(session.Token);
				return null;
			}
			return session;
		}

		private Reply SelectCompany(Request r)
		{
			int? id = Int(r.Segment(2));
			ConnectCompany company = Store.Companies.FirstOrDefault(c => c.Id == id && c.UserIds.Contains(r.Session.User.Id));
			if (company == null)
				return Error(404, "Company not found.");
			r.Session.Company = company;
			return Data(CompanyJson(company));
		}

		private Reply Companies(Request r)
		{
			IEnumerable<ConnectCompany> companies = Store.Companies.Where(c => c.UserIds.Contains(r.Session.User.Id));
			string identifier = r.Query["identifier"], q = r.Query["q"];
			if (!string.IsNullOrEmpty(identifier))
				companies = companies.Where(c => string.Equals((string)c.Data["identifier"], identifier, StringComparison.OrdinalIgnoreCase)
					|| string.Equals((string)c.Data["name"], identifier, StringComparison.OrdinalIgnoreCase));
			if (!string.IsNullOrEmpty(q))
				companies = companies.Where(c => ((string)c.Data["name"] ?? "").IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0
					|| ((string)c.Data["identifier"] ?? "").IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0);
			return List(Order(companies.Select(CompanyJson), r), r);
		}

		private JObject CompanyJson(ConnectCompany company)
		{
			JObject json = (JObject)company.Data.DeepClone();
			json.AddFirst(new JProperty("id", company.Id));
			json["Users"] = new JArray(Store.Users.Where(u => company.UserIds.Contains(u.Id)).Select(Profile));
			json["bank_accounts"] = new JArray(company.BankAccounts.Values.Select(b => BankAccountJson(company, b)));
			return json;
		}

		private static JObject Profile(ConnectUser user)
		{
			JObject json = (JObject)user.Profile.DeepClone();
			json.AddFirst(new JProperty("id", user.Id));
			return json;
		}

		private static IEnumerable<JToken> Order(IEnumerable<JObject> items, Request r)
		{
			string field = r.Query["order_field"];
			if (string.IsNullOrEmpty(field))
				return items;
			bool desc = string.Equals(r.Query["order_direction"], "desc", StringComparison.OrdinalIgnoreCase);
			Func<JObject, string> key = o => o[field] == null ? "" : o[field].Type == JTokenType.Integer ? ((long)o[field]).ToString("D12") : o[field].ToString();
			return desc ? items.OrderByDescending(key, StringComparer.OrdinalIgnoreCase) : items.OrderBy(key, StringComparer.OrdinalIgnoreCase);
		}

		private void Activity(Request r, string type, string content)
		{
			r.Company.Activities.Add(new JObject
			{
				["id"] = Store.NextId(),
				["created_at"] = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds,
				["author"] = r.Session.User.Id,
				["type"] = type,
				["content"] = content
			});
		}

		#endregion

		#region documents and pages

		private Reply Documents(Request r)
		{
			ConnectCompany company = r.Company;
			string second = r.Segment(1);
			if (second == null && r.Method == "GET")
				return List(Order(Filter(company, r, ListFilters).Select(d => DocumentJson(company, d, Bool(r.Query["minimal"]) == true)), r), r);
			if (second == "search" && r.Method == "GET")
				return List(Order(Filter(company, r, SearchFilters).Select(d => DocumentJson(company, d, false)), r), r);
			if (second == null && r.Method == "POST")
				return CreateDocument(r);
			if (second == "combine")
				return Combine(r);

			JObject doc;
			int? id = Int(second);
			if (!id.HasValue || !company.Documents.TryGetValue(id.Value, out doc) || doc["_combined_into"] != null)
				return Error(404, "Document not found.");
			switch (r.Method)
			{
				case "GET":
					return Data(DocumentJson(company, doc, false));
				case "PUT":
					JObject changes = r.Json();
					string uuid = (string)changes["file_uuid"];
					if (uuid != null && uuid != (string)doc["file_uuid"])
					{
						if (!company.Files.ContainsKey(uuid))
							return Error(422, "The file_uuid is invalid.");
						foreach (int pageId in company.Pages.Where(p => (int)p.Value["document_id"] == id).Select(p => p.Key).ToList())
							company.Pages.Remove(pageId);
						AddPages(company, id.Value, company.Files[uuid], 1);
					}
					Reply invalid = CheckFolder(company, changes);
					if (invalid != null)
						return invalid;
					Merge(doc, changes, "pages", "page_count", "created_at", "creator_id");
					RegisterJournal(company, doc);
					return Data(DocumentJson(company, doc, false));
				case "DELETE":
					// The first delete moves the document to the trash, a second one removes it.
					if (doc["_trashed"] == null)
						doc["_trashed"] = true;
					else
					{
						company.Documents.Remove(id.Value);
						foreach (int pageId in company.Pages.Where(p => (int)p.Value["document_id"] == id).Select(p => p.Key).ToList())
							company.Pages.Remove(pageId);
					}
					return Data(new JObject { ["id"] = id });
			}
			return Error(405, "Method not allowed.");
		}

		private Reply CheckFolder(ConnectCompany company, JObject doc)
		{
			int? folder = (int?)doc["folder_id"];
			if (folder.HasValue && folder.Value != 0 && !company.Folders.ContainsKey(folder.Value))
				return Error(422, "The folder_id is invalid.");
			return null;
		}

		private Reply CreateDocument(Request r)
		{
			ConnectCompany company = r.Company;
			JObject doc = r.Json();
			string uuid = (string)doc["file_uuid"];
			StoredFile file;
			if (string.IsNullOrEmpty(uuid))
				return Error(422, "The file_uuid field is required.");
			if (!company.Files.TryGetValue(uuid, out file))
				return Error(422, "The file_uuid is invalid.");
			Reply invalid = CheckFolder(company, doc);
			if (invalid != null)
				return invalid;
			bool notify = doc["notify"] == null || (bool)doc["notify"];
			doc.Remove("notify");
			doc.Remove("split");
			foreach (string owned in new[] { "pages", "page_count", "created_at" })
				doc.Remove(owned);
			int id = Store.NextId();
			doc["id"] = id;
			if (doc["name"] == null) doc["name"] = Path.GetFileNameWithoutExtension(file.Name);
			if (doc["ext"] == null) doc["ext"] = Path.GetExtension(file.Name).TrimStart('.').ToLowerInvariant();
			if (doc["type"] == null) doc["type"] = 1;
			if (doc["status"] == null) doc["status"] = 0;
			if (doc["source"] == null) doc["source"] = 0;
			if (doc["unread"] == null) doc["unread"] = true;
			if (doc["starred"] == null) doc["starred"] = false;
			doc["creator_id"] = r.Session.User.Id;
			doc["created_at"] = new JObject { ["date"] = Now() + ".000000", ["timezone"] = "UTC", ["timezone_type"] = 3 };
			company.Documents[id] = doc;
			AddPages(company, id, file, 1);
			RegisterJournal(company, doc);
			if (notify)
				Activity(r, "document", "New document " + doc["name"]);
			return Data(DocumentJson(company, doc, false));
		}

		/// <summary>One page per PDF page of the file (one for other files), inserted at position.</summary>
		private List<JObject> AddPages(ConnectCompany company, int documentId, StoredFile file, int position)
		{
			List<JObject> added = new List<JObject>();
			int count = file.PdfPageCount ?? 1;
			foreach (JObject later in company.Pages.Values.Where(p => (int)p["document_id"] == documentId && (int)p["position"] >= position))
				later["position"] = (int)later["position"] + count;
			for (int i = 0; i < count; i++)
			{
				int id = Store.NextId();
				JObject page = new JObject
				{
					["id"] = id,
					["document_id"] = documentId,
					["position"] = position + i,
					["file"] = new JObject { ["uuid"] = file.Uuid, ["hash"] = file.Sha1, ["original_filename"] = file.Name, ["pdf_page_count"] = file.PdfPageCount },
					["created_at"] = DateTime.UtcNow,
					["updated_at"] = DateTime.UtcNow
				};
				company.Pages[id] = page;
				added.Add(page);
			}
			return added;
		}

		private void RegisterJournal(ConnectCompany company, JObject doc)
		{
			JObject journal = doc["journal"] as JObject;
			string code = journal == null ? null : (string)journal["code"];
			if (string.IsNullOrEmpty(code))
				return;
			JObject known = company.Journals.Values.FirstOrDefault(j => (string)j["_code"] == code);
			if (known == null)
			{
				known = new JObject { ["id"] = Store.NextId(), ["_code"] = code };
				company.Journals[(int)known["id"]] = known;
			}
			if (journal["name"] != null) known["name"] = journal["name"];
			if (journal["type"] != null) known["type"] = journal["type"];
			journal["id"] = known["id"];
		}

		private IEnumerable<JObject> DocumentPages(ConnectCompany company, int documentId)
		{
			return company.Pages.Values.Where(p => (int)p["document_id"] == documentId).OrderBy(p => (int)p["position"]);
		}

		private JObject DocumentJson(ConnectCompany company, JObject doc, bool minimal)
		{
			JObject json = Public(doc);
			List<JObject> pages = DocumentPages(company, (int)doc["id"]).ToList();
			json["page_count"] = pages.Count;
			if (minimal)
			{
				foreach (string heavy in new[] { "pages", "keywords", "notes", "accounting", "journal", "preview" })
					json.Remove(heavy);
				return json;
			}
			json["pages"] = new JArray(pages.Select(p => (JToken)Public(p)));
			// An invoice always carries its lists, empty when none were given.
			if (json["invoice"] is JObject inv)
				foreach (string list in new[] { "vat_numbers", "bank_accounts" })
					if (inv[list] == null || inv[list].Type == JTokenType.Null) inv[list] = new JArray();
			return json;
		}

		private static JToken At(JObject o, string path)
		{
			return o.SelectToken(path);
		}

		private static bool Same(JToken token, string value)
		{
			if (token == null || token.Type == JTokenType.Null)
				return false;
			if (token.Type == JTokenType.Boolean)
				return (bool)token == Bool(value);
			return string.Equals(token.ToString(), value, StringComparison.OrdinalIgnoreCase);
		}

		private static bool Flag(JToken token, string value)
		{
			bool set = token != null && token.Type == JTokenType.Boolean && (bool)token;
			return set == (Bool(value) ?? false);
		}

		private static bool Contains(JToken token, string value)
		{
			return token != null && token.ToString().IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		private static string Date(JToken token)
		{
			string s = token == null ? null : token.Type == JTokenType.Date ? ((DateTime)token).ToString("yyyy-MM-dd") : token.ToString();
			return s != null && s.Length >= 10 ? s.Substring(0, 10) : s;
		}

		private delegate bool DocFilter(ConnectCompany company, JObject doc, string value);

		/// <summary>The filters of GET documents, by query parameter.</summary>
		private static readonly Dictionary<string, DocFilter> ListFilters = new Dictionary<string, DocFilter>
		{
			{ "acc_journal", (c, d, v) => Same(At(d, "accounting.journal"), v) },
			{ "acc_period", (c, d, v) => Same(At(d, "accounting.period"), v) },
			{ "acc_period_date", (c, d, v) => Same(At(d, "accounting.period_date"), v) },
			{ "acc_doc_nr", (c, d, v) => Same(At(d, "accounting.doc_nr") ?? d["acc_doc_nr"], v) },
			{ "name", (c, d, v) => Contains(d["name"], v) },
			{ "filename", (c, d, v) => { StoredFile f; return c.Files.TryGetValue((string)d["file_uuid"] ?? "", out f) && Contains(f.Name, v); } },
			{ "folder_id", (c, d, v) => v == "0" ? ((int?)d["folder_id"] ?? 0) == 0 : Same(d["folder_id"], v) },
			{ "status", (c, d, v) => Same(d["status"], v) },
			{ "type", (c, d, v) => Same(d["type"], v) },
			{ "dep_status", (c, d, v) => Same(d["dep_status"], v) },
			{ "source", (c, d, v) => Same(d["source"], v) },
			{ "invoice_type", (c, d, v) => Same(At(d, "invoice.type"), v) },
			{ "payment_status", (c, d, v) => Same(At(d, "invoice.payment_status"), v) },
			{ "journal_id", (c, d, v) => Same(At(d, "journal.id"), v) },
			{ "unread", (c, d, v) => Flag(d["unread"], v) },
			{ "starred", (c, d, v) => Flag(d["starred"], v) },
			{ "has_task", (c, d, v) => (d["task_id"] != null && d["task_id"].Type != JTokenType.Null) == (Bool(v) ?? false) },
			{ "has_conversation", (c, d, v) => (d["conversation_id"] != null && d["conversation_id"].Type != JTokenType.Null) == (Bool(v) ?? false) },
			{ "trash", (c, d, v) => Flag(d["_trashed"], v) },
		};

		/// <summary>The filters of GET documents/search, by query parameter (q is the free text).</summary>
		private static readonly Dictionary<string, DocFilter> SearchFilters = new Dictionary<string, DocFilter>
		{
			{ "q", (c, d, v) => new[] { "name", "notes", "keywords", "invoice.third_name", "invoice.reference", "payment.reference" }.Any(p => Contains(At(d, p), v))
				|| c.Pages.Values.Any(p => (int)p["document_id"] == (int)d["id"] && Contains(p["ocr"], v)) },
			{ "vat", (c, d, v) => (At(d, "invoice.vat_numbers") as JArray ?? new JArray()).Any(n => Same(n["id"], v)) },
			{ "acc_third_code", (c, d, v) => Same(At(d, "accounting.third_code"), v) },
			{ "upload_date_start", (c, d, v) => string.CompareOrdinal(Date(At(d, "created_at.date")), v) >= 0 },
			{ "upload_date_end", (c, d, v) => string.CompareOrdinal(Date(At(d, "created_at.date")), v) <= 0 },
			{ "invoice_date_start", (c, d, v) => string.CompareOrdinal(Date(At(d, "invoice.date") ?? d["date"]) ?? "", v) >= 0 },
			{ "invoice_date_end", (c, d, v) => Date(At(d, "invoice.date") ?? d["date"]) != null && string.CompareOrdinal(Date(At(d, "invoice.date") ?? d["date"]), v) <= 0 },
			{ "invoice_due_date_start", (c, d, v) => string.CompareOrdinal(Date(At(d, "invoice.due_date")) ?? "", v) >= 0 },
			{ "invoice_due_date_end", (c, d, v) => Date(At(d, "invoice.due_date")) != null && string.CompareOrdinal(Date(At(d, "invoice.due_date")), v) <= 0 },
			{ "status", (c, d, v) => Same(d["status"], v) },
			{ "type", (c, d, v) => Same(d["type"], v) },
			{ "acc_doc_nr", (c, d, v) => Same(At(d, "accounting.doc_nr") ?? d["acc_doc_nr"], v) },
			{ "folder_id", (c, d, v) => v == "0" ? ((int?)d["folder_id"] ?? 0) == 0 : Same(d["folder_id"], v) },
			{ "unread", (c, d, v) => Flag(d["unread"], v) },
			{ "starred", (c, d, v) => Flag(d["starred"], v) },
			{ "has_task", (c, d, v) => (d["task_id"] != null && d["task_id"].Type != JTokenType.Null) == (Bool(v) ?? false) },
			{ "has_conversation", (c, d, v) => (d["conversation_id"] != null && d["conversation_id"].Type != JTokenType.Null) == (Bool(v) ?? false) },
			{ "amount", (c, d, v) => Amount(At(d, "invoice.amount"), v) },
		};

		private static bool Amount(JToken token, string value)
		{
			double wanted;
			if (token == null || token.Type == JTokenType.Null)
				return false;
			if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out wanted)
				&& !double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wanted))
				return false;
			return Math.Abs((double)token - wanted) < 0.001;
		}

		/// <summary>Documents of the company matching every known filter given; trashed ones only with trash=true.</summary>
		private static IEnumerable<JObject> Filter(ConnectCompany company, Request r, Dictionary<string, DocFilter> filters)
		{
			IEnumerable<JObject> docs = company.Documents.Values.Where(d => d["_combined_into"] == null);
			if (r.Query["trash"] == null)
				docs = docs.Where(d => d["_trashed"] == null);
			foreach (string key in r.Query.AllKeys.Where(k => k != null && filters.ContainsKey(k)))
			{
				string value = r.Query[key];
				DocFilter filter = filters[key];
				docs = docs.Where(d => filter(company, d, value)).ToList();
			}
			return docs;
		}

		/// <summary>
		/// PUT combine/{id} {"with": [...]} moves the pages of the other documents behind the parent's; the others
		/// are hidden until DELETE combine/{id} gives them back their pages.
		/// </summary>
		private Reply Combine(Request r)
		{
			ConnectCompany company = r.Company;
			int? id = Int(r.Segment(2));
			JObject parent;
			if (!id.HasValue || !company.Documents.TryGetValue(id.Value, out parent) || parent["_combined_into"] != null)
				return Error(404, "Document not found.");
			JArray combined = parent["_combined"] as JArray;
			if (r.Method == "PUT")
			{
				JArray with = r.Json()["with"] as JArray;
				if (with == null || with.Count == 0)
					return Error(422, "The with field is required.");
				List<int> others = with.Select(t => (int)t).ToList();
				foreach (int other in others)
				{
					JObject doc;
					if (other == id.Value || !company.Documents.TryGetValue(other, out doc) || doc["_combined_into"] != null)
						return Error(422, "Document " + other + " can't be combined.");
				}
				if (combined == null)
					parent["_combined"] = combined = new JArray();
				int position = DocumentPages(company, id.Value).Count() + 1;
				foreach (int other in others)
				{
					List<JObject> moved = DocumentPages(company, other).ToList();
					foreach (JObject page in moved)
					{
						page["_original_position"] = page["position"];
						page["document_id"] = id.Value;
						page["position"] = position++;
					}
					company.Documents[other]["_combined_into"] = id.Value;
					company.Documents[other]["original_document_id"] = id.Value;
					combined.Add(new JObject { ["document"] = other, ["pages"] = new JArray(moved.Select(p => p["id"])) });
				}
				return Data(DocumentJson(company, parent, false));
			}
			if (r.Method == "DELETE")
			{
				if (combined == null || combined.Count == 0)
					return Error(422, "The document is not combined.");
				JObject restored = new JObject();
				int index = 0;
				foreach (JObject entry in combined)
				{
					int other = (int)entry["document"];
					foreach (int pageId in entry["pages"].Select(t => (int)t))
					{
						JObject page;
						if (!company.Pages.TryGetValue(pageId, out page))
							continue;
						page["document_id"] = other;
						page["position"] = page["_original_position"];
						page.Remove("_original_position");
					}
					company.Documents[other].Remove("_combined_into");
					company.Documents[other].Remove("original_document_id");
					restored[(index++).ToString()] = other;
				}
				parent.Remove("_combined");
				int position = 1;
				foreach (JObject page in DocumentPages(company, id.Value).ToList())
					page["position"] = position++;
				return new Reply(200, restored);
			}
			return Error(405, "Method not allowed.");
		}

		private Reply Pages(Request r)
		{
			ConnectCompany company = r.Company;
			if (r.Segment(1) == null && r.Method == "POST")
			{
				JObject body = r.Json();
				int? documentId = (int?)body["document_id"];
				if (!documentId.HasValue || !company.Documents.ContainsKey(documentId.Value))
					return Error(422, "The document_id is invalid.");
				string uuid = (string)body.SelectToken("file.uuid");
				StoredFile file;
				if (uuid == null || !company.Files.TryGetValue(uuid, out file))
					return Error(422, "The file is invalid.");
				int position = (int?)body["position"] ?? DocumentPages(company, documentId.Value).Count() + 1;
				List<JObject> added = AddPages(company, documentId.Value, file, position);
				foreach (string field in new[] { "ocr", "preview", "thumb" })
					if (body[field] != null)
						added[0][field] = body[field];
				return Data(new JArray(added.Select(p => (JToken)Public(p))));
			}
			JObject found;
			int? id = Int(r.Segment(1));
			if (!id.HasValue || !company.Pages.TryGetValue(id.Value, out found))
				return Error(404, "Page not found.");
			switch (r.Method)
			{
				case "GET":
					return Data(Public(found));
				case "PUT":
					JObject changes = r.Json();
					int? target = (int?)changes["document_id"];
					if (target.HasValue && target.Value != (int)found["document_id"])
					{
						if (!company.Documents.ContainsKey(target.Value))
							return Error(422, "The document_id is invalid.");
						found["position"] = DocumentPages(company, target.Value).Count() + 1;
						found["document_id"] = target.Value;
					}
					Merge(found, changes, "document_id", "file", "created_at", "position");
					found["updated_at"] = DateTime.UtcNow;
					return Data(Public(found));
				case "DELETE":
					company.Pages.Remove(id.Value);
					int position = 1;
					foreach (JObject page in DocumentPages(company, (int)found["document_id"]).ToList())
						page["position"] = position++;
					return Data(new JObject { ["id"] = id });
			}
			return Error(405, "Method not allowed.");
		}

		#endregion

		#region folders

		private Reply Folders(Request r)
		{
			ConnectCompany company = r.Company;
			if (r.Segment(1) == "tree" && r.Method == "GET")
			{
				int root = Int(r.Segment(2)) ?? 0;
				if (root != 0 && !Live(company, root))
					return Error(404, "Folder not found.");
				List<JToken> tree = new List<JToken>();
				if (root != 0)
					tree.Add(FolderJson(company, company.Folders[root]));
				AddSubtree(company, root, tree);
				return List(tree, r, int.MaxValue);
			}
			if (r.Segment(1) == null && r.Method == "GET")
			{
				IEnumerable<JObject> folders = company.Folders.Values.Where(f => f["_deleted"] == null);
				string name = r.Query["name"], group = r.Query["group"];
				int? type = Int(r.Query["type"]), parent = Int(r.Query["parent_id"]);
				if (!string.IsNullOrEmpty(name)) folders = folders.Where(f => Contains(f["name"], name));
				if (!string.IsNullOrEmpty(group)) folders = folders.Where(f => Same(f["group"], group));
				if (type.HasValue) folders = folders.Where(f => (int?)f["type"] == type);
				if (parent.HasValue) folders = folders.Where(f => ((int?)f["parent_id"] ?? 0) == parent.Value);
				return List(folders.Select(f => (JToken)FolderJson(company, f)).ToList(), r);
			}
			if (r.Segment(1) == null && r.Method == "POST")
			{
				JObject folder = r.Json();
				Reply invalid = CheckFolderFields(company, folder, null);
				if (invalid != null)
					return invalid;
				int id = Store.NextId();
				folder["id"] = id;
				if (folder["type"] == null) folder["type"] = 0;
				if (folder["parent_id"] == null) folder["parent_id"] = 0;
				if (folder["position"] == null) folder["position"] = company.Folders.Values.Count(f => (int)f["parent_id"] == (int)folder["parent_id"]) + 1;
				company.Folders[id] = folder;
				return Data(FolderJson(company, folder));
			}
			int? folderId = Int(r.Segment(1));
			if (!folderId.HasValue || !company.Folders.ContainsKey(folderId.Value))
				return Error(404, "Folder not found.");
			JObject found = company.Folders[folderId.Value];
			bool restore = Bool(r.Query["restore"]) == true;
			if (found["_deleted"] != null && !(r.Method == "PUT" && restore))
				return Error(404, "Folder not found.");
			switch (r.Method)
			{
				case "GET":
					return Data(FolderJson(company, found));
				case "PUT":
					JObject changes = r.Json();
					Reply invalid = CheckFolderFields(company, changes, found);
					if (invalid != null)
						return invalid;
					Merge(found, changes, "document_count", "deep_document_count", "deep_document_unread");
					if (restore)
						found.Remove("_deleted");
					return Data(FolderJson(company, found));
				case "DELETE":
					// Deleted folders (with their sub-folders) leave the lists until restored by PUT ?restore=true.
					List<JToken> subtree = new List<JToken>();
					AddSubtree(company, folderId.Value, subtree);
					found["_deleted"] = true;
					foreach (JToken sub in subtree)
						company.Folders[(int)sub["id"]]["_deleted"] = true;
					return Data(new JObject { ["id"] = folderId });
			}
			return Error(405, "Method not allowed.");
		}

		private bool Live(ConnectCompany company, int id)
		{
			return company.Folders.ContainsKey(id) && company.Folders[id]["_deleted"] == null;
		}

		/// <summary>A folder needs a name unique among its siblings and a parent that exists (0 = root).</summary>
		private Reply CheckFolderFields(ConnectCompany company, JObject changes, JObject current)
		{
			string name = changes["name"] != null ? (string)changes["name"] : current == null ? null : (string)current["name"];
			int parent = changes["parent_id"] != null ? ((int?)changes["parent_id"] ?? 0) : current == null ? 0 : ((int?)current["parent_id"] ?? 0);
			if (string.IsNullOrWhiteSpace(name))
				return Error(422, "The name field is required.");
			if (parent != 0 && !Live(company, parent))
				return Error(422, "The parent_id is invalid.");
			if (current != null && parent == (int)current["id"])
				return Error(422, "A folder can't be its own parent.");
			bool taken = company.Folders.Values.Any(f => f != current && f["_deleted"] == null && ((int?)f["parent_id"] ?? 0) == parent
				&& string.Equals(((string)f["name"] ?? "").Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase));
			return taken ? Error(422, "The name has already been taken.") : null;
		}

		private void AddSubtree(ConnectCompany company, int parent, List<JToken> into)
		{
			foreach (JObject child in company.Folders.Values.Where(f => f["_deleted"] == null && ((int?)f["parent_id"] ?? 0) == parent)
				.OrderBy(f => (int?)f["position"] ?? 0).ToList())
			{
				into.Add(FolderJson(company, child));
				AddSubtree(company, (int)child["id"], into);
			}
		}

		private JObject FolderJson(ConnectCompany company, JObject folder)
		{
			JObject json = Public(folder);
			int id = (int)folder["id"];
			List<JToken> subtree = new List<JToken>();
			AddSubtree(company, id, subtree);
			HashSet<int> ids = new HashSet<int>(subtree.Select(f => (int)f["id"])) { id };
			List<JObject> live = company.Documents.Values.Where(d => d["_trashed"] == null && d["_combined_into"] == null).ToList();
			json["document_count"] = live.Count(d => (int?)d["folder_id"] == id);
			json["deep_document_count"] = live.Count(d => ids.Contains((int?)d["folder_id"] ?? 0));
			json["deep_document_unread"] = live.Count(d => ids.Contains((int?)d["folder_id"] ?? 0) && Flag(d["unread"], "true"));
			return json;
		}

		#endregion

		#region files and dashboard

		private Reply Files(Request r)
		{
			ConnectCompany company = r.Company;
			if (r.Segment(1) == null && r.Method == "GET")
			{
				// exists= takes the file's CRC-32 (8 hex digits) or its SHA-1.
				string wanted = (r.Query["exists"] ?? "").ToLowerInvariant();
				StoredFile file = company.Files.Values.FirstOrDefault(f => f.Crc32 == wanted || f.Sha1 == wanted);
				if (file == null)
					return Error(404, "File not found.");
				return Data(FileInfo(file));
			}
			if (r.Segment(1) == null && r.Method == "POST")
			{
				List<StoredFile> stored = Receive(r, company);
				if (stored.Count == 0)
					return Error(422, "No file received.");
				return Data(new JArray(stored.Select(f => (JToken)FileInfo(f))));
			}
			StoredFile found;
			if (r.Method == "GET" && company.Files.TryGetValue(r.Segment(1), out found))
			{
				Reply reply = new Reply(found.Data, found.ContentType);
				reply.Headers["Content-Disposition"] = "attachment; filename=\"" + found.Name + "\"";
				return reply;
			}
			return Error(404, "File not found.");
		}

		private static JObject FileInfo(StoredFile file)
		{
			return new JObject
			{
				["file_uuid"] = file.Uuid,
				["hash"] = file.Sha1,
				["pdf_page_count"] = file.PdfPageCount,
				["pdf_will_be_split"] = false
			};
		}

		/// <summary>Stores each file part of a multipart body; returns them with their part parameters.</summary>
		private List<StoredFile> Receive(Request r, ConnectCompany company, List<Dictionary<string, string>> parameters = null)
		{
			List<StoredFile> stored = new List<StoredFile>();
			foreach (Multipart.Part part in Multipart.Parse(r.Headers["Content-Type"], r.Body))
			{
				string name;
				if (!part.Parameters.TryGetValue("filename", out name))
					continue;
				StoredFile file = new StoredFile
				{
					Uuid = Guid.NewGuid().ToString(),
					Name = System.IO.Path.GetFileName(name.Replace('\\', '/')),
					Data = part.Data,
					ContentType = part.ContentType ?? "application/octet-stream"
				};
				using (var sha1 = System.Security.Cryptography.SHA1.Create())
					file.Sha1 = string.Concat(sha1.ComputeHash(file.Data).Select(b => b.ToString("x2")));
				file.Crc32 = Force.Crc32.Crc32Algorithm.Compute(file.Data).ToString("x8");
				if (file.Data.Length > 4 && Encoding.ASCII.GetString(file.Data, 0, 5) == "%PDF-")
				{
					file.PdfPageCount = System.Text.RegularExpressions.Regex.Matches(Encoding.GetEncoding("iso-8859-1").GetString(file.Data), @"/Type\s*/Page(?![a-zA-Z])").Count;
					file.ContentType = "application/pdf";
				}
				company.Files[file.Uuid] = file;
				if (FilesDirectory != null)
				{
					Directory.CreateDirectory(FilesDirectory);
					System.IO.File.WriteAllBytes(System.IO.Path.Combine(FilesDirectory, file.Uuid + "_" + file.Name), file.Data);
				}
				stored.Add(file);
				if (parameters != null)
					parameters.Add(part.Parameters);
			}
			return stored;
		}

		private Reply Dashboard(Request r)
		{
			ConnectCompany company = r.Company;
			if (r.Method == "GET")
				return company.Dashboard == null ? Error(404, "No dashboard uploaded.") : new Reply(200, company.Dashboard);
			if (r.Method == "POST")
			{
				List<Dictionary<string, string>> parameters = new List<Dictionary<string, string>>();
				List<StoredFile> stored = Receive(r, company, parameters);
				if (stored.Count == 0)
					return Error(422, "No file received.");
				string version, end;
				company.DashboardCount++;
				parameters[0].TryGetValue("version", out version);
				parameters[0].TryGetValue("end_version", out end);
				company.Dashboard = new JObject
				{
					["path"] = "v1/files/" + stored[0].Uuid,
					["version"] = version ?? company.DashboardCount.ToString(),
					["end_version"] = end ?? version ?? company.DashboardCount.ToString()
				};
				return Data(company.Dashboard);
			}
			return Error(405, "Method not allowed.");
		}

		#endregion

		#region bank accounts, conversations, tasks

		private JObject BankAccountJson(ConnectCompany company, JObject account)
		{
			JObject json = Public(account);
			json["total_payment"] = company.Documents.Values.Count(d => d["_trashed"] == null && (int?)d.SelectToken("payment.bank_account_id") == (int)account["id"]);
			return json;
		}

		private Reply BankAccounts(Request r)
		{
			ConnectCompany company = r.Company;
			if (r.Segment(1) == null && r.Method == "GET")
				return List(company.BankAccounts.Values.Select(b => (JToken)BankAccountJson(company, b)).ToList(), r);
			JObject account;
			if (r.Segment(1) == null && r.Method == "POST")
			{
				account = new JObject { ["id"] = Store.NextId() };
				Reply invalid = SetBankAccount(company, account, r);
				if (invalid != null)
					return invalid;
				company.BankAccounts[(int)account["id"]] = account;
				return Data(BankAccountJson(company, account));
			}
			int? id = Int(r.Segment(1));
			if (!id.HasValue || !company.BankAccounts.TryGetValue(id.Value, out account))
				return Error(404, "Bank account not found.");
			switch (r.Method)
			{
				case "GET":
					return Data(BankAccountJson(company, account));
				case "PUT":
					Reply invalid = SetBankAccount(company, account, r);
					return invalid ?? Data(BankAccountJson(company, account));
				case "DELETE":
					company.BankAccounts.Remove(id.Value);
					return Data(new JObject { ["id"] = id });
			}
			return Error(405, "Method not allowed.");
		}

		/// <summary>Fields come as query parameters; the IBAN is required, checked (mod 97) and unique.</summary>
		private Reply SetBankAccount(ConnectCompany company, JObject account, Request r)
		{
			string iban = r.Query["iban"] != null ? r.Query["iban"].Replace(" ", "").ToUpperInvariant() : (string)account["iban"];
			if (string.IsNullOrEmpty(iban))
				return Error(422, "The iban field is required.");
			if (!IbanValid(iban))
				return Error(422, "The iban is invalid.");
			if (company.BankAccounts.Values.Any(b => b != account && (string)b["iban"] == iban))
				return Error(422, "The iban has already been taken.");
			account["iban"] = iban;
			if (r.Query["name"] != null) account["name"] = r.Query["name"];
			if (r.Query["bic"] != null) account["bic"] = r.Query["bic"];
			if (r.Query["is_visible"] != null) account["is_visible"] = Int(r.Query["is_visible"]) != 0;
			if (account["name"] == null) account["name"] = iban;
			return null;
		}

		private static bool IbanValid(string iban)
		{
			if (iban.Length < 15 || iban.Length > 34 || !iban.All(char.IsLetterOrDigit))
				return false;
			string moved = iban.Substring(4) + iban.Substring(0, 4);
			int rest = 0;
			foreach (char ch in moved)
			{
				string digits = char.IsDigit(ch) ? ch.ToString() : (ch - 'A' + 10).ToString();
				foreach (char d in digits)
					rest = (rest * 10 + (d - '0')) % 97;
			}
			return rest == 1;
		}

		private JObject ConversationJson(JObject conversation, ConnectUser user, bool withMessages)
		{
			JObject json = Public(conversation);
			json["unread"] = !((JArray)conversation["_read_by"]).Any(t => (int)t == user.Id);
			if (!withMessages)
				json.Remove("messages");
			return json;
		}

		private Reply Conversations(Request r)
		{
			ConnectCompany company = r.Company;
			ConnectUser user = r.Session.User;
			if (r.Segment(1) == null && r.Method == "GET")
			{
				IEnumerable<JObject> all = company.Conversations.Values;
				int? sender = Int(r.Query["sender_id"]), document = Int(r.Query["document_id"]);
				string body = r.Query["body"];
				if (sender.HasValue) all = all.Where(c => c.SelectTokens("messages.data[*].sender_id").Any(s => (int)s == sender.Value));
				if (document.HasValue) all = all.Where(c => (int?)c["document_id"] == document);
				if (!string.IsNullOrEmpty(body)) all = all.Where(c => c.SelectTokens("messages.data[*].content").Any(s => Contains(s, body)));
				return List(all.Select(c => (JToken)ConversationJson(c, user, false)).ToList(), r);
			}
			JObject conversation;
			if (r.Segment(1) == null && r.Method == "POST")
			{
				JObject given = r.Json();
				Reply invalid = CheckConversation(company, given, true);
				if (invalid != null)
					return invalid;
				int id = Store.NextId();
				conversation = new JObject
				{
					["id"] = id,
					["document_id"] = given["document_id"],
					["subject"] = given["subject"],
					["recipients"] = given["recipients"],
					["updated_at"] = Now(),
					["messages"] = new JObject { ["data"] = new JArray() },
					["_read_by"] = new JArray()
				};
				AddMessage(conversation, user, (string)given["content"]);
				company.Conversations[id] = conversation;
				if ((int?)given["document_id"] != null)
					company.Documents[(int)given["document_id"]]["conversation_id"] = id;
				if ((bool?)given["notify"] != false)
					Activity(r, "message", (string)given["subject"]);
				return Data(ConversationJson(conversation, user, true));
			}
			int? conversationId = Int(r.Segment(1));
			if (!conversationId.HasValue || !company.Conversations.TryGetValue(conversationId.Value, out conversation))
				return Error(404, "Conversation not found.");
			switch (r.Method)
			{
				case "GET":
					JObject json = ConversationJson(conversation, user, true);
					// Reading a conversation marks it read for the caller.
					((JArray)conversation["_read_by"]).Add(user.Id);
					return Data(json);
				case "PUT":
					JObject given = r.Json();
					Reply invalid = CheckConversation(company, given, false);
					if (invalid != null)
						return invalid;
					if (given["recipients"] != null) conversation["recipients"] = given["recipients"];
					if (given["document_id"] != null)
					{
						conversation["document_id"] = given["document_id"];
						company.Documents[(int)given["document_id"]]["conversation_id"] = conversation["id"];
					}
					AddMessage(conversation, user, (string)given["content"]);
					return Data(ConversationJson(conversation, user, true));
				case "DELETE":
					company.Conversations.Remove(conversationId.Value);
					foreach (JObject doc in company.Documents.Values.Where(d => (int?)d["conversation_id"] == conversationId))
						doc.Remove("conversation_id");
					return Data(new JObject { ["id"] = conversationId });
			}
			return Error(405, "Method not allowed.");
		}

		private Reply CheckConversation(ConnectCompany company, JObject given, bool create)
		{
			if (string.IsNullOrWhiteSpace((string)given["content"]))
				return Error(422, "The content field is required.");
			JArray recipients = given["recipients"] as JArray;
			if (create && (recipients == null || recipients.Count == 0))
				return Error(422, "The recipients field is required.");
			if (recipients != null && recipients.Any(t => !company.UserIds.Contains((int)t)))
				return Error(422, "The recipients are invalid.");
			int? document = (int?)given["document_id"];
			if (document.HasValue && !company.Documents.ContainsKey(document.Value))
				return Error(422, "The document_id is invalid.");
			return null;
		}

		private void AddMessage(JObject conversation, ConnectUser sender, string content)
		{
			((JArray)conversation["messages"]["data"]).Add(new JObject
			{
				["id"] = Store.NextId(),
				["sender_id"] = sender.Id,
				["created_at"] = Now(),
				["content"] = content
			});
			conversation["updated_at"] = Now();
			conversation["_read_by"] = new JArray(sender.Id);
		}

		private Reply Tasks(Request r)
		{
			ConnectCompany company = r.Company;
			if (r.Segment(1) == null && r.Method == "GET")
				return List(company.Tasks.Values.Select(t => (JToken)Public(t)).ToList(), r);
			JObject task;
			if (r.Segment(1) == null && r.Method == "POST")
			{
				JObject given = r.Json();
				if (string.IsNullOrWhiteSpace((string)given["name"]))
					return Error(422, "The name field is required.");
				task = new JObject { ["id"] = Store.NextId(), ["status"] = 0, ["date"] = DateTime.Today.ToString("yyyy-MM-dd"), ["assigner"] = r.Session.User.Id };
				Reply invalid = SetTask(r, task, given);
				if (invalid != null)
					return invalid;
				company.Tasks[(int)task["id"]] = task;
				if ((bool?)given["notify"] != false)
					Activity(r, "task", (string)task["name"]);
				return Data(Public(task), 201);
			}
			int? id = Int(r.Segment(1));
			if (!id.HasValue || !company.Tasks.TryGetValue(id.Value, out task))
				return Error(404, "Task not found.");
			switch (r.Method)
			{
				case "GET":
					return Data(Public(task));
				case "PUT":
					Reply invalid = SetTask(r, task, r.Json());
					return invalid ?? Data(Public(task));
				case "DELETE":
					company.Tasks.Remove(id.Value);
					foreach (JObject doc in company.Documents.Values.Where(d => (int?)d["task_id"] == id))
						doc.Remove("task_id");
					return Data(new JObject { ["id"] = id });
			}
			return Error(405, "Method not allowed.");
		}

		/// <summary>
		/// Checks the assignee and document, links the document to the task, and stores missing invoices with
		/// their amount in units (amount_in_cents divides by 100).
		/// </summary>
		private Reply SetTask(Request r, JObject task, JObject given)
		{
			ConnectCompany company = r.Company;
			int? assignee = (int?)given["assigned_to"];
			if (assignee.HasValue && !company.UserIds.Contains(assignee.Value))
				return Error(422, "The assigned_to is invalid.");
			int? document = (int?)given["document_id"];
			if (document.HasValue && !company.Documents.ContainsKey(document.Value))
				return Error(422, "The document_id is invalid.");
			foreach (string field in new[] { "name", "description", "date", "status", "assigned_to", "document_id" })
				if (given[field] != null)
					task[field] = given[field];
			if (document.HasValue)
				company.Documents[document.Value]["task_id"] = task["id"];
			JArray missing = given["missing_invoices"] as JArray;
			if (missing != null)
			{
				JArray stored = new JArray();
				foreach (JObject invoice in missing.OfType<JObject>())
				{
					JObject item = (JObject)invoice.DeepClone();
					if (item["amount"] != null && (bool?)item["amount_in_cents"] == true)
						item["amount"] = (double)item["amount"] / 100.0;
					item.Remove("amount_in_cents");
					item["id"] = Store.NextId();
					item["created_at"] = item["updated_at"] = Now();
					stored.Add(item);
				}
				task["missing_invoices"] = stored;
			}
			return null;
		}

		#endregion

		#region statistics and notifications

		private static bool Unfinished(JObject task)
		{
			return ((int?)task["status"] ?? 0) != 1;
		}

		private static bool Overdue(JObject task)
		{
			DateTime date;
			return Unfinished(task) && DateTime.TryParse((string)task["date"], out date) && date.Date < DateTime.Today;
		}

		private JObject Counters(Request r)
		{
			ConnectCompany company = r.Company;
			ConnectUser user = r.Session.User;
			List<JObject> docs = company.Documents.Values.Where(d => d["_trashed"] == null && d["_combined_into"] == null).ToList();
			List<JObject> unreadThreads = company.Conversations.Values.Where(c => !((JArray)c["_read_by"]).Any(t => (int)t == user.Id)).ToList();
			HashSet<int> accountantFolders = new HashSet<int>(company.Folders.Values.Where(f => (int?)f["type"] == 2).Select(f => (int)f["id"]));
			return new JObject
			{
				["threads"] = company.Conversations.Count,
				["documents"] = docs.Count,
				["unreadDocuments"] = docs.Count(d => Flag(d["unread"], "true")),
				["unreadInvoices"] = docs.Count(d => Flag(d["unread"], "true") && (int?)d["type"] == 0),
				["unreadMessages"] = unreadThreads.Sum(c => c.SelectTokens("messages.data[*].sender_id").Count(s => (int)s != user.Id)),
				["unfinishedTasks"] = company.Tasks.Values.Count(Unfinished),
				["unreadThreads"] = unreadThreads.Count,
				["desk"] = docs.Count(d => (int?)d["status"] == 0),
				["accountant"] = docs.Count(d => accountantFolders.Contains((int?)d["folder_id"] ?? 0)),
				["archive"] = docs.Count(d => (int?)d["status"] == 2),
				["documents_sent_accountant"] = docs.Count(d => (int?)d["status"] == 1),
				["document_accountant"] = docs.Count(d => (int?)d["type"] == 2),
				["tasksOverdue"] = company.Tasks.Values.Count(Overdue),
				["customerDeskDocuments"] = null,
				["customerDocumentsToApprove"] = null
			};
		}

		private Reply Notifications(Request r)
		{
			JObject counters = Counters(r);
			ConnectCompany company = r.Company;
			int user = r.Session.User.Id;
			return new Reply(200, new JObject
			{
				["documents"] = counters["unreadDocuments"],
				["invoices"] = counters["unreadInvoices"],
				["messages"] = counters["unreadMessages"],
				["threads"] = counters["unreadThreads"],
				["tasks"] = company.Tasks.Values.Count(t => Unfinished(t) && (int?)t["assigned_to"] == user),
				["tasksOverdue"] = counters["tasksOverdue"],
				["customerDeskDocuments"] = counters["desk"],
				["customerDocumentsToApprove"] = null,
				["activities"] = new JArray(company.Activities.AsEnumerable().Reverse().Take(20))
			});
		}

		#endregion
	}
}
