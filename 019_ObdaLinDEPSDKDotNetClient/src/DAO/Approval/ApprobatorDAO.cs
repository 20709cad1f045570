/*
 * Reads and writes an approval user's settings at plugins/approvals/users/settings/{user_id}. Get
 * sends a GET and returns the body as an AApprobator only on 200 OK. Update sends the AApprobator
 * as the body of a PUT and treats only 204 No Content as success. Both call resetError before the
 * request; on any other status they store result.Error() in Error and return null or false.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Approval;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval
{
    /// <summary>
    /// Manages the definition of approbators
    /// </summary>
    public class ApprobatorDAO : IDAO
    {
        public ApprobatorDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get an approbator
        /// </summary>
        /// <param name="user_id">User id</param>
        /// <returns>Approbator</returns>
        public AApprobator Get(string user_id)
        {
            // A null or empty id returns null before any request, and before resetError, so Error
            // keeps its previous value.
            if (string.IsNullOrEmpty(user_id))
            {
                return null;
            }

            Url url = new(connection.Auth.host + "plugins/approvals/users/settings/" + user_id);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<AApprobator>();
            }

            Error = result.Error();

            return null;
        }

        /// <summary>
        /// Update an approbator
        /// </summary>
        /// <param name="user_id">User id</param>
        /// <param name="approbator">Approbator</param>
        /// <returns>True if successful</returns>
        public bool Update(string user_id, AApprobator approbator)
        {
            Url url = new(connection.Auth.host + "plugins/approvals/users/settings/" + user_id);

            resetError();
            var result = this.connection.Query("PUT", url.ToUri(), approbator);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }
    }
}
