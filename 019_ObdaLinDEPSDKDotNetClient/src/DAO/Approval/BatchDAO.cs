/*
 * Looks up an approval batch for a folder and user with a GET on plugins/approvals/batches,
 * passing folder_id, username and the create flag through url.Add. A 200 OK response is returned
 * as an OM.Batch; any other status stores result.Error() in Error and yields null.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Approval;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval
{
    /// <summary>
    /// Manages batches
    /// </summary>
    public class BatchDAO : IDAO
    {
        public BatchDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get a batch
        /// </summary>
        /// <param name="folder_id">Folder id</param>
        /// <param name="username">User name</param>
        /// <param name="create">Create a new batch if true</param>
        /// <returns>Batch</returns>
        public OM.Batch Get(string folder_id, string username, bool create = false)
        {
            // A null or empty folder_id returns null before resetError and before any request, so
            // Error from an earlier call stays as it was.
            if (string.IsNullOrEmpty(folder_id))
            {
                return null;
            }

            Url url = new(connection.Auth.host + "plugins/approvals/batches");
            url.Add("folder_id", folder_id);
            url.Add("username", username);
            url.Add("create", create);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<OM.Batch>();
            }

            Error = result.Error();

            return null;
        }
    }
}
