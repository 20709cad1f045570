// Stand-in for the entity REST API server (can't be had here): an HttpListener on 127.0.0.1 that
// hands out tokens for one e-mail / exchange code and keeps, per folder and entity name, the JSON
// objects it is given. Addresses: {base}Token/Authentication and
// {base}WBSage/<Entity>[/Code/<code>|/Id/<id>|/Filter|/All|/Collection]/Folder/<folder>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EntityApiServer
{
    public class EntityServer
    {
        private readonly int port;
        private readonly string email;
        private readonly string exchangeCode;
        private readonly TimeSpan tokenLifetime;
        private HttpListener listener;
        private readonly object sync = new object();

        /// <summary>access token -> expiry; refresh token -> still usable.</summary>
        private readonly Dictionary<string, DateTime> accessTokens = new Dictionary<string, DateTime>();
        private readonly HashSet<string> refreshTokens = new HashSet<string>();
        /// <summary>folder code -> entity name -> stored objects.</summary>
        private readonly Dictionary<string, Dictionary<string, List<JObject>>> folders = new Dictionary<string, Dictionary<string, List<JObject>>>(StringComparer.OrdinalIgnoreCase);

        public EntityServer(int port, string email, string exchangeCode, TimeSpan tokenLifetime)
        {
            this.port = port;
            this.email = email;
            this.exchangeCode = exchangeCode;
            this.tokenLifetime = tokenLifetime;
        }

        public string BaseUrl => "http://127.0.0.1:" + port + "/";

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status;
            string body;
            var response = context.Response;
            try
            {
                string requestBody;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    requestBody = reader.ReadToEnd();
                lock (sync)
                    status = Route(context.Request, requestBody, out body);
            }
            catch (Exception ex)
            {
                status = 400;
                body = JsonConvert.SerializeObject(new { Message = ex.Message });
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        private static string Error(string message)
        {
            return JsonConvert.SerializeObject(new { Message = message });
        }

        private int Route(HttpListenerRequest request, string requestBody, out string body)
        {
            string[] segments = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (segments.Length == 2 && segments[0] == "Token" && segments[1] == "Authentication" && request.HttpMethod == "POST")
                return Authenticate(request, requestBody, out body);
            if (segments.Length == 0 || segments[0] != "WBSage")
            {
                body = Error("Unknown address");
                return 404;
            }
            if (!IsAuthorized(request))
            {
                body = Error("The access token is missing, unknown or expired");
                return 401;
            }
            // <Entity> [marker [value]] Folder <folder>
            if (segments.Length < 4 || segments[segments.Length - 2] != "Folder")
            {
                body = Error("The address must end with /Folder/<folder code>");
                return 404;
            }
            string entity = segments[1];
            string folder = segments[segments.Length - 1];
            string[] middle = segments.Skip(2).Take(segments.Length - 4).ToArray();
            List<JObject> items = Items(folder, entity);
            string method = request.HttpMethod;

            if (middle.Length == 0)
            {
                if (method == "GET") return Answer(new JArray(items), 200, out body);
                if (method == "POST") return Insert(items, entity, folder, JObject.Parse(requestBody), null, null, out body);
            }
            else if (middle.Length == 2 && (middle[0] == "Code" || middle[0] == "Id"))
            {
                string key = middle[0];
                JObject found = items.FirstOrDefault(x => SameText(x[key], middle[1]));
                if (method == "POST")
                    return Insert(items, entity, folder, JObject.Parse(requestBody), key, middle[1], out body);
                if (found == null)
                {
                    body = Error(entity + " " + key + " " + middle[1] + " not found in folder " + folder);
                    return 404;
                }
                if (method == "GET") return Answer(found, 200, out body);
                if (method == "PUT")
                {
                    found.Merge(JObject.Parse(requestBody), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                    return Answer(new JObject { ["SelfLink"] = SelfLink(entity, folder, found) }, 200, out body);
                }
                if (method == "DELETE")
                {
                    items.Remove(found);
                    return Answer(new JObject { ["Count"] = 1 }, 200, out body);
                }
            }
            else if (middle.Length == 1 && middle[0] == "Filter")
            {
                var criteria = string.IsNullOrWhiteSpace(requestBody) ? new JObject() : JObject.Parse(requestBody);
                Func<string, List<JObject>> joined = name => Items(folder, name);
                if (method == "POST") return Answer(CriteriaFilter.Project(items, criteria, joined), 200, out body);
                if (method == "DELETE")
                {
                    var matches = CriteriaFilter.Select(items, criteria, joined);
                    foreach (var match in matches) items.Remove(match);
                    return Answer(new JObject { ["Count"] = matches.Count }, 200, out body);
                }
            }
            else if (middle.Length == 1 && middle[0] == "All" && method == "DELETE")
            {
                int count = items.Count;
                items.Clear();
                return Answer(new JObject { ["Count"] = count }, 200, out body);
            }
            else if (middle.Length == 1 && middle[0] == "Collection")
            {
                var array = JArray.Parse(requestBody).Cast<JObject>().ToList();
                if (method == "POST")
                {
                    var links = new JArray();
                    foreach (var item in array)
                    {
                        string ignored;
                        int status = Insert(items, entity, folder, item, null, null, out ignored);
                        if (status != 201)
                        {
                            body = ignored;
                            return status;
                        }
                        links.Add(SelfLink(entity, folder, item));
                    }
                    return Answer(new JObject { ["Count"] = links.Count, ["Items"] = links }, 201, out body);
                }
                if (method == "PUT")
                {
                    var targets = array.Select(x => items.FirstOrDefault(s => x["Id"] != null ? SameText(s["Id"], (string)x["Id"]) : SameText(s["Code"], (string)x["Code"]))).ToList();
                    if (targets.Any(x => x == null))
                    {
                        body = Error("Some " + entity + " of the collection are not in folder " + folder);
                        return 404;
                    }
                    for (int i = 0; i < array.Count; i++)
                        targets[i].Merge(array[i], new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                    return Answer(new JObject { ["Count"] = array.Count }, 200, out body);
                }
            }
            body = Error(method + " is not served at this address");
            return 405;
        }

        private int Insert(List<JObject> items, string entity, string folder, JObject item, string key, string value, out string body)
        {
            if (key != null)
                item[key] = value;
            if (item["Id"] == null || item["Id"].Type == JTokenType.Null || (string)item["Id"] == Guid.Empty.ToString())
                item["Id"] = Guid.NewGuid().ToString();
            foreach (string unique in new[] { "Id", "Code" })
            {
                if (item[unique] != null && item[unique].Type != JTokenType.Null && items.Any(x => SameText(x[unique], (string)item[unique])))
                {
                    body = Error(entity + " " + unique + " " + (string)item[unique] + " already exists in folder " + folder);
                    return 409;
                }
            }
            items.Add(item);
            return Answer(new JObject { ["SelfLink"] = SelfLink(entity, folder, item) }, 201, out body);
        }

        private string SelfLink(string entity, string folder, JObject item)
        {
            return BaseUrl + "WBSage/" + entity + "/Id/" + (string)item["Id"] + "/Folder/" + Uri.EscapeDataString(folder);
        }

        private static int Answer(JToken token, int status, out string body)
        {
            body = token.ToString(Formatting.None);
            return status;
        }

        private static bool SameText(JToken token, string value)
        {
            return token != null && token.Type != JTokenType.Null && string.Equals(token.ToString(), value, StringComparison.OrdinalIgnoreCase);
        }

        private List<JObject> Items(string folder, string entity)
        {
            Dictionary<string, List<JObject>> entities;
            if (!folders.TryGetValue(folder, out entities))
                folders[folder] = entities = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
            List<JObject> items;
            if (!entities.TryGetValue(entity, out items))
                entities[entity] = items = new List<JObject>();
            return items;
        }

        private bool IsAuthorized(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return false;
            DateTime expiry;
            return accessTokens.TryGetValue(header.Substring(7).Trim(), out expiry) && expiry > DateTime.UtcNow;
        }

        /// <summary>
        /// Basic authorization carries the e-mail in Base64; the form gives either the exchange
        /// code (authorization_code) or a refresh token (refresh_token), which is used up.
        /// </summary>
        private int Authenticate(HttpListenerRequest request, string requestBody, out string body)
        {
            string header = request.Headers["Authorization"] ?? "";
            string givenEmail = "";
            if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try { givenEmail = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); }
                catch (FormatException) { }
            }
            var form = HttpUtility.ParseQueryString(requestBody);
            if (!string.Equals(givenEmail, email, StringComparison.OrdinalIgnoreCase))
            {
                body = JsonConvert.SerializeObject(new { error = "invalid_client", error_description = "Unknown e-mail" });
                return 401;
            }
            bool granted;
            switch (form["grant_type"])
            {
                case "authorization_code":
                    granted = form["code"] == exchangeCode;
                    break;
                case "refresh_token":
                    granted = form["refresh_token"] != null && refreshTokens.Remove(form["refresh_token"]);
                    break;
                default:
                    body = JsonConvert.SerializeObject(new { error = "unsupported_grant_type" });
                    return 400;
            }
            if (!granted)
            {
                body = JsonConvert.SerializeObject(new { error = "invalid_grant", error_description = "The code or refresh token is not valid" });
                return 401;
            }
            string access = Guid.NewGuid().ToString("N");
            string refresh = Guid.NewGuid().ToString("N");
            accessTokens[access] = DateTime.UtcNow + tokenLifetime;
            refreshTokens.Add(refresh);
            body = JsonConvert.SerializeObject(new { access_token = access, refresh_token = refresh, token_type = "bearer", expires_in = (int)tokenLifetime.TotalSeconds });
            return 200;
        }
    }
}
