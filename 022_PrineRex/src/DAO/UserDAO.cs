/*
 * Manages users over the "users" endpoints: get by id, find by exact username within a license,
 * list, create, update, and link or unlink roles and folders. Role and folder links are PUTs to
 * the user's own URL with a body describing the link. The public Add and Remove overloads only
 * choose the flags for them. Each request clears Error first and sets it on an unexpected status.
 */
using System;
using System.Collections.Generic;
using PrineRex.OM;
using Newtonsoft.Json.Linq;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    /// <summary>
    /// Permet de gérer les utilisateurs
    /// </summary>
    public class UserDAO : IDAO
    {
        public UserDAO(Connection connection) : base(connection) { }
        public User Get(string user_id)
        {
            // An empty id returns null with no request.
            if (String.IsNullOrEmpty(user_id)) return null;
            Url url = new Url(connection.Auth.host + "users/" + user_id);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<User>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// Finds a user by exact username using a prefix search on the server and an exact check on
        /// the client.
        /// </summary>
        public User Get(string license_id, string username)
        {
            // Cleared at the start, so a "not found" result leaves Error as resetError set it,
            // while a failed request fills it in. This lets callers tell the two apart.
            this.resetError();
            List<User> list = null;

            Url url = new Url(connection.Auth.host + "users");
            url.Add("license_id", license_id);
            url.Add("page", 0);
            url.Add("per_page", 10);
            // The "%" makes this a prefix search: "anna" sends "anna%" and may return "anna",
            // "Annabel" and others. Sorting by username with page 0 and 10 per page means only
            // those ten rows are checked below.
            url.Add("q_username", username + "%");
            url.Add("sort", "username");

            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                list = res.Value<List<User>>();
            }
            else
            {
                // On failure list stays null, so the method falls through to return null.
                this.Error = res.Error();
            }
            if (list != null)
            {
                username = username.ToUpperInvariant();
                for (int i = 0; i < list.Count; i++)
                {
                    User u = list[i];
                    // Both strings are uppercased with invariant rules, then compared with
                    // CompareTo, which uses the current culture. A result of 0 means equal: "Anna"
                    // matches a request for "anna", but "Annabel" does not.
                    if (u.username.ToUpperInvariant().CompareTo(username) == 0)
                    {
                        return u;
                    }
                }
            }
            return null;
        }
        public User Create(User user)
        {
            Url url = new Url(connection.Auth.host + "users");
            resetError();
            Result res = connection.Query("POST", url.ToUri(), user);
            if (res.status == System.Net.HttpStatusCode.Created)
            {
                return res.Value<User>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// The is_notified filter is sent only when it has a value; every other parameter is always
        /// added.
        /// </summary>
        public List<User> List(string license_id, string folder_id, int page, int per_page, string q = "", string sort = "", string group_id = "", bool? is_notified = null)
        {
            Url url = new Url(connection.Auth.host + "users");
            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);
            url.Add("group_id", group_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            if (is_notified.HasValue) url.Add("is_notified", is_notified.Value);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<List<User>>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// Both role links and unlinks go through this method as a PUT to "users/{user.id}" with
        /// role_id and is_link. Unlike Update, both 201 and 204 count as success. A null user or
        /// role returns false without a request and without clearing Error.
        /// </summary>
        protected bool linkRole(User user, Role role, bool is_link)
        {
            if (user == null) return false;
            if (role == null) return false;

            JObject data = new JObject();
            data.Add("role_id", role.id);
            data.Add("is_link", is_link);

            Url url = new Url(connection.Auth.host + "users/" + user.id);
            resetError();
            Result res = connection.Query("PUT", url.ToUri(), data);
            if (res.status == System.Net.HttpStatusCode.Created || res.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = res.Error();
                return false;
            }
        }
        /// <summary>
        /// The body repeats user_id next to folder_id and carries both flags; the same 201 or 204
        /// rule applies.
        /// </summary>
        protected bool linkFolder(User user, Folder folder, bool is_access, bool is_notified)
        {
            if (user == null) return false;
            if (folder == null) return false;

            JObject data = new JObject();
            data.Add("user_id", user.id);
            data.Add("folder_id", folder.id);
            data.Add("is_access", is_access);
            data.Add("is_notified", is_notified);

            Url url = new Url(connection.Auth.host + "users/" + user.id);
            resetError();
            Result res = connection.Query("PUT", url.ToUri(), data);
            if (res.status == System.Net.HttpStatusCode.Created || res.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = res.Error();
                return false;
            }
        }
        /// <summary>
        /// Links the role by sending is_link true.
        /// </summary>
        public bool Add(User user, Role role)
        {
            return this.linkRole(user, role, true);
        }
        /// <summary>
        /// Same request as Add with is_link false.
        /// </summary>
        public bool Remove(User user, Role role)
        {
            return this.linkRole(user, role, false);
        }
        /// <summary>
        /// Grants folder access; notification is on unless the caller passes false.
        /// </summary>
        public bool Add(User user, Folder folder, bool is_notified = true)
        {
            return this.linkFolder(user, folder, true, is_notified);
        }
        /// <summary>
        /// Sends is_access and is_notified both false, so notification is switched off together
        /// with access.
        /// </summary>
        public bool Remove(User user, Folder folder)
        {
            return this.linkFolder(user, folder, false, false);
        }
        /// <summary>
        /// A generic partial update; unlike the link methods, only 204 No Content counts as
        /// success.
        /// </summary>
        public bool Update(string user_id, JObject data)
        {
            Url url = new Url(connection.Auth.host + "users/" + user_id);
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
    }
}
