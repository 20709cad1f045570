/*
 * Lists, creates, updates and deletes tasks. Create and update turn the SetTask into a JSON object
 * with Newtonsoft before sending it. Failures store the server error in Error and return null or
 * false.
 */
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class TaskDAO : IDAO
    {
        public TaskDAO(Connection connection)
            : base(connection)
        {
        }

        public List<Task> List()
        {
            Url url = new Url(connection, "v1/tasks");

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Array<Task>();
            }

            Error = result.Error();
            return null;
        }

        public bool Delete(int id)
        {
            Url url = new Url(connection, "v1/tasks" + "/" + id);

            Result result = connection.Query("DELETE", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return true;
            }

            Error = result.Error();
            return false;
        }

        /// <summary>
        /// Only 201 Created counts as success here, unlike the OK checks elsewhere, so an OK reply
        /// to this POST returns null. The URL also ends with a trailing slash.
        /// </summary>
        public Task Create(SetTask task)
        {
            Url url = new Url(connection, "v1/tasks" + "/");

            JObject body = JObject.FromObject(task);

            Result result = connection.Query("POST", url.ToUri(), body);

            if (result.status == HttpStatusCode.Created)
            {
                return result.Data<Task>();
            }

            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Update targets the v2 tasks endpoint, while list, create and delete use v1. It expects
        /// OK and returns the task read from the response.
        /// </summary>
        public Task Update(int id, SetTask task)
        {
            Url url = new Url(connection, "v2/tasks" + "/" + id);

            JObject body = JObject.FromObject(task);

            Result result = connection.Query("PUT", url.ToUri(), body);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<Task>();
            }

            Error = result.Error();
            return null;

        }
    }
}
