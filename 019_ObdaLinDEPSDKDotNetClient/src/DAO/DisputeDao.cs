using System.Collections.Generic;
using System.Text;
using System.Net;


using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// Dispute DAO
    /// </summary>
    public class DisputeDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisputeDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public DisputeDAO(Connection connection) : base(connection)
        { }

        /// <summary>
        /// Lists the history of the dispute file.
        /// </summary>
        /// <param name="folder_id">The folder unique identifier.</param>
        /// <param name="page">The number of page.</param>
        /// <param name="per_page">The number of record per page.</param>
        /// <returns></returns>
        public List<Dispute> ListHistory(string folder_id, int page, int per_page)
        {
            // This method never calls resetError, so after a successful call Error can still hold
            // an earlier failure.
            Url url = new Url(connection, "disputes/documents");
            url.Add("folder_id", folder_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            // The type is fixed to "client" for every history request.
            url.Add("type", "client");

            Result result = connection.Query("GET", url.ToUri());
            if (result.status == HttpStatusCode.OK)
            {
                // Items are read as raw JSON and mapped field by field, with "" as the default for
                // each missing string.
                List<JObject> list = result.Value<List<JObject>>();
                List<Dispute> data = new List<Dispute>();
                for (int i = 0; i < list.Count; i++)
                {
                    Dispute dispute = new Dispute();
                    dispute.name = JTools.GetString(list[i], "document_name", "");
                    dispute.batch_id = JTools.GetString(list[i], "batch_id", "");
                    dispute.folder_id = JTools.GetString(list[i], "folder_id", "");
                    // Dotted paths reach into nested objects, for example
                    // document_metadata.stamp.status.
                    dispute.status = JTools.GetString(list[i], "document_metadata.stamp.status", "");
                    dispute.comments = JTools.GetList<string>(list[i], "document_metadata.stamp.comments");
                    data.Add(dispute);
                }
                return data;
            }
            Error = result.Error();
            return null;
        }
    }
}
