using System.Net;

using Newtonsoft.Json.Linq;

using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

/// <summary>
/// Namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
/// </summary>
namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// Allow downling of the original attachments linked to an injournal.
    /// </summary>
    public class OriginalDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OriginalDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public OriginalDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Download original file
        /// </summary>
        /// <param name="file_id">File id</param>
        /// <param name="folder_id">Folder id</param>
        /// <returns></returns>
        public ResultByte Download(string file_id, string folder_id = "")
        {
            // file_id is not validated, and folder_id is always sent, even when empty.
            Url url = new Url(connection.Auth.host + "storage/originals/" + file_id);
            url.Add("folder_id", folder_id);
            // The download happens before resetError, so the order still leaves Error describing
            // only this call.
            ResultByte result = connection.Download("GET", url.ToUri());
            resetError();
            // On success the raw ResultByte is returned so the caller gets the bytes along with
            // the status.
            if (result.status == HttpStatusCode.OK) return result;
            Error = result.Error();
            return null;
        }
    }
}
