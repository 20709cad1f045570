/*
 * Wraps the server's module endpoints under "modules": one module by id or by code, a filtered and
 * paged list, create, partial update and delete. Every method builds a Url from the connection's
 * host plus a path, clears the previous error, sends one request through the connection and
 * compares the status with the single code it expects. Any other status copies the result's error
 * into Error and returns null or false, so callers test the return value first and read Error only
 * on failure.
 */
using System;
using System.Collections.Generic;
using PrineRex.OM;
using Newtonsoft.Json.Linq;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    /// <summary>
    /// Permet de gérer les modules
    /// </summary>
    public class ModuleDAO : IDAO
    {
        /// <summary>
        /// The base class keeps the connection; every method below reads its host and sends through
        /// it.
        /// </summary>
        public ModuleDAO(Connection connection) : base(connection) { }
        public Module Get(string module_id)
        {
            // An empty or null id returns null before resetError, so Error still holds whatever
            // the previous call left.
            if (String.IsNullOrEmpty(module_id)) return null;
            Url url = new Url(connection.Auth.host + "modules/" + module_id);
            // Cleared before the request so that a success does not leave an older error in Error.
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<Module>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// The code goes in the path ("modules/code/{code}") while license and folder travel as
        /// query parameters; only the code is checked for empty.
        /// </summary>
        public Module Get(string license_id, string folder_id, string code)
        {
            if (String.IsNullOrEmpty(code)) return null;
            Url url = new Url(connection.Auth.host + "modules/code/" + code);
            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<Module>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// All seven parameters are added whatever their value. A failure returns null, which is
        /// distinct from an empty list meaning no match.
        /// </summary>
        public List<Module> List(string license_id, string folder_id, string code, int page, int per_page, string q = "", string sort = "")
        {
            Url url = new Url(connection.Auth.host + "modules");
            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);
            url.Add("code", code);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<List<Module>>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        public Module Create(Module module)
        {
            Url url = new Url(connection.Auth.host + "modules");
            resetError();
            Result res = connection.Query("POST", url.ToUri(), module);
            // Only 201 Created counts as success; a 200 reply would be treated as a failure and
            // return null.
            if (res.status == System.Net.HttpStatusCode.Created)
            {
                return res.Value<Module>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// The JObject is sent as is, so it may hold just the fields to change. Success is 204 No
        /// Content and no body is read. Unlike Get, the id is not checked for empty.
        /// </summary>
        public bool Update(string module_id, JObject data)
        {
            Url url = new Url(connection.Auth.host + "modules/" + module_id);
            resetError();
            Result res = connection.Query("PUT", url.ToUri(), data);
            if (res.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = res.Error();
                return false;
            }
        }
        public bool Delete(string module_id)
        {
            Url url = new Url(connection.Auth.host + "modules/" + module_id);
            resetError();
            Result res = connection.Query("DELETE", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = res.Error();
                return false;
            }
        }
    }
}
