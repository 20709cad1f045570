/*
 * Wraps the folder endpoints: a user-link check, lookup by id or by name, filtered listing,
 * creation and partial update. Each method builds a URL on connection.Auth.host, clears Error,
 * sends one request through Connection.Query and turns the expected status into a value. Otherwise
 * it stores result.Error() and returns null or false. Lookup by name relies on List rather than a
 * dedicated endpoint.
 */
using System;
using System.Collections.Generic;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// The class to work on folder DB
    /// </summary>
    public class FolderDAO : IDAO
    {
        public FolderDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// Requests folders/{folder_id} with user_id as a query parameter. Any status other than
        /// 200 OK gives false with Error set. Empty arguments give false without a request and
        /// without touching Error.
        /// </summary>
        public Boolean IsLinked(string folder_id, string user_id)
        {
            if (String.IsNullOrEmpty(folder_id) || String.IsNullOrEmpty(user_id))
            {
                return false;
            }

            Url url = new Url(this.connection.Auth.host + "folders/" + folder_id);
            url.Add("user_id", user_id);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return true;
            }
            else
            {
                this.Error = result.Error();
                return false;
            }
        }

        public Folder Get(String folder_id)
        {
            if (String.IsNullOrEmpty(folder_id))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "folders/" + folder_id);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Folder>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Asks List for one row of page 0, with q set to the name followed by "%" and sorted by
        /// name. That row is returned only if its name equals the argument ignoring case. For name
        /// "Archive", a first row named "Archive old" is rejected, and since no further rows are
        /// fetched the result is null. license_id is passed through unchecked and user_id is sent
        /// empty.
        /// </summary>
        public Folder Get(String license_id, String name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            List<Folder> folders = this.List(license_id, "", 0, 1, name+"%", "name");

            if (folders != null)
            {
                name = name.ToUpperInvariant();

                for (Int32 n = 0; n < folders.Count; n++)
                {
                    Folder folder = folders[n];

                    if (folder.name.ToUpperInvariant().CompareTo(name) == 0)
                    {
                        return folder;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Every filter is added as a query parameter, empty defaults included, and get_count is
        /// forwarded as a flag. Null means the request failed, not that nothing matched.
        /// </summary>
        public List<Folder> List(string license_id, string user_id, int page, int per_page, string q = "", string sort = "", string module_code = "", string group_id = "", Boolean get_count = false)
        {
            Url url = new Url(this.connection.Auth.host + "folders");

            url.Add("license_id", license_id);
            url.Add("user_id", user_id);
            url.Add("module_code", module_code);
            url.Add("group_id", group_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("get_count", get_count);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<Folder>>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Passes the Folder object to Connection.Query as the POST body with no null check. It
        /// returns the Folder deserialized from the 201 Created response, not the argument.
        /// </summary>
        public Folder Create(Folder folder)
        {
            Url url = new Url(this.connection.Auth.host + "folders");

            this.resetError();

            Result result = this.connection.Query("POST", url.ToUri(), folder);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<Folder>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Sends the JObject as the PUT body to folders/{folder_id}. Only 204 No Content counts as
        /// success.
        /// </summary>
        public Boolean Update(String folder_id, JObject data)
        {
            Url url = new Url(this.connection.Auth.host + "folders/" + folder_id);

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
    }
}
