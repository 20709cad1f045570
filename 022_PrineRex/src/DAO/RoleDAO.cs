/*
 * Reads roles, one by id from "roles/{id}" or a filtered page from "roles". Both methods clear
 * Error, send a GET and return null with Error set on any status but 200.
 */
using System;
using System.Collections.Generic;
using PrineRex.OM;
using Newtonsoft.Json.Linq;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    /// <summary>
    /// Permet de gérer les profils utilisateurs
    /// </summary>
    public class RoleDAO : IDAO
    {
        public RoleDAO(Connection connection) : base(connection) { }
        public Role Get(string role_id)
        {
            // An empty id returns null with no request and Error untouched.
            if (String.IsNullOrEmpty(role_id)) return null;
            Url url = new Url(connection.Auth.host + "roles/" + role_id);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<Role>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// Every parameter is added to the query, including empty strings and both flags, which
        /// default to false. For example, List("L1", "", "", 0, 20) still sends user_id, group_id,
        /// application_id, q and sort as empty values alongside user_include_groups_role=false and
        /// license_allow_empty=false.
        /// </summary>
        public List<Role> List(string license_id, string user_id, string application_id, int page, int per_page, string q = "", string sort = "", string group_id = "", bool user_include_groups_role = false, bool license_allow_empty = false)
        {
            Url url = new Url(connection.Auth.host + "roles");
            url.Add("license_id", license_id);
            url.Add("user_id", user_id);
            url.Add("group_id", group_id);
            url.Add("application_id", application_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            // These are passed as bool, so their text form in the query is decided by Url.Add.
            url.Add("user_include_groups_role", user_include_groups_role);
            url.Add("license_allow_empty", license_allow_empty);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<List<Role>>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
    }
}
