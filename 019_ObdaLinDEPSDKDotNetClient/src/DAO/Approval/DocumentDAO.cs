using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Approval;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval
{
    /// <summary>
    /// Manages approval documents
    /// </summary>
    public class DocumentDAO : IDAO
    {
        public DocumentDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get a given approval document
        /// </summary>
        /// <param name="document_id">Document id</param>
        /// <returns>Approval document</returns>
        public Document Get(string document_id)
        {
            // An empty id returns null without a request.
            if (string.IsNullOrEmpty(document_id))
            {
                return null;
            }

            Url url = new(connection.Auth.host + "plugins/approvals/documents/" + document_id);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Document>();
            }

            Error = result.Error();

            return null;
        }

        /// <summary>
        /// List approval documents for the given batch
        /// </summary>
        /// <param name="batch_id">Batch id</param>
        /// <param name="page">Page</param>
        /// <param name="per_page">Number of item per page</param>
        /// <returns>List of approval documents</returns>
        public List<Document> List(string batch_id, int page, int per_page)
        {
            Url url = new(connection.Auth.host + "plugins/approvals/documents");
            url.Add("batch_id", batch_id);
            url.Add("page", page);
            url.Add("per_page", per_page);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<Document>>();
            }

            Error = result.Error();

            return null;
        }

        /// <summary>
        /// Create a new approval document
        /// </summary>
        /// <param name="file_id">File id</param>
        /// <param name="approval">Approval description</param>
        /// <returns>Approval document</returns>
        public Document Create(string file_id, AApproval approval)
        {
            // The approval is attached with a PUT to a file; on 204 No Content the document is
            // then read back using the same id.
            Url url = new(connection.Auth.host + "plugins/approvals/documents/approval/" + file_id);

            resetError();
            var result = this.connection.Query("PUT", url.ToUri(), approval);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                // Relies on the file id also being the document id. If this follow-up GET fails,
                // null is returned with that error in Error.
                return Get(file_id);
            }

            Error = result.Error();

            return null;
        }

        /// <summary>
        /// Delete an approval document
        /// </summary>
        /// <param name="document_id">Document id</param>
        /// <returns>True if success</returns>
        public bool Delete(string document_id)
        {
            // No empty-id check here, unlike Get.
            Url url = new(connection.Auth.host + "plugins/approvals/documents/" + document_id);

            resetError();
            var result = this.connection.Query("DELETE", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }
    }
}
