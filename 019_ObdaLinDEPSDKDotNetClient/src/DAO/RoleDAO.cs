/*
 * Reads roles from the roles resource, either one by id or as a filtered, paged list. Both calls
 * are GETs through the shared Connection after resetError. They deserialize the body on 200 OK,
 * and otherwise store the server's error in Error and return null. Most of the filtering is in the
 * list call, where license, user, group and application ids plus two boolean switches all become
 * query parameters.
 */
using System.Collections.Generic;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// 
    /// </summary>
    public class RoleDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public RoleDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="role_id"></param>
        /// <returns></returns>
        public Role Get(string role_id)
        {
            // An empty id returns null with no request and without resetting Error.
            if(string.IsNullOrEmpty(role_id))
            {
                return null;
            }
            Url url = new Url($"{this.connection.Auth.host}roles/{role_id}");

            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<Role>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="license_id"></param>
        /// <param name="user_id"></param>
        /// <param name="group_id"></param>
        /// <param name="application_id"></param>
        /// <param name="page"></param>
        /// <param name="per_page"></param>
        /// <param name="q"></param>
        /// <param name="sort"></param>
        /// <param name="user_include_groups_role"></param>
        /// <returns></returns>
        public List<Role> List(string license_id, string user_id, string application_id, int page, int per_page, string q = "", string sort = "", string group_id = "", bool user_include_groups_role = false, bool license_allow_empty = false)
        {
            Url url = new Url($"{this.connection.Auth.host}roles");
            // Every filter is passed to Url.Add, including empty strings and false booleans, so
            // what the server receives for an unset filter depends on how Url.Add handles it.
            // license_id, user_id and application_id are same-typed positional strings, so
            // swapping them at a call site still compiles. Named arguments avoid that.
            url.Add("license_id", license_id)
                .Add("user_id", user_id)
                .Add("group_id", group_id)
                .Add("application_id", application_id)
                .Add("page", page)
                .Add("per_page", per_page )
                .Add("q", q)
                .Add("sort", sort)
                .Add("user_include_groups_role", user_include_groups_role)
                .Add("license_allow_empty", license_allow_empty); 
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<List<Role>>();
            else
                Error = r.Error();
            // Null means a non-200 status, with Error holding the server's error.
            return null;
        }
    }
}
