// Stand-in for the DEP SOAP service of 2013 (see Program.cs): the operations Dep calls, on an in-memory store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace DepSoap2013
{
    [AttributeUsage(AttributeTargets.Method)]
    public class OperationAttribute : Attribute { }

    public class User { public string id, Login, idLicense; public bool IsAdminInvoicedCustomer; internal string Password, Token; internal bool Admin; }
    public class License { public string id, Key; }
    public class Folder { public string id, Name, idLicense; internal HashSet<string> Users = new HashSet<string>(); }
    public class Batch { public string id, idFolder, idJournal, Tag, CustomType; public bool IsClosed; }
    public class Document { public string id, idBatch, Name, CheckSum; public bool IsChecked, IsDownloaded; internal List<byte> Data = new List<byte>(); }

    public class Service
    {
        static readonly XNamespace Entities = "http://schemas.datacontract.org/2004/07/DEPOM.Entities";
        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        class Session { public User User; public License License; public int Error; }

        public int MaxBlockSize = 4096;
        readonly object gate = new object();
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly List<User> users = new List<User>();
        readonly List<License> licenses = new List<License>();
        readonly List<Folder> folders = new List<Folder>();
        readonly List<Batch> batches = new List<Batch>();
        readonly List<Document> documents = new List<Document>();
        [ThreadStatic] static Session current;

        static string NewId() { return Guid.NewGuid().ToString(); }

        public User AddUser(string login, string password, string licenseKey, bool admin)
        {
            lock (gate)
            {
                var user = new User { id = NewId(), Login = login, Password = password, Admin = admin, IsAdminInvoicedCustomer = admin };
                if (!string.IsNullOrEmpty(licenseKey)) user.idLicense = LicenseByKey(licenseKey, true).id;
                users.Add(user);
                return user;
            }
        }

        /// <summary>A customer that signs in with its token (Authenticate); it administers licences like an admin.</summary>
        public User AddCustomer(string tokenCustomer)
        {
            lock (gate)
            {
                var user = new User { id = NewId(), Login = "customer-" + (users.Count(u => u.Token != null) + 1), Token = tokenCustomer, Admin = true, IsAdminInvoicedCustomer = true };
                users.Add(user);
                return user;
            }
        }

        License LicenseByKey(string key, bool create)
        {
            var l = licenses.FirstOrDefault(x => x.Key == key);
            if (l == null && create) licenses.Add(l = new License { id = NewId(), Key = key });
            return l;
        }

        public string NewSession() { lock (gate) { string id = Guid.NewGuid().ToString("N"); sessions[id] = new Session(); return id; } }
        public bool HasSession(string id) { lock (gate) return sessions.ContainsKey(id); }

        /// <summary>Calls the operation with the request's child elements as arguments, by parameter name.</summary>
        public object Invoke(string session, string operation, XElement request)
        {
            MethodInfo m = GetType().GetMethod(operation);
            if (m == null || m.GetCustomAttribute<OperationAttribute>() == null) throw new InvalidOperationException("Operation " + operation + " is not served by this stand-in.");
            var args = m.GetParameters().Select(p => Read(request.Element(Server.Tempuri + p.Name), p.ParameterType)).ToArray();
            lock (gate)
            {
                current = sessions[session];
                return m.Invoke(this, args);
            }
        }

        static object Read(XElement e, Type type)
        {
            if (e == null || (string)e.Attribute(Xsi + "nil") == "true") return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string)) return e.Value;
            if (t == typeof(byte[])) return Convert.FromBase64String(e.Value);
            // A boolean argument is true here only when its text is exactly "true", so "1" reads
            // as false; WCF's data contract serializer follows xs:boolean and reads both "true"
            // and "1" as true.
            if (t == typeof(bool)) return e.Value == "true";
            return Convert.ChangeType(e.Value, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A value as the data contract serializer writes it: members in ordinal order, arrays item by item.</summary>
        public XElement Write(XName name, object value)
        {
            var e = new XElement(name);
            if (value == null) { e.Add(new XAttribute(XNamespace.Xmlns + "i", Xsi.NamespaceName), new XAttribute(Xsi + "nil", "true")); return e; }
            if (value is bool) { e.Value = (bool)value ? "true" : "false"; return e; }
            if (value is byte[]) { e.Value = Convert.ToBase64String((byte[])value); return e; }
            if (value is string || value.GetType().IsPrimitive) { e.Value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); return e; }
            e.Add(new XAttribute(XNamespace.Xmlns + "a", Entities.NamespaceName));
            if (value is IEnumerable)
                foreach (object item in (IEnumerable)value) e.Add(Members(Entities + item.GetType().Name, item));
            else
                e.Add(Members(null, value).Elements());
            return e;
        }

        XElement Members(XName name, object value)
        {
            var e = new XElement(name ?? "x");
            foreach (var f in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.Name, StringComparer.Ordinal))
            {
                object v = f.GetValue(value);
                e.Add(v == null ? new XElement(Entities + f.Name, new XAttribute(Xsi + "nil", "true")) : new XElement(Entities + f.Name, v is bool ? ((bool)v ? "true" : "false") : v.ToString()));
            }
            return e;
        }

        bool Fail(int code) { current.Error = code; return false; }
        bool Signed { get { return current.User != null || Fail(1); } }
        bool Admin { get { return Signed && (current.User.Admin || Fail(11)); } }
        static IEnumerable<T> Range<T>(IEnumerable<T> list, int start, int count) { return list.Skip(Math.Max(0, start)).Take(Math.Max(0, count)); }

        // ------------------------------------------------------------------ session

        [Operation] public bool AuthenticateUser(string application, string host, string login, string password)
        {
            var user = users.FirstOrDefault(u => u.Login == login && u.Password != null && u.Password == password);
            current.User = user;
            current.License = null;
            return user != null || Fail(24);
        }

        [Operation] public bool Authenticate(string application, string host, string tokenCustomer)
        {
            var user = string.IsNullOrEmpty(tokenCustomer) ? null : users.FirstOrDefault(u => u.Token == tokenCustomer);
            current.User = user;
            current.License = null;
            return user != null || Fail(24);
        }

        [Operation] public bool LogOff() { current.User = null; current.License = null; return true; }
        [Operation] public int GetError() { return current.Error; }
        [Operation] public int GetMaxBlockSize() { return MaxBlockSize; }
        [Operation] public bool IsAdminCustomer() { return current.User != null && current.User.Admin; }

        // ------------------------------------------------------------------ licences

        [Operation] public License LicenseGet(string key) { return Signed ? LicenseByKey(key, false) : null; }
        [Operation] public bool LicenseCreate(string licenseKey) { if (!Admin) return false; if (LicenseByKey(licenseKey, false) != null) return Fail(8); LicenseByKey(licenseKey, true); return true; }
        [Operation] public bool LicenseConnect(string key) { if (!Admin) return false; current.License = LicenseByKey(key, false); return current.License != null || Fail(8); }
        IEnumerable<License> Licenses() { return current.User.Admin ? licenses : licenses.Where(l => l.id == current.User.idLicense); }
        [Operation] public int LicenseGetCount(string idCustomer) { return Signed ? Licenses().Count() : 0; }
        [Operation] public License[] LicenseGetRange(string idCustomer, int start, int count) { return Signed ? Range(Licenses(), start, count).ToArray() : null; }
        [Operation] public int LicenseGetUsersCount(string idLicense) { return Signed ? users.Count(u => u.idLicense == idLicense) : 0; }
        [Operation] public User[] LicenseGetUsersRange(string idLicense, int start, int count) { return Signed ? Range(users.Where(u => u.idLicense == idLicense), start, count).ToArray() : null; }

        // ------------------------------------------------------------------ users

        [Operation] public bool UserChangeLicense(string idUser, string idLicense)
        {
            var user = users.FirstOrDefault(u => u.id == idUser);
            if (!Admin) return false;
            if (user == null) return Fail(6);
            if (!licenses.Any(l => l.id == idLicense)) return Fail(8);
            user.idLicense = idLicense;
            return true;
        }

        [Operation] public string UserCreateFromLicense(string idLicense, string login, string password, string email)
        {
            if (!Admin) return "";
            if (!licenses.Any(l => l.id == idLicense)) { Fail(8); return ""; }
            if (string.IsNullOrEmpty(login) || users.Any(u => u.Login == login)) { Fail(6); return ""; }
            var user = new User { id = NewId(), Login = login, Password = password, idLicense = idLicense };
            users.Add(user);
            return user.id;
        }

        [Operation] public bool UserDelete(string login) { if (!Admin) return false; return users.RemoveAll(u => u.Login == login) > 0 || Fail(6); }
        [Operation] public bool UserExists(string login) { return Signed && users.Any(u => u.Login == login); }
        [Operation] public User UserGet(string login) { return Signed ? users.FirstOrDefault(u => u.Login == login) : null; }
        [Operation] public bool UserHasPassword(string login, string password) { return Signed && users.Any(u => u.Login == login && u.Password == password); }

        // ------------------------------------------------------------------ folders

        Folder FolderById(string id) { return folders.FirstOrDefault(f => f.id == id); }
        bool Reaches(Folder f) { return f != null && (current.User.Admin || f.Users.Contains(current.User.Login) || f.idLicense == current.User.idLicense); }

        [Operation] public bool FolderAddUser(string idFolder, string login)
        {
            var folder = FolderById(idFolder);
            if (!Admin) return false;
            if (folder == null) return Fail(7);
            if (!users.Any(u => u.Login == login)) return Fail(6);
            folder.Users.Add(login);
            return true;
        }

        [Operation] public bool FolderChangeLicense(string idFolder, string idLicense)
        {
            var folder = FolderById(idFolder);
            if (!Admin) return false;
            if (folder == null) return Fail(7);
            if (!licenses.Any(l => l.id == idLicense)) return Fail(8);
            folder.idLicense = idLicense;
            return true;
        }

        /// <summary>A new folder of the connected licence (admin) or of the user's licence.</summary>
        [Operation] public string FolderCreate(string folderKey, string token)
        {
            if (!Signed) return "";
            string licenseId = current.License != null ? current.License.id : current.User.idLicense;
            if (string.IsNullOrEmpty(folderKey) || licenseId == null) { Fail(7); return ""; }
            if (folders.Any(f => f.Name == folderKey && f.idLicense == licenseId)) { Fail(7); return ""; }
            var folder = new Folder { id = NewId(), Name = folderKey, idLicense = licenseId };
            if (!current.User.Admin) folder.Users.Add(current.User.Login);
            folders.Add(folder);
            return folder.id;
        }

        [Operation] public Folder FolderGet(string key)
        {
            if (!Signed) return null;
            string licenseId = current.License != null ? current.License.id : current.User.idLicense;
            return folders.Where(f => f.Name == key && Reaches(f)).OrderBy(f => f.idLicense == licenseId ? 0 : 1).FirstOrDefault();
        }

        [Operation] public int FolderGetCount(string idLicense) { return Signed ? folders.Count(f => f.idLicense == idLicense && Reaches(f)) : 0; }
        [Operation] public Folder[] FolderGetRange(string idLicense, int start, int count) { return Signed ? Range(folders.Where(f => f.idLicense == idLicense && Reaches(f)), start, count).ToArray() : null; }
        [Operation] public int FolderGetUsersCount(string idFolder) { var f = FolderById(idFolder); return Signed && f != null ? f.Users.Count : 0; }
        [Operation] public User[] FolderGetUsersRange(string idFolder, int start, int count)
        {
            var f = FolderById(idFolder);
            return Signed && f != null ? Range(users.Where(u => f.Users.Contains(u.Login)), start, count).ToArray() : null;
        }

        // ------------------------------------------------------------------ batches

        Batch BatchById(string id) { var b = batches.FirstOrDefault(x => x.id == id); return b != null && Reaches(FolderById(b.idFolder)) ? b : null; }

        IEnumerable<Batch> Batches(string idFolder, string idJournal, string customType, bool onlyNotDownloaded, bool? closed)
        {
            return batches.Where(b => b.idFolder == idFolder && (string.IsNullOrEmpty(idJournal) || b.idJournal == idJournal)
                && (string.IsNullOrEmpty(customType) || b.CustomType == customType) && (!closed.HasValue || b.IsClosed == closed.Value)
                && (!onlyNotDownloaded || documents.Any(d => d.idBatch == b.id && !d.IsDownloaded)));
        }

        [Operation] public string BatchCreate(string idFolder, string idJournal, string tag)
        {
            if (!Signed) return "";
            if (!Reaches(FolderById(idFolder))) { Fail(7); return ""; }
            var batch = new Batch { id = NewId(), idFolder = idFolder, idJournal = idJournal, Tag = tag };
            batches.Add(batch);
            return batch.id;
        }

        [Operation] public bool BatchDelete(string idBatch)
        {
            if (!Signed) return false;
            if (BatchById(idBatch) == null) return Fail(3);
            documents.RemoveAll(d => d.idBatch == idBatch);
            batches.RemoveAll(b => b.id == idBatch);
            return true;
        }

        [Operation] public int BatchGetCount(string idFolder, string idJournal, string customType, bool onlyNotDownloaded, bool? closed)
        {
            return Signed && Reaches(FolderById(idFolder)) ? Batches(idFolder, idJournal, customType, onlyNotDownloaded, closed).Count() : 0;
        }

        [Operation] public Batch[] BatchGetRange(string idFolder, string idJournal, string customType, bool onlyNotDownloaded, bool? closed, int start, int count)
        {
            return Signed && Reaches(FolderById(idFolder)) ? Range(Batches(idFolder, idJournal, customType, onlyNotDownloaded, closed), start, count).ToArray() : null;
        }

        [Operation] public bool BatchSetCustomType(string idBatch, string value)
        {
            if (!Signed) return false;
            var batch = BatchById(idBatch);
            if (batch == null) return Fail(3);
            batch.CustomType = value;
            return true;
        }

        // ------------------------------------------------------------------ documents

        Document DocumentById(string id) { var d = documents.FirstOrDefault(x => x.id == id); return d != null && BatchById(d.idBatch) != null ? d : null; }

        [Operation] public string DocumentCreate(string idBatch, string fileName, string checksum)
        {
            if (!Signed) return "";
            if (BatchById(idBatch) == null) { Fail(3); return ""; }
            var document = new Document { id = NewId(), idBatch = idBatch, Name = fileName, CheckSum = checksum };
            documents.Add(document);
            return document.id;
        }

        [Operation] public bool DocumentSendByte(string idDocument, byte[] data)
        {
            if (!Signed) return false;
            var d = DocumentById(idDocument);
            if (d == null) return Fail(5);
            if (d.IsChecked || data == null || data.Length > MaxBlockSize) return Fail(21);
            d.Data.AddRange(data);
            return true;
        }

        /// <summary>After upload: the content must match the checksum given at creation. After a download: marks it downloaded.</summary>
        [Operation] public bool DocumentCheck(string idDocument)
        {
            if (!Signed) return false;
            var d = DocumentById(idDocument);
            if (d == null) return Fail(5);
            if (d.IsChecked) { d.IsDownloaded = true; return true; }
            string md5;
            using (var h = MD5.Create()) md5 = BitConverter.ToString(h.ComputeHash(d.Data.ToArray())).Replace("-", "").ToLowerInvariant();
            if (!string.Equals(md5, d.CheckSum, StringComparison.OrdinalIgnoreCase)) return Fail(20);
            d.IsChecked = true;
            return true;
        }

        [Operation] public bool DocumentDelete(string idDocument) { if (!Signed) return false; var d = DocumentById(idDocument); if (d == null) return Fail(5); documents.Remove(d); return true; }

        [Operation] public byte[] DocumentDownload(string idDocument, int startOffset, int blockSize)
        {
            if (!Signed) return null;
            var d = DocumentById(idDocument);
            if (d == null || !d.IsChecked) { Fail(22); return null; }
            return d.Data.Skip(Math.Max(0, startOffset)).Take(Math.Max(0, Math.Min(blockSize, MaxBlockSize * 4))).ToArray();
        }

        IEnumerable<Document> Documents(string idBatch, bool onlyNotDownloaded, string excludeExt)
        {
            return documents.Where(d => d.idBatch == idBatch && d.IsChecked && (!onlyNotDownloaded || !d.IsDownloaded)
                && (string.IsNullOrEmpty(excludeExt) || !d.Name.EndsWith(excludeExt, StringComparison.OrdinalIgnoreCase)));
        }

        [Operation] public int DocumentGetCount(string idBatch, bool onlyNotDownloaded, string excludeExt) { return Signed && BatchById(idBatch) != null ? Documents(idBatch, onlyNotDownloaded, excludeExt).Count() : 0; }
        [Operation] public Document[] DocumentGetRange(string idBatch, bool onlyNotDownloaded, string excludeExt, int start, int count)
        {
            return Signed && BatchById(idBatch) != null ? Range(Documents(idBatch, onlyNotDownloaded, excludeExt), start, count).ToArray() : null;
        }
    }
}
