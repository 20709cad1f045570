/*
 * Wraps the groups endpoints on the connection's auth host: fetching a group by id or by name,
 * creating one, and linking a user, folder or role to a group. Before each request the inherited
 * Error is cleared, then one request goes through the shared connection, and an unexpected status
 * stores result.Error() and yields null or false. The three public Link overloads only check their
 * entity for null and pass its key name and id to the protected Link, which builds the JSON body
 * and sends a PUT to the group's URL.
 */
using System;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;

namespace PrineRex.DAO
{
    public class GroupDAO: IDAO 
    {
        public GroupDAO(Connection connection) : base(connection) { }

        public Group Get(string group_id)
        {
            // A null or empty id returns null before resetError runs, so an Error left by an
            // earlier call is still set.
            if (String.IsNullOrEmpty(group_id)) return null;

            // build URL
            Url _url = new Url(connection.Auth.host + "groups/" + group_id);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Group>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        public Group Get(string license_id, string name)
        {
            if (String.IsNullOrEmpty(name)) return null;

            // build URL
            Url _url = new Url(connection.Auth.host + "groups/name/" + name + "/");

            // resetError
            resetError();

            // The name goes into the path and license_id becomes a query parameter only when
            // non-empty; e.g. name Sales with no license gives groups/name/Sales/.
            if (!String.IsNullOrEmpty(license_id))
            {
                _url.Add("license_id", license_id);
            }

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Group>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Create a group
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public Group Create(Group group)
        {
            // if no group exit
            if (group == null) return null;

            Url _url = new Url(connection.Auth.host + "groups");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", _url.ToUri(), group);

            // Define if creation is successfuly done
            if (result.status == HttpStatusCode.Created)
            {
                return result.Value<Group>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        public bool Link(Group group, User user, bool is_group)
        {
            if (user == null) return false;
            return Link(group, "user_id", user.id, is_group);
        }

        public bool Link(Group group, Folder folder, bool is_group)
        {
            if (folder == null) return false;
            return Link(group, "folder_id", folder.id, is_group);
        }

        public bool Link(Group group, Role role, bool is_group)
        {
            if (role == null) return false;
            return Link(group, "role_id", role.id, is_group);
        }

        /// <summary>
        /// The body holds is_group, group_id and one key named by entityName; e.g. a folder with id
        /// f1 adds folder_id set to f1. Only 204 No Content counts as success.
        /// </summary>
        protected bool Link(Group group, string entityName, string entity_id, bool is_group)
        {
            if (group == null) return false;
            // A missing group, key name or entity id returns false with no request and without
            // clearing Error.
            if ( String.IsNullOrEmpty(entity_id) || String.IsNullOrEmpty(entityName) ) return false;

            JObject data = new JObject();
            data.Add("is_group", is_group );
            data.Add("group_id", group.id);
            data.Add(entityName, entity_id);

            Url _url = new Url(connection.Auth.host + "groups/" + group.id);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("PUT", _url.ToUri(), data);

            // Define if link is successfuly done
            if (result.status == HttpStatusCode.NoContent )
            {
                return true;
            }

            // Save the error
            Error = result.Error();
            return false;
        }
    }
}
