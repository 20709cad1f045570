/*
 * Sends a JSON payload by PUTting a Message to plugins/messages, addressed to a folder, to one
 * user or to a list of users. Each overload fills a different set of Message fields and then makes
 * the same request. Only 204 No Content counts as success; any other status leaves result.Error()
 * in Error. The transport type defaults to "websocket", and the list overload appends ".users" to
 * it.
 */
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Communication;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Communication
{
    public class MessageDAO : IDAO
    {
        public MessageDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// Send a message to the folder folder.
        /// </summary>
        /// <param name="data">Message</param>
        /// <returns>True if success</returns>
        public bool Send(Folder folder, JObject data, string transport_type = "websocket")
        {
            // A null folder returns false with no request and without calling resetError.
            if (folder == null)
            {
                return false;
            }

            Message message = new();
            // The folder's license_id is sent along with its id; the user-addressed overloads set
            // neither field.
            message.folder_id = folder.id;
            message.license_id = folder.license_id;
            message.transport_type = transport_type;
            message.data = data;

            Url url = new(connection.Auth.host + "plugins/messages");

            resetError();

            var result = this.connection.Query("PUT", url.ToUri(), message);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }

        /// <summary>
        /// Send a message to the user 'user'.
        /// </summary>
        /// <param name="data">Message</param>
        /// <returns>True if success</returns>
        public bool Send(User user, JObject data, string transport_type = "websocket")
        {
            if (user == null)
            {
                return false;
            }

            // Only user_id is set here, so the folder and user_list fields keep their defaults.
            Message message = new();
            message.user_id = user.id;
            message.transport_type = transport_type;
            message.data = data;

            Url url = new(connection.Auth.host + "plugins/messages");

            resetError();

            var result = this.connection.Query("PUT", url.ToUri(), message);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }

        /// <summary>
        /// Send a message to every user in the list.
        /// </summary>
        /// <param name="data">Message</param>
        /// <returns>True if success</returns>
        public bool Send(List<User> users, JObject data, string transport_type = "websocket")
        {
            // A null list counts as failure, but an empty list returns true without sending
            // anything.
            if (users == null)
            {
                return false;
            }

            if (users.Count == 0)
            {
                return true;
            }

            // The list overload marks its transport with a suffix, so the default "websocket"
            // becomes "websocket.users".
            transport_type += ".users";

            List<string> list = new();

            // Only the ids are sent. Every entry must be non-null, because users[i].id is read for
            // each index and a null entry would throw NullReferenceException.
            for (int i = 0; i < users.Count; i++)
            {
                list.Add(users[i].id);
            }

            Message message = new();
            message.user_list = list;
            message.transport_type = transport_type;
            message.data = data;

            Url url = new(connection.Auth.host + "plugins/messages");

            resetError();

            var result = this.connection.Query("PUT", url.ToUri(), message);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }
    }
}
