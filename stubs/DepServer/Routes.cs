// Stand-in for the DEP REST API (see Program.cs): the endpoints the SDK calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DepServer
{
    public partial class Server
    {
        /// <summary>Plain collections by path, with the field each "path/{segment}/{value}" looks up.</summary>
        static readonly Dictionary<string, Dictionary<string, string>> Plains = new Dictionary<string, Dictionary<string, string>>
        {
            { "applications", new Dictionary<string, string> { { "client", "client_id" } } },
            { "users", null }, { "groups", new Dictionary<string, string> { { "name", "name" } } }, { "roles", null },
            { "contacts", null }, { "dealers", null },
            { "licenses", new Dictionary<string, string> { { "serial", "serial" } } },
            { "licensestypes", null }, { "cartridges", null }, { "cartridgestypes", null },
            { "plugins/cartridges/options", new Dictionary<string, string> { { "licenses", "license_id" } } },
            { "modules", new Dictionary<string, string> { { "code", "code" } } },
            { "modulestypes", new Dictionary<string, string> { { "code", "code" } } },
            { "folders", null }, { "batches", null }, { "files", null }, { "journals", null }, { "settings", null },
            { "plugins/services", new Dictionary<string, string> { { "code", "code" } } },
            { "plugins/versionmanager/products", null },
            { "plugins/versionmanager/modules", null },
            { "plugins/versionmanager/modulestypes", new Dictionary<string, string> { { "reference", "reference" } } },
            { "plugins/versionmanager/licenseinfos", new Dictionary<string, string> { { "licenses", "license_id" } } },
            { "plugins/versionmanager/registrations", null },
        };

        Reply Route(HttpListenerRequest req, string path, byte[] raw, Session session)
        {
            string method = req.HttpMethod;
            NameValueCollection query = req.QueryString;
            bool multipart = (req.ContentType ?? "").StartsWith("multipart/form-data");
            JObject body = multipart ? null : Json(raw);
            JObject me = store.Get("users", session.UserId);

            switch (path)
            {
                case "auth":
                    return new Reply(200, new JObject {
                        { "expiration_time", session.Expires }, { "user", Out(me) },
                        { "application_id", (string)store.Find("applications", "client_id", session.ClientId)?["id"] },
                        { "refresh_token", new JObject { { "expiration_time", null } } } });
                case "auth/logout":
                    accessTokens.Remove(session.AccessToken);
                    return new Reply(204);
                case "authorizations":
                    if (store.Find("applications", "client_id", (string)body["client_id"]) == null) return Error(400, 1001, "Unknown client_id.");
                    // A one-time code for that client, exchanged at auth/token like a browser login's.
                    string code = Guid.NewGuid().ToString("N");
                    codes[code] = new Code { UserId = session.UserId, ClientId = (string)body["client_id"], Expires = DateTime.Now.AddMinutes(5) };
                    return new Reply(201, new JObject { { "code", code } });
                case "profile":
                    return Profile(session, me);
                case "socket":
                    return new Reply(200, new JObject { { "host", SocketUrl } });
                case "disputes/documents":
                    return Disputes(query);
                case "plugins/messages":
                    return Messages(body, session);
                case "plugins/connect/auth":
                    return ConnectAuth(body, session);
                case "storage/resources":
                    if (method == "POST" && multipart) return UploadResources(req, raw);
                    break;
                case "files":
                    if (method == "POST" && multipart) return UploadFiles(req, raw);
                    break;
                case "files/base64":
                    return Upload64(body);
                case "files/count":
                    return new Reply(200, new JObject { { "count", store.Filter(store.All("files"), query).Count } });
                case "batches/count":
                    return new Reply(200, new JObject { { "count", BatchesList(query).Count } });
                case "batches":
                    if (method == "GET") return Plain("batches", method, null, query, body, BatchesList(query));
                    break;
                case "users":
                    if (method == "GET") return Plain("users", method, null, query, body, UsersList(query), "username");
                    if (store.Find("users", "username", (string)body["username"]) != null) return Error(409, 1010, "Username already exists.");
                    break;
                case "folders":
                    if (method == "GET") return Plain("folders", method, null, query, body, FoldersList(query));
                    if (method == "POST") NewContact(body);
                    break;
                case "modules":
                    if (method == "POST") FillModule(body);
                    break;
                case "cartridges":
                    if (method == "GET") return Plain("cartridges", method, null, query, body, CartridgesList(query));
                    break;
                case "roles":
                    if (method == "GET") return Plain("roles", method, null, query, body, RolesList(query));
                    break;
                case "licenses":
                    if (method == "GET") return Plain("licenses", method, null, query, body, LicensesList(query));
                    if (store.Find("licenses", "serial", (string)body["serial"]) != null && !string.IsNullOrEmpty((string)body["serial"])) return Error(409, 1011, "Serial already exists.");
                    break;
                case "settings":
                    if (method == "GET")
                    {
                        JObject setting = store.Filter(store.All("settings"), query).FirstOrDefault();
                        return setting == null ? NotFound() : new Reply(200, Out(setting));
                    }
                    break;
                case "plugins/services":
                    if (method == "POST") return CreateService(body);
                    break;
                case "plugins/versionmanager/registrations":
                    if (method == "POST") return Register(body, session);
                    break;
            }

            if (path.StartsWith("plugins/approvals/")) return Approvals(method, path.Substring("plugins/approvals/".Length), query, body);
            if (path.StartsWith("plugins/peppol/codabox/")) return Peppol(path.Substring("plugins/peppol/codabox/".Length), query);
            if (path.StartsWith("storage/originals/") && method == "GET")
            {
                JObject file = store.Get("files", path.Substring("storage/originals/".Length));
                return file == null ? NotFound() : Download((string)file["id"], (string)file["name"]);
            }
            if (path.StartsWith("storage/resources/") && method == "GET")
            {
                JObject res = store.Get("resources", path.Substring("storage/resources/".Length));
                return res == null ? NotFound() : Download((string)res["id"], (string)res["name"]);
            }
            if (path.StartsWith("files/base64/") && method == "GET")
            {
                byte[] data;
                if (!contents.TryGetValue(path.Substring("files/base64/".Length), out data)) return NotFound();
                return new Reply(200, new JObject { { "data", Convert.ToBase64String(data) } });
            }
            if (path.StartsWith("batches/infos/"))
            {
                string batchId = path.Substring("batches/infos/".Length);
                if (store.Get("batches", batchId) == null) return NotFound();
                int documents = store.All("files").Count(f => (string)f["batch_id"] == batchId);
                return new Reply(200, new JObject { { "processing", new JObject { { "count", new JObject {
                    { "documents", documents }, { "documents_multi", 0 }, { "pages_total", documents }, { "invoiced_units", 0 } } } } } });
            }
            if (path.StartsWith("licenses/available/"))
                return store.Find("licenses", "serial", path.Substring("licenses/available/".Length)) == null ? new Reply(204) : Error(409, 1011, "Serial already in use.");
            if (path.StartsWith("plugins/versionmanager/registrations/generate/"))
                return Error(403, 1020, "Registration codes are not issued by this stand-in.");
            if (path.StartsWith("plugins/versionmanager/products/folders/"))
                return Plain("product_folders", method, path.Substring("plugins/versionmanager/products/folders/".Length), query, body);
            if (path.StartsWith("plugins/versionmanager/products/") && path.EndsWith("/folders"))
            {
                string productId = path.Split('/')[3];
                if (store.Get("plugins/versionmanager/products", productId) == null) return NotFound();
                if (method == "POST") body["product_id"] = productId;
                var q = new NameValueCollection(query) { { "product_id", productId } };
                return Plain("product_folders", method, null, q, body);
            }

            if (path.StartsWith("plugins/versionmanager/licenseinfos/serial/") && method == "GET")
            {
                JObject license = store.Find("licenses", "serial", Uri.UnescapeDataString(path.Substring("plugins/versionmanager/licenseinfos/serial/".Length)));
                return license == null ? NotFound() : Lookup("plugins/versionmanager/licenseinfos", "license_id", (string)license["id"], new NameValueCollection());
            }
            if (path.StartsWith("plugins/versionmanager/modules") && !path.StartsWith("plugins/versionmanager/modulestypes") && method == "GET")
                return VersionModules(path.Substring("plugins/versionmanager/modules".Length).Trim('/'), query);
            if (path == "plugins/versionmanager/products" && method == "GET")
            {
                var products = Store.Page(store.Filter(store.All("plugins/versionmanager/products"), query), query).Select(Out).ToList();
                if (query["with_products_folders"] == "true")
                    foreach (var p in products)
                    {
                        var folders = store.All("product_folders").Where(f => (string)f["product_id"] == (string)p["id"]).Select(Out).ToList();
                        p["products_folders"] = new JArray(folders);
                        p["products_folders_count"] = folders.Count;
                    }
                return new Reply(200, new JArray(products));
            }

            // Plain collections: "name", "name/{id}" and "name/{segment}/{value}".
            string collection = Plains.Keys.Where(k => path == k || path.StartsWith(k + "/")).OrderByDescending(k => k.Length).FirstOrDefault();
            if (collection == null) return NotFound();
            string[] rest = path.Substring(collection.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (rest.Length == 2 && Plains[collection] != null && Plains[collection].ContainsKey(rest[0]) && method == "GET")
                return Lookup(collection, Plains[collection][rest[0]], Uri.UnescapeDataString(rest[1]), query);
            if (rest.Length > 1) return NotFound();
            string id = rest.Length == 1 ? rest[0] : null;

            if (id != null && method == "PUT" && collection == "users" && (body["role_id"] != null || body["folder_id"] != null))
                return LinkUser(id, body);
            if (id != null && method == "PUT" && collection == "groups" && body["group_id"] != null)
                return LinkGroup(id, body);
            if (id != null && method == "GET" && collection == "folders" && !string.IsNullOrEmpty(query["user_id"]))
                return store.Get("folders", id) != null && FolderUsers(id).Contains(query["user_id"]) ? new Reply(200, Out(store.Get("folders", id))) : NotFound();
            if (id != null && method == "GET" && collection == "files" && (req.ContentType ?? "").StartsWith("application/octet-stream"))
            {
                JObject file = store.Get("files", id);
                return file == null ? NotFound() : Download(id, (string)file["name"]);
            }
            if (id != null && method == "DELETE" && collection == "batches" && query["delete_content"] != "false")
                foreach (var f in store.All("files").Where(f => (string)f["batch_id"] == id).ToList()) { store.Remove("files", (string)f["id"]); contents.Remove((string)f["id"]); }
            if (id != null && method == "DELETE" && collection == "files") contents.Remove(id);
            if (method == "POST" && collection == "batches" && store.Get("folders", (string)body["folder_id"]) == null)
                return Error(404, 1030, "Folder not found.");

            Reply reply = Plain(collection, method, id, query, body, null, collection == "users" ? "username" : "name");
            if (collection == "batches" && method == "PUT" && reply.Status == 204 && body["is_ready"] != null && (bool)body["is_ready"])
                PushBatch("batch.ready", store.Get("batches", id));
            return reply;
        }

        /// <summary>Version-manager modules, each with its module type; "reference/{ref}" finds one by its type.</summary>
        Reply VersionModules(string rest, NameValueCollection query)
        {
            Func<JObject, JObject> type = m => store.Get("plugins/versionmanager/modulestypes", (string)m["module_type_id"] ?? "");
            IEnumerable<JObject> list = store.Filter(store.All("plugins/versionmanager/modules"), query, "name", new[] { "product_type" });
            if (!string.IsNullOrEmpty(query["product_type"])) list = list.Where(m => type(m) != null && Store.Same(type(m)["product_type"], query["product_type"]));
            Func<JObject, JObject> output = m => { var o = Out(m); o["module_type"] = Out(type(m)); return o; };
            if (rest == "") return new Reply(200, new JArray(Store.Page(list.ToList(), query).Select(output)));
            JObject module = rest.StartsWith("reference/")
                ? list.FirstOrDefault(m => type(m) != null && (string)type(m)["reference"] == Uri.UnescapeDataString(rest.Substring("reference/".Length)))
                : store.Get("plugins/versionmanager/modules", rest);
            return module == null ? NotFound() : new Reply(200, output(module));
        }

        // ---------------------------------------------------------------- users, folders, links

        List<JObject> UsersList(NameValueCollection query)
        {
            IEnumerable<JObject> list = store.Filter(store.All("users"), query, "username", new[] { "folder_id", "group_id", "role_id", "is_notified" });
            if (!string.IsNullOrEmpty(query["folder_id"]))
            {
                var users = FolderUsers(query["folder_id"]);
                list = list.Where(u => users.Contains((string)u["id"]));
                if (!string.IsNullOrEmpty(query["is_notified"]))
                    list = list.Where(u => store.All("links").Any(l => (string)l["kind"] == "user_folder" && (string)l["a"] == (string)u["id"] && (string)l["b"] == query["folder_id"] && Store.Same(l["is_notified"], query["is_notified"])));
            }
            if (!string.IsNullOrEmpty(query["group_id"])) list = list.Where(u => Linked("group_user", query["group_id"], (string)u["id"]));
            if (!string.IsNullOrEmpty(query["role_id"])) list = list.Where(u => Linked("user_role", (string)u["id"], query["role_id"]));
            return list.ToList();
        }

        List<JObject> FoldersList(NameValueCollection query)
        {
            IEnumerable<JObject> list = store.Filter(store.All("folders"), query, "name", new[] { "user_id", "group_id", "module_code" });
            if (!string.IsNullOrEmpty(query["user_id"])) list = list.Where(f => FolderUsers((string)f["id"]).Contains(query["user_id"]));
            if (!string.IsNullOrEmpty(query["group_id"])) list = list.Where(f => Linked("group_folder", query["group_id"], (string)f["id"]));
            if (!string.IsNullOrEmpty(query["module_code"])) list = list.Where(f => store.All("modules").Any(m => (string)m["folder_id"] == (string)f["id"] && (string)m["code"] == query["module_code"]));
            return list.ToList();
        }

        /// <summary>Batches; a licence filter goes through the batch's folder.</summary>
        List<JObject> BatchesList(NameValueCollection query)
        {
            IEnumerable<JObject> list = store.Filter(store.All("batches"), query, "name", new[] { "license_id" });
            if (!string.IsNullOrEmpty(query["license_id"]))
                list = list.Where(b => Store.Same(store.Get("folders", (string)b["folder_id"] ?? "")?["license_id"], query["license_id"]));
            return list.ToList();
        }

        /// <summary>Cartridges; is_valid_only keeps those not expired (by flag or expiration time).</summary>
        List<JObject> CartridgesList(NameValueCollection query)
        {
            IEnumerable<JObject> list = store.Filter(store.All("cartridges"), query);
            if (query["is_valid_only"] == "true")
                list = list.Where(c => !((bool?)c["is_expired"] ?? false) && ((DateTime?)c["expirationtime"] == null || (DateTime)c["expirationtime"] > DateTime.Now));
            return list.ToList();
        }

        /// <summary>A new folder gets a contact of its own (empty until the client fills it).</summary>
        void NewContact(JObject folder)
        {
            if (string.IsNullOrEmpty((string)folder["contact_id"]) || store.Get("contacts", (string)folder["contact_id"]) == null)
                folder["contact_id"] = store.Add("contacts", new JObject())["id"];
        }

        /// <summary>A module takes its code and name from its module type.</summary>
        void FillModule(JObject module)
        {
            JObject type = store.Get("modulestypes", (string)module["type_id"] ?? "");
            if (type == null) return;
            module["code"] = type["code"];
            module["name"] = type["name"];
        }

        List<JObject> RolesList(NameValueCollection query)
        {
            IEnumerable<JObject> list = store.Filter(store.All("roles"), query, "name", new[] { "user_id", "group_id", "license_id" });
            if (!string.IsNullOrEmpty(query["license_id"]))
                list = list.Where(r => Store.Same(r["license_id"], query["license_id"]) || (query["license_allow_empty"] == "true" && string.IsNullOrEmpty((string)r["license_id"])));
            if (!string.IsNullOrEmpty(query["user_id"]))
            {
                var roles = new HashSet<string>(LinkedFrom("user_role", query["user_id"]));
                if (query["user_include_groups_role"] == "true")
                    foreach (string g in LinkedTo("group_user", query["user_id"])) roles.UnionWith(LinkedFrom("group_role", g));
                list = list.Where(r => roles.Contains((string)r["id"]));
            }
            if (!string.IsNullOrEmpty(query["group_id"])) list = list.Where(r => Linked("group_role", query["group_id"], (string)r["id"]));
            return list.ToList();
        }

        List<JObject> LicensesList(NameValueCollection query)
        {
            IEnumerable<JObject> list = store.Filter(store.All("licenses"), query, "name", new[] { "module_code" });
            if (!string.IsNullOrEmpty(query["module_code"])) list = list.Where(l => store.All("modules").Any(m => (string)m["license_id"] == (string)l["id"] && (string)m["code"] == query["module_code"]));
            return list.ToList();
        }

        /// <summary>PUT users/{id} with role_id/is_link or folder_id/is_access(/is_notified).</summary>
        Reply LinkUser(string userId, JObject body)
        {
            if (store.Get("users", userId) == null) return NotFound();
            if (body["role_id"] != null)
            {
                if (store.Get("roles", (string)body["role_id"]) == null) return NotFound();
                Link("user_role", userId, (string)body["role_id"], (bool?)body["is_link"] ?? true);
            }
            else
            {
                if (store.Get("folders", (string)body["folder_id"]) == null) return NotFound();
                Link("user_folder", userId, (string)body["folder_id"], (bool?)body["is_access"] ?? true, new JObject { { "is_notified", body["is_notified"] ?? true } });
            }
            return new Reply(204);
        }

        /// <summary>PUT groups/{id} with user_id, folder_id or role_id; is_group links (true) or unlinks.</summary>
        Reply LinkGroup(string groupId, JObject body)
        {
            if (store.Get("groups", groupId) == null) return NotFound();
            bool on = (bool?)body["is_group"] ?? true;
            if (body["user_id"] != null && store.Get("users", (string)body["user_id"]) != null) Link("group_user", groupId, (string)body["user_id"], on);
            else if (body["folder_id"] != null && store.Get("folders", (string)body["folder_id"]) != null) Link("group_folder", groupId, (string)body["folder_id"], on);
            else if (body["role_id"] != null && store.Get("roles", (string)body["role_id"]) != null) Link("group_role", groupId, (string)body["role_id"], on);
            else return NotFound();
            return new Reply(204);
        }

        /// <summary>The signed-in user with licence, contact, roles and the acls they grant.</summary>
        Reply Profile(Session session, JObject me)
        {
            var acls = new JObject();
            if (me?["acls"] is JObject) Merge(acls, (JObject)me["acls"]);
            var roles = new JArray();
            var roleIds = new HashSet<string>(LinkedFrom("user_role", session.UserId));
            foreach (string g in LinkedTo("group_user", session.UserId)) roleIds.UnionWith(LinkedFrom("group_role", g));
            foreach (string r in roleIds)
            {
                JObject role = store.Get("roles", r);
                if (role == null) continue;
                if (role["acls"] is JObject) Merge(acls, (JObject)role["acls"]);
                roles.Add(new JObject { { "name", role["name"] }, { "acls", role["acls"] } });
            }
            return new Reply(200, new JObject {
                { "expiration_time", session.Expires }, { "user", Out(me) },
                { "license", Out(store.Get("licenses", (string)me?["license_id"])) },
                { "contact", Out(store.Get("contacts", (string)me?["contact_id"])) },
                { "acls", acls }, { "application", new JObject { { "roles", roles } } } });
        }

        // ---------------------------------------------------------------- files and storage

        Reply UploadFiles(HttpListenerRequest req, byte[] raw)
        {
            string batchId = req.Headers["batch_id"];
            if (store.Get("batches", batchId ?? "") == null) return Error(404, 1030, "Batch not found.");
            var result = new JArray();
            foreach (var part in Multipart.Parse(req.ContentType, raw))
            {
                if (part.Data.Length == 0)
                {
                    result.Add(new JObject { { "name", part.FileName }, { "error", 1 }, { "error_message", "Empty file." }, { "file", null } });
                    continue;
                }
                result.Add(new JObject { { "name", part.FileName }, { "error", 0 }, { "error_message", "" }, { "file", Out(NewFile(batchId, part.FileName, part.Data)) } });
            }
            return new Reply(201, result);
        }

        Reply Upload64(JObject body)
        {
            string batchId = (string)body["batch_id"];
            if (store.Get("batches", batchId ?? "") == null) return Error(404, 1030, "Batch not found.");
            byte[] data;
            try { data = Convert.FromBase64String((string)body["base64"] ?? ""); }
            catch (FormatException) { return Error(400, 1031, "Invalid base64 data."); }
            string md5;
            using (var h = System.Security.Cryptography.MD5.Create()) md5 = Hex(h.ComputeHash(data));
            if (!string.Equals(md5, (string)body["checksum"], StringComparison.OrdinalIgnoreCase))
                return Error(400, 1032, "Checksum does not match the data.");
            return new Reply(201, Out(NewFile(batchId, (string)body["name"], data)));
        }

        Reply UploadResources(HttpListenerRequest req, byte[] raw)
        {
            var result = new JArray();
            foreach (var part in Multipart.Parse(req.ContentType, raw))
            {
                var res = new JObject { { "name", part.FileName }, { "content_type", "application/octet-stream" },
                    { "license_id", req.QueryString["license_id"] }, { "folder_id", req.QueryString["folder_id"] } };
                foreach (var p in part.Params) if (p.Key != "name" && p.Key != "filename") res[p.Key] = p.Value;
                store.Add("resources", res);
                contents[(string)res["id"]] = part.Data;
                result.Add(Out(res));
            }
            return new Reply(201, result);
        }

        /// <summary>Files of a folder's batches that carry a stamp or dispute in their metadata.</summary>
        Reply Disputes(NameValueCollection query)
        {
            var batches = store.All("batches").Where(b => (string)b["folder_id"] == query["folder_id"]).ToDictionary(b => (string)b["id"]);
            var list = store.All("files").Where(f => batches.ContainsKey((string)f["batch_id"] ?? "") && f["metadata"] is JObject
                    && (f["metadata"]["stamp"] != null || f["metadata"]["dispute"] != null))
                .Select(f => new JObject { { "document_name", f["name"] }, { "batch_id", f["batch_id"] }, { "folder_id", query["folder_id"] }, { "document_metadata", f["metadata"] } })
                .ToList();
            return new Reply(200, new JArray(Store.Page(list, query)));
        }

        // ---------------------------------------------------------------- plugins

        /// <summary>PUT plugins/messages: pushes data to the web sockets of the users addressed.</summary>
        Reply Messages(JObject body, Session session)
        {
            var to = new HashSet<string>();
            if (body["user_list"] is JArray) foreach (var u in body["user_list"]) to.Add((string)u);
            if (!string.IsNullOrEmpty((string)body["user_id"])) to.Add((string)body["user_id"]);
            if (!string.IsNullOrEmpty((string)body["folder_id"]))
            {
                if (store.Get("folders", (string)body["folder_id"]) == null) return Error(404, 1030, "Folder not found.");
                to.UnionWith(FolderUsers((string)body["folder_id"]));
            }
            if (to.Count == 0) return Error(400, 1040, "No recipient.");
            if (((string)body["transport_type"] ?? "websocket") == "websocket")
            {
                var message = body["data"] is JObject ? (JObject)body["data"].DeepClone() : new JObject();
                if (message["action"] == null) message["action"] = "message";
                message["from_user_id"] = session.UserId;
                sockets.Push(message, s => to.Contains(s.UserId));
            }
            return new Reply(204);
        }

        void PushBatch(string action, JObject batch)
        {
            if (batch == null) return;
            JObject folder = store.Get("folders", (string)batch["folder_id"]);
            var users = FolderUsers((string)batch["folder_id"]);
            if (!string.IsNullOrEmpty((string)batch["user_id"])) users.Add((string)batch["user_id"]);
            sockets.Push(new JObject { { "action", action }, { "batch_id", batch["id"] }, { "result_id", null },
                { "folder_id", batch["folder_id"] }, { "license_id", folder?["license_id"] } }, s => users.Contains(s.UserId));
        }

        /// <summary>POST plugins/connect/auth: a token for the user on one of its folders.</summary>
        Reply ConnectAuth(JObject body, Session session)
        {
            string userId = (string)body?["user_id"];
            if (string.IsNullOrEmpty(userId)) userId = session.UserId;
            string folderId = (string)body?["folder_id"];
            if (store.Get("users", userId) == null) return NotFound();
            if (!string.IsNullOrEmpty(folderId) && (store.Get("folders", folderId) == null || !FolderUsers(folderId).Contains(userId)))
                return Error(403, 1050, "The user has no access to this folder.");
            return new Reply(200, new JObject { { "access_token", Guid.NewGuid().ToString("N") }, { "token_type", "bearer" },
                { "expires_in", TokenLife }, { "refresh_token", Guid.NewGuid().ToString("N") } });
        }

        /// <summary>POST plugins/services: registers a service on the licence's module of that code.</summary>
        Reply CreateService(JObject body)
        {
            JObject module = store.All("modules").FirstOrDefault(m => (string)m["license_id"] == (string)body["license_id"] && (string)m["code"] == (string)body["module_code"]);
            if (module == null) return Error(404, 1060, "Module not found for this license.");
            return new Reply(201, Out(store.Add("plugins/services", new JObject {
                { "module_id", module["id"] }, { "code", body["service_identifier"] }, { "name", body["service_name"] },
                { "license_id", body["license_id"] }, { "module_code", body["module_code"] },
                { "communication_type", body["communication_type"] ?? 0 }, { "is_enabled", body["is_enabled"] ?? false }, { "data", body["informations"] } })));
        }

        /// <summary>
        /// POST plugins/obdalin/zalrinex/batches (no bearer token): the licence is named by the
        /// X-ObdaLin-Serial header and must be a stored, enabled one (the X-ObdaLin-Key header must be
        /// there; it is not read here). The batch goes to the licence's folder of folder_name (made
        /// when missing); the answer is a token for that batch's upload with the batch id.
        /// </summary>
        Reply ZalrinexBatch(HttpListenerRequest req, JObject body)
        {
            string client = req.Headers["client_id"] ?? "";
            if (string.IsNullOrEmpty(client) || store.Find("applications", "client_id", client) == null) return Error(400, 1001, "Unknown client_id.");
            string serial = req.Headers["X-ObdaLin-Serial"];
            JObject license = string.IsNullOrEmpty(serial) ? null : store.Find("licenses", "serial", serial);
            if (license == null || string.IsNullOrEmpty(req.Headers["X-ObdaLin-Key"])) return Error(401, 1080, "Unknown license serial or key.");
            if (license["is_enabled"] != null && license["is_enabled"].Type == JTokenType.Boolean && !(bool)license["is_enabled"]) return Error(403, 1081, "License is disabled.");
            string folderName = (string)body["folder_name"];
            if (string.IsNullOrEmpty(folderName)) return Error(400, 1082, "folder_name is missing.");
            JObject folder = store.All("folders").FirstOrDefault(f => (string)f["license_id"] == (string)license["id"] && (string)f["name"] == folderName);
            if (folder == null)
            {
                folder = new JObject { { "license_id", license["id"] }, { "name", folderName } };
                NewContact(folder);
                store.Add("folders", folder);
            }
            JObject batch = store.Add("batches", new JObject { { "folder_id", folder["id"] }, { "name", folderName }, { "custom_type", body["custom_type"] },
                { "metadata", body["metadata"] }, { "is_ready", false } });
            Session s = NewSession(null, client);
            return new Reply(201, new JObject { { "access_token", s.AccessToken }, { "token_type", "bearer" }, { "expires_in", TokenLife },
                { "refresh_token", s.RefreshToken }, { "batch_id", batch["id"] } });
        }

        /// <summary>POST registrations: records a machine's request on a licence; no code is issued here.</summary>
        Reply Register(JObject body, Session session)
        {
            JObject license = store.Find("licenses", "serial", (string)body["serial"]);
            if (license == null || string.IsNullOrEmpty((string)body["serial"])) return Error(404, 1070, "License not found.");
            return new Reply(201, Out(store.Add("plugins/versionmanager/registrations", new JObject {
                { "license_id", license["id"] }, { "user_id", session.UserId }, { "machine_code", body["machine_code"] },
                { "computer_name", body["computer_name"] }, { "computer_username", body["computer_username"] },
                { "comment", body["comment"] }, { "version", body["version"] }, { "is_enabled", true }, { "is_registered", false },
                { "registration_code", null }, { "registration_date", null } })));
        }

        Reply Approvals(string method, string path, NameValueCollection query, JObject body)
        {
            if (path == "batches" && method == "GET")
            {
                JObject batch = store.All("batches").FirstOrDefault(b => (string)b["folder_id"] == query["folder_id"] && (string)b["custom_type"] == "approval" && (string)b["name"] == query["username"]);
                if (batch == null && query["create"] == "true" && store.Get("folders", query["folder_id"] ?? "") != null)
                    batch = store.Add("batches", new JObject { { "folder_id", query["folder_id"] }, { "name", query["username"] }, { "custom_type", "approval" }, { "is_ready", false } });
                return batch == null ? NotFound() : new Reply(200, Out(batch));
            }
            if (path == "documents/pages" && method == "GET")
            {
                JObject doc = store.Get("approval_documents", query["document_id"] ?? "");
                if (doc == null) return NotFound();
                return new Reply(200, OutList(store.All("files").Where(f => (string)f["id"] == (string)doc["id"])));
            }
            if (path.StartsWith("documents/approval/") && method == "PUT")
            {
                string fileId = path.Substring("documents/approval/".Length);
                JObject file = store.Get("files", fileId);
                if (file == null) return NotFound();
                JObject doc = store.Get("approval_documents", fileId) ?? store.Add("approval_documents", new JObject { { "id", fileId } });
                doc["Name"] = file["name"];
                doc["batch_id"] = file["batch_id"];
                doc["Data"] = new JObject { { "Approval", body } };
                doc["CreationTime"] = DateTime.Now;
                doc["ThumbnailUrl"] = "";
                return new Reply(204);
            }
            if (path == "documents" || path.StartsWith("documents/"))
                return Plain("approval_documents", method, path == "documents" ? null : path.Substring("documents/".Length), query, body);
            if (path.StartsWith("users/settings/"))
            {
                string userId = path.Substring("users/settings/".Length);
                if (store.Get("users", userId) == null) return NotFound();
                JObject settings = store.Get("approval_settings", userId);
                if (method == "GET") return settings == null ? NotFound() : new Reply(200, Out(settings));
                if (method == "PUT")
                {
                    if (settings == null) settings = store.Add("approval_settings", new JObject { { "id", userId } });
                    Merge(settings, body);
                    return new Reply(204);
                }
            }
            return NotFound();
        }

        /// <summary>The batch custom type of PEPPOL sends (003's CustomTypePEPPOL, ObdalinDataExchange.cs).</summary>
        public const string CustomTypePeppol = "d32def54-befb-483a-9bb1-c9eccf2277cc";

        /// <summary>
        /// History: files of the folder's batches of the PEPPOL custom type; receiver: the registered receivers; settings: the
        /// "settings" of the module.
        /// </summary>
        Reply Peppol(string path, NameValueCollection query)
        {
            Func<JObject, JObject> history = f => new JObject {
                { "name", f["name"] },
                { "status", (string)(f["metadata"] as JObject)?["peppol"]?["status"] ?? "sent" },
                { "ubl_id", f["id"] },
                { "customer_reference", (string)(f["metadata"] as JObject)?["peppol"]?["customer_reference"] ?? "" },
                { "created_date", ((DateTime)f["creationtime"]).ToString("yyyy-MM-ddTHH:mm:ss") } };
            Func<JObject, bool> sent = f =>
            {
                JObject b = store.Get("batches", (string)f["batch_id"] ?? "");
                string type = b == null ? "" : (string)b["custom_type"] ?? "";
                return string.Equals(type, CustomTypePeppol, StringComparison.OrdinalIgnoreCase);
            };
            if (path == "history")
            {
                var batches = new HashSet<string>(store.All("batches").Where(b => (string)b["folder_id"] == query["folder_id"]).Select(b => (string)b["id"]));
                var list = store.All("files").Where(f => batches.Contains((string)f["batch_id"] ?? "") && sent(f)).Select(history).ToList();
                return new Reply(200, new JArray(Store.Page(list, query)));
            }
            if (path.StartsWith("history/"))
            {
                JObject file = store.Get("files", path.Substring("history/".Length));
                return file == null || !sent(file) ? NotFound() : new Reply(200, history(file));
            }
            if (path == "receiver")
            {
                JObject receiver = store.All("peppol_receivers").FirstOrDefault(r => (string)r["scheme_id"] == query["scheme_id"] && (string)r["value"] == query["value"]);
                return receiver == null ? NotFound() : new Reply(200, Out(receiver));
            }
            if (path.StartsWith("settings/"))
            {
                JObject module = store.Get("modules", path.Substring("settings/".Length));
                if (module == null) return NotFound();
                return new Reply(200, module["settings"] is JObject ? module["settings"].DeepClone() : new JObject());
            }
            return NotFound();
        }
    }
}
