/*
 * Wraps the group endpoints: fetch by id or by name, creation, and linking a group to a user,
 * folder or role. The three public Link overloads only choose the body field name for their entity
 * and delegate to the protected Link, which builds the JSON body and issues the PUT. Each request
 * clears Error first and sets it from the result when the status is not the expected one.
 */
using System;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// The class to work on group DB
    /// </summary>
    public class GroupDAO : IDAO
    {
        public GroupDAO(Connection connection) : base(connection) { }

        public Group Get(string group_id)
        {
            if (String.IsNullOrEmpty(group_id))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "groups/" + group_id);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Group>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// The name goes into the path as groups/name/{name}/. license_id is added as a query
        /// parameter only when it is non-empty, so an empty license_id sends no license parameter
        /// at all. Error is cleared before that parameter is added; the order has no effect on the
        /// request.
        /// </summary>
        public Group Get(String license_id, String name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "groups/name/" + name + "/");

            this.resetError();

            if (!String.IsNullOrEmpty(license_id))
            {
                url.Add("license_id", license_id);
            }

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Group>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <returns>Group instance is returned with id value populated</returns>
        public Group Create(Group group)
        {
            // A null group returns null without a request and leaves Error as it was. Otherwise
            // the result is the Group deserialized from the 201 Created response.
            if (group == null)
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "groups");

            this.resetError();

            Result result = this.connection.Query("POST", url.ToUri(), group);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<Group>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Each overload maps its entity to a body field name: user_id here, folder_id and role_id
        /// below. A null entity returns false before the protected Link runs.
        /// </summary>
        public Boolean Link(Group group, User user, Boolean is_group)
        {
            if (user == null)
            {
                return false;
            }

            return this.Link(group, "user_id", user.id, is_group);
        }

        public Boolean Link(Group group, Folder folder, Boolean is_group)
        {
            if (folder == null)
            {
                return false;
            }

            return this.Link(group, "folder_id", folder.id, is_group);
        }

        public Boolean Link(Group group, Role role, Boolean is_group)
        {
            if (role == null)
            {
                return false;
            }

            return this.Link(group, "role_id", role.id, is_group);
        }

        /// <summary>
        /// For Link(g, u, false) this builds {"is_group": false, "group_id": g.id, "user_id": u.id}
        /// and PUTs it to groups/{group.id}; 204 No Content means success. A null group, or an
        /// empty entity id or field name, returns false with no request and leaves Error as it was.
        /// </summary>
        protected Boolean Link(Group group, String entityName, String entity_id, Boolean is_group)
        {
            if (group == null)
            {
                return false;
            }

            if (String.IsNullOrEmpty(entity_id) || String.IsNullOrEmpty(entityName))
            {
                return false;
            }

            JObject data = new JObject();

            data.Add("is_group", is_group);
            data.Add("group_id", group.id);
            data.Add(entityName, entity_id);

            Url url = new Url(this.connection.Auth.host + "groups/" + group.id);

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
