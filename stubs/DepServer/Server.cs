// Stand-in for the DEP REST API (see Program.cs): HTTP side, tokens and the generic resources.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DepServer
{
    public partial class Server
    {
        public class Session
        {
            public string AccessToken, RefreshToken, UserId, ClientId;
            public DateTime Expires;
        }

        class Code { public string UserId, ClientId; public DateTime Expires; }

        public class Reply
        {
            public int Status = 200;
            public JToken Json;
            public byte[] Bytes;
            public string ContentType, FileName, Location;
            public Reply() { }
            public Reply(int status, JToken json = null) { Status = status; Json = json; }
        }

        /// <summary>Seconds an access token stays valid.</summary>
        public int TokenLife = 3600;
        readonly int port;
        readonly Store store = new Store();
        readonly Dictionary<string, Session> accessTokens = new Dictionary<string, Session>();
        readonly Dictionary<string, Session> refreshTokens = new Dictionary<string, Session>();
        readonly Dictionary<string, Code> codes = new Dictionary<string, Code>();
        readonly Dictionary<string, byte[]> contents = new Dictionary<string, byte[]>();
        HttpListener listener;
        readonly SocketServer sockets;

        public Server(int port)
        {
            this.port = port;
            sockets = new SocketServer(this);
        }

        public string Url { get { return "http://127.0.0.1:" + port + "/"; } }
        public string SocketUrl { get { return "ws://127.0.0.1:" + sockets.Port + "/"; } }

        public JObject AddUser(string username, string password)
        {
            lock (store.Lock)
                return store.Add("users", new JObject { { "username", username }, { "password", password }, { "is_enabled", true }, { "level", 0 } });
        }

        public JObject AddClient(string client_id)
        {
            lock (store.Lock)
                return store.Add("applications", new JObject { { "client_id", client_id }, { "name", client_id } });
        }

        /// <summary>Adds the objects of a JSON file { "collection": [ {...}, ... ], ... }.</summary>
        public void Seed(string json)
        {
            lock (store.Lock)
                foreach (var p in JObject.Parse(json).Properties())
                    foreach (JObject o in p.Value.Children<JObject>())
                        store.Add(p.Name, o);
        }

        public void Start()
        {
            sockets.Start();
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch { }
            sockets.Stop();
        }

        /// <summary>The session of a valid, unexpired access token, else null.</summary>
        public Session Authenticate(string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            lock (store.Lock)
            {
                Session s;
                if (accessTokens.TryGetValue(token, out s) && s.Expires > DateTime.Now) return s;
                return null;
            }
        }

        static Reply Error(int status, int code, string message)
        {
            return new Reply(status, new JObject { { "error_code", code }, { "error_message", message } });
        }

        static Reply NotFound() { return Error(404, 404, "Resource not found."); }

        void Handle(HttpListenerContext ctx)
        {
            Reply reply;
            try
            {
                var req = ctx.Request;
                byte[] body;
                using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }
                string path = req.Url.AbsolutePath.Trim('/');
                if (path == "auth/token" && req.HttpMethod == "POST")
                    reply = Token(Json(body));
                else if (path == "login")
                    reply = Login(req, body);
                else if (path == "plugins/obdalin/zalrinex/batches" && req.HttpMethod == "POST")
                    lock (store.Lock)
                        reply = ZalrinexBatch(req, Json(body));
                else
                {
                    string auth = req.Headers["Authorization"] ?? "";
                    Session session = Authenticate(auth.StartsWith("Bearer ") ? auth.Substring(7) : "");
                    string client = req.Headers["client_id"];
                    if (session == null || (!string.IsNullOrEmpty(client) && client != session.ClientId))
                        reply = Error(401, 401, "Unauthorized: invalid or expired access token.");
                    else
                        lock (store.Lock)
                            reply = Route(req, path, body, session);
                }
            }
            catch (Exception e)
            {
                reply = Error(500, 500, e.Message);
            }
            Write(ctx.Response, reply);
        }

        static JObject Json(byte[] body)
        {
            if (body == null || body.Length == 0) return new JObject();
            var token = JToken.Parse(Encoding.UTF8.GetString(body));
            return token as JObject ?? new JObject();
        }

        static void Write(HttpListenerResponse response, Reply reply)
        {
            try
            {
                response.StatusCode = reply.Status;
                byte[] data = null;
                if (reply.Location != null) response.RedirectLocation = reply.Location;
                if (reply.Bytes != null)
                {
                    data = reply.Bytes;
                    response.ContentType = reply.ContentType ?? "application/octet-stream";
                    if (reply.FileName != null)
                        response.AddHeader("Content-Disposition", "attachment; filename=\"=?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(reply.FileName)) + "?=\"");
                }
                else if (reply.Json != null)
                {
                    data = Encoding.UTF8.GetBytes(reply.Json.ToString(Formatting.None));
                    response.ContentType = reply.ContentType ?? "application/json; charset=utf-8";
                }
                if (data != null && reply.Status != 204)
                {
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
                response.Close();
            }
            catch { }
        }

        // ---------------------------------------------------------------- tokens

        Session NewSession(string userId, string clientId, string refreshToken = null)
        {
            var s = new Session
            {
                AccessToken = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"),
                RefreshToken = refreshToken ?? Guid.NewGuid().ToString("N"),
                UserId = userId,
                ClientId = clientId,
                Expires = DateTime.Now.AddSeconds(TokenLife)
            };
            accessTokens[s.AccessToken] = s;
            refreshTokens[s.RefreshToken] = s;
            return s;
        }

        Reply Tokens(Session s)
        {
            return new Reply(200, new JObject { { "access_token", s.AccessToken }, { "token_type", "bearer" }, { "expires_in", TokenLife }, { "refresh_token", s.RefreshToken } });
        }

        /// <summary>POST auth/token: password, refresh_token and authorization_code grants.</summary>
        Reply Token(JObject body)
        {
            string grant = (string)body["grant_type"] ?? "";
            string client = (string)body["client_id"] ?? "";
            lock (store.Lock)
            {
                if (store.Find("applications", "client_id", client) == null || string.IsNullOrEmpty(client))
                    return Error(400, 1001, "Unknown client_id.");
                switch (grant)
                {
                    case "password":
                        JObject user = store.Find("users", "username", (string)body["username"]);
                        if (user == null || string.IsNullOrEmpty((string)body["username"]) || (string)user["password"] != (string)body["password"])
                            return Error(401, 1002, "Invalid username or password.");
                        if (user["is_enabled"] != null && user["is_enabled"].Type == JTokenType.Boolean && !(bool)user["is_enabled"])
                            return Error(401, 1003, "User is disabled.");
                        return Tokens(NewSession((string)user["id"], client));
                    case "refresh_token":
                        Session old;
                        string refresh = (string)body["refresh_token"] ?? "";
                        if (!refreshTokens.TryGetValue(refresh, out old) || old.ClientId != client)
                            return Error(401, 1004, "Invalid refresh_token.");
                        return Tokens(NewSession(old.UserId, client, refresh));
                    case "authorization_code":
                        Code code;
                        string c = (string)body["code"] ?? "";
                        if (!codes.TryGetValue(c, out code) || code.ClientId != client || code.Expires < DateTime.Now)
                            return Error(401, 1005, "Invalid authorization code.");
                        codes.Remove(c);
                        return Tokens(NewSession(code.UserId, client));
                    default:
                        return Error(400, 1006, "Unsupported grant_type.");
                }
            }
        }

        /// <summary>
        /// The login page the browser opens: GET shows a form, POST checks the credentials and sends
        /// the browser back to redirect_uri with a one-time code (or error_code/error_message).
        /// </summary>
        Reply Login(HttpListenerRequest req, byte[] body)
        {
            NameValueCollection form = req.HttpMethod == "POST" ? System.Web.HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)) : req.QueryString;
            string redirect = form["redirect_uri"] ?? req.QueryString["redirect_uri"] ?? "";
            string client = form["client_id"] ?? req.QueryString["client_id"] ?? "";
            if (req.HttpMethod != "POST")
            {
                string html = "<html><body><form method=\"post\" action=\"/login\">" +
                    "<input type=\"hidden\" name=\"redirect_uri\" value=\"" + WebUtility.HtmlEncode(redirect) + "\"/>" +
                    "<input type=\"hidden\" name=\"client_id\" value=\"" + WebUtility.HtmlEncode(client) + "\"/>" +
                    "<input name=\"username\"/><input type=\"password\" name=\"password\"/><button>Login</button></form></body></html>";
                return new Reply { Bytes = Encoding.UTF8.GetBytes(html), ContentType = "text/html" };
            }
            if (string.IsNullOrEmpty(redirect)) return Error(400, 1007, "redirect_uri is missing.");
            string sep = redirect.Contains("?") ? "&" : "?";
            lock (store.Lock)
            {
                JObject user = store.Find("users", "username", form["username"]);
                if (store.Find("applications", "client_id", client) == null)
                    return new Reply { Status = 302, Location = redirect + sep + "error_code=1001&error_message=" + Uri.EscapeDataString("Unknown client_id.") };
                if (user == null || (string)user["password"] != form["password"])
                    return new Reply { Status = 302, Location = redirect + sep + "error_code=1002&error_message=" + Uri.EscapeDataString("Invalid username or password.") };
                string code = Guid.NewGuid().ToString("N");
                codes[code] = new Code { UserId = (string)user["id"], ClientId = client, Expires = DateTime.Now.AddMinutes(5) };
                return new Reply { Status = 302, Location = redirect + sep + "code=" + code + "&client_id=" + Uri.EscapeDataString(client) };
            }
        }

        // ---------------------------------------------------------------- helpers

        /// <summary>A copy fit to send: users never show their password.</summary>
        static JObject Out(JObject o)
        {
            if (o == null) return null;
            var copy = (JObject)o.DeepClone();
            copy.Remove("password");
            return copy;
        }

        static JArray OutList(IEnumerable<JObject> list)
        {
            return new JArray(list.Select(Out));
        }

        static void Merge(JObject target, JObject data)
        {
            foreach (var p in data.Properties())
            {
                if (p.Name == "id") continue;
                if (p.Value is JObject && target[p.Name] is JObject)
                    Merge((JObject)target[p.Name], (JObject)p.Value);
                else
                    target[p.Name] = p.Value.DeepClone();
            }
        }

        static string Hex(byte[] hash)
        {
            var sb = new StringBuilder();
            foreach (byte b in hash) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        JObject NewFile(string batchId, string name, byte[] data)
        {
            string md5, sha256;
            using (var h = MD5.Create()) md5 = Hex(h.ComputeHash(data));
            using (var h = SHA256.Create()) sha256 = Hex(h.ComputeHash(data));
            JObject file = store.Add("files", new JObject {
                { "batch_id", batchId }, { "name", name }, { "extension", Path.GetExtension(name ?? "").TrimStart('.') },
                { "checksum", md5 }, { "checksums", new JObject { { "md5", md5 }, { "sha256", sha256 } } },
                { "length", data.Length }, { "is_checked", false }, { "metadata", null } });
            contents[(string)file["id"]] = data;
            return file;
        }

        Reply Download(string id, string name)
        {
            byte[] data;
            if (!contents.TryGetValue(id, out data)) return NotFound();
            return new Reply { Bytes = data, FileName = name, ContentType = "application/octet-stream" };
        }

        bool Linked(string kind, string a, string b)
        {
            return store.All("links").Any(l => (string)l["kind"] == kind && (string)l["a"] == a && (string)l["b"] == b);
        }

        IEnumerable<string> LinkedTo(string kind, string b)
        {
            return store.All("links").Where(l => (string)l["kind"] == kind && (string)l["b"] == b).Select(l => (string)l["a"]).ToList();
        }

        IEnumerable<string> LinkedFrom(string kind, string a)
        {
            return store.All("links").Where(l => (string)l["kind"] == kind && (string)l["a"] == a).Select(l => (string)l["b"]).ToList();
        }

        void Link(string kind, string a, string b, bool on, JObject extra = null)
        {
            store.All("links").RemoveAll(l => (string)l["kind"] == kind && (string)l["a"] == a && (string)l["b"] == b);
            if (on)
            {
                var link = new JObject { { "kind", kind }, { "a", a }, { "b", b } };
                if (extra != null) Merge(link, extra);
                store.All("links").Add(link);
            }
        }

        /// <summary>Users who reach a folder, directly or through a group.</summary>
        HashSet<string> FolderUsers(string folderId)
        {
            var users = new HashSet<string>(LinkedTo("user_folder", folderId));
            foreach (string g in LinkedTo("group_folder", folderId)) users.UnionWith(LinkedFrom("group_user", g));
            return users;
        }

        /// <summary>GET list / GET id / POST / PUT id / DELETE id on a plain collection.</summary>
        Reply Plain(string collection, string method, string id, NameValueCollection query, JObject body, List<JObject> listed = null, string search = "name")
        {
            if (id == null)
            {
                if (method == "GET")
                    return new Reply(200, OutList(Store.Page(listed ?? store.Filter(store.All(collection), query, search), query)));
                if (method == "POST")
                    return new Reply(201, Out(store.Add(collection, body)));
            }
            else
            {
                JObject obj = store.Get(collection, id);
                if (obj == null) return NotFound();
                if (method == "GET") return new Reply(200, Out(obj));
                if (method == "PUT") { Merge(obj, body); return new Reply(204); }
                if (method == "DELETE") { store.Remove(collection, id); return new Reply(204); }
            }
            return Error(405, 405, "Method not allowed.");
        }

        /// <summary>GET collection/{field}/{value}: the first object whose field has the value.</summary>
        Reply Lookup(string collection, string field, string value, NameValueCollection query)
        {
            var q = new NameValueCollection(query);
            q[field] = value;
            JObject obj = store.Filter(store.All(collection), q).FirstOrDefault();
            return obj == null ? NotFound() : new Reply(200, Out(obj));
        }
    }
}
