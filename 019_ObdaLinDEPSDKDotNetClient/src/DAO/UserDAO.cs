/*
 * Reads, creates and updates users, and links or unlinks them to roles and folders, against the
 * users resource. Lookups are by id, by username within a license, or as a filtered page. Create
 * POSTs a User and Update PUTs arbitrary JSON. The public Add and Remove overloads all go through
 * two protected helpers, linkRole and linkFolder, which PUT a small JObject to users/{id} with
 * flags choosing link or unlink. Every request starts with resetError and, on an unexpected
 * status, stores r.Error() in Error before returning null or false.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// 
    /// </summary>
    public class UserDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public UserDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get a specific user based on his id
        /// </summary>
        /// <param name="user_id">user guid</param>
        /// <returns></returns>
        public User Get(string user_id)
        {
            // An empty id returns null without a request and without resetting Error.
            if(string.IsNullOrEmpty(user_id))
            {
                return null;
            }
            // string.Format yields the same host-prefixed path as the interpolated URLs elsewhere.
            Url url = new Url(string.Format("{0}users/{1}", this.connection.Auth.host, user_id));
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<User>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// Get a specific user basd on his username
        /// </summary>
        /// <param name="license_id">Licence from which the user belongs</param>
        /// <param name="username">User username</param>
        /// <returns>user or null if not found</returns>
        public User Get(string license_id, string username)
        {
            // Error is reset before anything else. username must be non-null whenever the request
            // succeeds, because it is upper-cased below.
            resetError();
            List<User> users = null;
            Url url = new Url(string.Format("{0}users", this.connection.Auth.host));
            // Only page 0, with at most 10 users sorted by username, is requested, and the exact
            // name is then chosen locally. A user who is not among those 10 returned is not found.
            url.Add("license_id", license_id)
                .Add("page", 0)
                .Add("per_page", 10)
                .Add("q_username", username + "%")
                .Add("sort", "username");

            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                users = r.Value<List<User>>();
            else
                Error = r.Error();

            // null comes back both when the request failed, which sets Error, and when no returned
            // user matches, so Error tells the two apart.
            if (users != null)
            {
                // The match ignores case: both sides are upper-cased with the invariant culture
                // and compared with CompareTo. For example, "ann" and "Ann" both become "ANN" and
                // match.
                username = username.ToUpperInvariant();
                for (int i = 0; i < users.Count; i++)
                {
                    User user = users[i];
                    if (user.username.ToUpperInvariant().CompareTo(username) == 0)
                        return user;
                }
            }
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public User Create(User user)
        {
            // user is serialized as the POST body, and 201 Created is the only success.
            Url url = new Url(string.Format("{0}users", this.connection.Auth.host));

            resetError();
            Result r = connection.Query("POST", url.ToUri(), user);
            if (r.status == HttpStatusCode.Created)
                return r.Value<User>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="license_id"></param>
        /// <param name="folder_id"></param>
        /// <param name="page"></param>
        /// <param name="per_page"></param>
        /// <param name="q"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public List<User> List(string license_id, string folder_id, int page, int per_page, string q = "", string sort = "", string group_id = "", bool? is_notified = null)
        {
            Url url = new Url($"{this.connection.Auth.host}users");
            // All string filters go through Url.Add whether empty or not.
            url.Add("license_id", license_id)
                .Add("folder_id", folder_id)
                .Add("group_id", group_id)
                .Add("page", page)
                .Add("per_page", per_page )
                .Add("q", q)
                .Add("sort", sort);
            // is_notified is added only when it has a value, so null leaves it out of the query.
            if(is_notified.HasValue) url.Add("is_notified", is_notified.Value);

            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<List<User>>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <param name="role"></param>
        /// <param name="is_link"></param>
        /// <returns></returns>
        protected bool linkRole(User user, Role role, bool is_link)
        {
            // Both user and role must be non-null. Otherwise false is returned without a request,
            // and Error keeps its previous value.
            if(user == null)
            {
                return false; 
            }
            if (role == null)
            {
                return false;
            }

            // The body names the role and an is_link flag: true links and false unlinks, through
            // the same users/{id} PUT.
            JObject data = new JObject();
            data.Add("role_id", role.id);
            data.Add("is_link", is_link );
            Url url = new Url($"{this.connection.Auth.host}users/{user.id}");
            
            resetError();
            Result r = connection.Query("PUT", url.ToUri(), data);
            // Both 201 Created and 204 NoContent count as success here, while Update accepts only
            // 204.
            if (r.status == HttpStatusCode.Created || r.status == HttpStatusCode.NoContent )
                return true;
            else
                Error = r.Error();
            return false;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <param name="folder"></param>
        /// <param name="is_access"></param>
        /// <param name="is_notified"></param>
        /// <returns></returns>
        protected bool linkFolder(User user, Folder folder, bool is_access, bool is_notified )
        {
            if(user == null)
            {
                return false;
            }
            if (folder == null)
            {
                return false;
            }

            // This is the same users/{id} PUT as linkRole but with a folder body. The user id is
            // sent both in the path and in the body.
            JObject data = new JObject();
            data.Add("user_id", user.id);
            data.Add("folder_id", folder.id);
            data.Add("is_access", is_access);
            data.Add("is_notified", is_notified);

            Url url = new Url($"{this.connection.Auth.host}users/{user.id}");
            resetError();
            Result r = connection.Query("PUT", url.ToUri(), data);
            if (r.status == HttpStatusCode.Created || r.status == HttpStatusCode.NoContent )
                return true;
            else
                Error = r.Error();
            return false;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <param name="role"></param>
        /// <returns></returns>
        public bool Add(User user, Role role)
        {
            return linkRole(user, role, true);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <param name="role"></param>
        /// <returns></returns>
        public bool Remove(User user, Role role)
        {
            return linkRole(user, role, false);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <param name="folder"></param>
        /// <param name="is_notified"></param>
        /// <returns></returns>
        public bool Add(User user, Folder folder, bool is_notified = true)
        {
            // Linking always sets is_access to true, and notification defaults to on unless the
            // caller passes false.
            return linkFolder(user, folder, true, is_notified);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <param name="folder"></param>
        /// <returns></returns>
        public bool Remove(User user, Folder folder)
        {
            // Unlinking sends false for both is_access and is_notified.
            return linkFolder(user, folder, false, false);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Update(string user_id, JObject data)
        {
            // data is sent as given, and only 204 NoContent counts as success.
            Url url = new Url($"{this.connection.Auth.host}users/{user_id}");
            
            resetError();
            Result r = connection.Query("PUT", url.ToUri(), data);
            if (r.status == HttpStatusCode.NoContent)
                return true;
            else
                Error = r.Error();
            return false;
        }
    }
}
