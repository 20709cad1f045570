/*
 * Wraps the module endpoints: fetch by id or by code, filtered listing, creation, partial update
 * and deletion. Each method builds its URL from connection.Auth.host, clears Error and sends a
 * single request through Connection.Query. It returns the deserialized value or true on the
 * expected status; otherwise it stores result.Error() and returns null or false.
 */
using System;
using System.Collections.Generic;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// DAO to access to the modules
    /// </summary>
    public class ModuleDAO : IDAO
    {
        public ModuleDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// An empty module_id returns null without a request and leaves Error unchanged. Otherwise
        /// a Module is deserialized on 200 OK.
        /// </summary>
        public Module Get(string module_id)
        {
            if (String.IsNullOrEmpty(module_id))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "modules/" + module_id);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Module>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Looks a module up by code through the path modules/code/{code}, with license_id and
        /// folder_id sent unchecked as query parameters. Only an empty code is rejected before the
        /// request. No name comparison is done on the client, unlike the name lookups that go
        /// through List.
        /// </summary>
        public Module Get(string license_id, String folder_id, string code)
        {
            if (String.IsNullOrEmpty(code))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "modules/code/" + code);

            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Module>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// code is a filter separate from the q search string, and all filters go as query
        /// parameters. A null return means the request failed.
        /// </summary>
        public List<Module> List(String license_id, String folder_id, String code, int page, int per_page, string q = "", string sort = "")
        {
            Url url = new Url(this.connection.Auth.host + "modules");

            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);
            url.Add("code", code);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<Module>>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// The Module is posted as the body with no null check. Success is 201 Created, and the
        /// module deserialized from the response is returned.
        /// </summary>
        public Module Create(Module module)
        {
            Url url = new Url(this.connection.Auth.host + "modules");

            this.resetError();

            Result result = this.connection.Query("POST", url.ToUri(), module);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<Module>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Sends the JObject as the PUT body to modules/{module_id}. Only 204 No Content returns
        /// true.
        /// </summary>
        public Boolean Update(String module_id, JObject data)
        {
            Url url = new Url(this.connection.Auth.host + "modules/" + module_id);

            this.resetError();

            Result result = this.connection.Query("PUT", url.ToUri(), data);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = result.Error();
                return false;
            }
        }

        /// <summary>
        /// module_id goes into the path unchecked. Any status other than 204 No Content sets Error
        /// and returns false.
        /// </summary>
        public Boolean Delete(String module_id)
        {
            Url url = new Url(this.connection.Auth.host + "modules/" + module_id);

            this.resetError();

            Result result = this.connection.Query("DELETE", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = result.Error();
                return false;
            }
        }
    }
}
