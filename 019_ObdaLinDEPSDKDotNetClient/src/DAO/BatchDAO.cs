using System;
using System.Collections.Generic;
using System.Net;

using Newtonsoft.Json.Linq;

using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// Encapsulates batches 
    /// </summary>
    /// <seealso cref="IDAO" />
    public class BatchDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BatchDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public BatchDAO(Connection connection) : base(connection)
        {
        }


        /// <summary>
        /// List Batches
        /// </summary>
        /// <param name="folder_id">Id of the folder containing the batches</param>
        /// <param name="journal_id">Journal Id</param>
        /// <param name="custom_type"></param>
        /// <param name="page">The page.</param>
        /// <param name="per_page">Number of results per page</param>
        /// <param name="q">Query</param>
        /// <param name="sort">Sort</param>
        /// <param name="action"></param>
        /// <param name="performed"></param>
        /// <param name="is_ready"></param>
        /// <param name="get_injournals"></param>
        /// <param name="license_id"></param>
        /// <param name="is_completed"></param>
        /// <returns></returns>
        public List<Batch> List(
            string folder_id, string journal_id, string custom_type, int page, int per_page,
            string q = "", string sort = "", int[] action = null, int[] performed = null,
            bool? is_ready = null, bool get_injournals = false, string license_id = "", bool? is_completed = null)
        {
            // String filters and get_injournals are always sent; the array and nullable filters
            // are added only when given.
            Url url = new Url(connection.Auth.host + "batches");
            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);
            url.Add("journal_id", journal_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("get_injournals", get_injournals);
            url.Add("custom_type", custom_type);
            // Arrays are flattened into one query value by arrayToString, so an empty array is
            // still sent as a filter.
            if (action != null) url.Add("action", arrayToString(action));
            if (performed != null) url.Add("performed", arrayToString(performed));
            if (is_ready.HasValue) url.Add("is_ready", is_ready.Value);
            // is_completed is sent only when set; null leaves batches unfiltered by completion.
            if (is_completed.HasValue) url.Add("is_completed", is_completed.Value);

            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // A null return means failure; check Error.
            if (result.status == HttpStatusCode.OK) return result.Value<List<Batch>>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Gets the number of batches associated with the folder specified by id.
        /// </summary>
        /// <param name="folder_id">Id of the folder containing the batches</param>
        /// <param name="journal_id">Journal Id</param>
        /// <param name="custom_type"></param>
        /// <param name="q">Query</param>
        /// <param name="action">Action</param>
        /// <param name="performed">When then batch has been performed</param>
        /// <param name="is_ready">Indicates if the batch is considered ready to be processed, otherwise processing is put on hold.</param>
        /// <param name="get_injournals">Indicates journal batches should be included.</param>
        /// <param name="license_id"></param>
        /// <returns></returns>
        public int Count(
            string folder_id, string journal_id, string custom_type, string q,
            int[] action = null, int[] performed = null, bool? is_ready = null, bool get_injournals = false, string license_id = "")
        {
            // The filters mirror List, minus paging, sort and is_completed, so the count can
            // differ from a List call that filters on completion.
            Url url = new Url(connection.Auth.host + "batches/count");
            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);
            url.Add("journal_id", journal_id);
            url.Add("q", q);
            url.Add("get_injournals", get_injournals);
            url.Add("custom_type", custom_type);
            if (action != null) url.Add("action", arrayToString(action));
            if (performed != null) url.Add("performed", arrayToString(performed));
            if (is_ready.HasValue) url.Add("is_ready", is_ready.Value);

            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // A 200 response with no body yields 0 without setting Error.
            if (result.status == HttpStatusCode.OK)
            {
                Count count = result.Value<Count>();
                if (count != null) return count.count;
            }
            else
                Error = result.Error();
            // A failure also returns 0, so check Error to tell a failure from an empty folder.
            return 0;
        }


        /// <summary>
        /// Get batch By ID
        /// </summary>
        /// <param name="batch_id">Batch Identifier</param>
        /// <param name="is_result">Indicates if the generated indimport result should be included in the batch container.</param>
        /// <param name="output_type">indimport result type</param>
        /// <param name="allow_deleted">allow to get deleted batch</param>
        /// <returns></returns>
        public Batch Get(string batch_id, bool is_result = false, string output_type = "", bool allow_deleted = false)
        {
            if (string.IsNullOrEmpty(batch_id)) return null;
            Url url = new Url(connection.Auth.host + "batches/" + batch_id);

            // Optional flags are added only when true or non-empty, keeping the query minimal for
            // plain reads.
            if (is_result) url.Add("is_result", is_result);
            if (allow_deleted) url.Add("allow_deleted", allow_deleted);
            if (!string.IsNullOrEmpty(output_type)) url.Add("output_type", output_type);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            if (result.status == HttpStatusCode.OK) return result.Value<Batch>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Create batch
        /// </summary>
        /// <param name="batch">Batch</param>
        /// <returns></returns>
        public Batch Create(Batch batch)
        {
            Url url = new Url(connection.Auth.host + "batches");
            resetError();

            Result result = connection.Query("POST", url.ToUri(), batch);
            // Only 201 counts as created.
            if (result.status == HttpStatusCode.Created) return result.Value<Batch>();
            Error = result.Error();

            return null;
        }


        /// <summary>
        /// Get Infos By ID batch
        /// </summary>
        /// <param name="batch_id">ID Batch</param>
        /// <returns></returns>
        public Batch.Info GetInfos(string batch_id)
        {
            // batch_id is not validated here, unlike Get.
            Url url = new Url(connection.Auth.host + "batches/infos/" + batch_id);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            if (result.status == HttpStatusCode.OK) return result.Value<Batch.Info>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Update only specified fields.
        /// </summary>
        /// <param name="batch_id"></param>
        /// <param name="data">Fields to update</param>
        /// <returns>True if succeed</returns>
        public bool Update(string batch_id, JObject data)
        {
            Url url = new Url(connection.Auth.host + "batches/" + batch_id);
            resetError();
            Result result = connection.Query("PUT", url.ToUri(), data);
            // A 204 means success; only the fields in data are changed.
            if (result.status == HttpStatusCode.NoContent) return true;
            Error = result.Error();
            return false;
        }


        /// <summary>
        /// Sets the ready flag of a batch.
        /// </summary>
        /// <param name="batchId"></param>
        /// <param name="isReady"></param>
        /// <returns></returns>
        public bool SetReady(string batchId, bool isReady = true)
        {
            // This sends a partial update carrying only is_ready, so no other batch field is
            // touched.
            return Update(batchId, new JObject()
            {
                { "is_ready", isReady }
            }
            );
        }


        /// <summary>
        /// Delete a batch.
        /// </summary>
        /// <param name="batch_id">The batch unique identifier.</param>
        /// <param name="delete_content">if set to <c>true</c> [delete content].</param>
        /// <returns>True if succeed</returns>
        public bool Delete(string batch_id, bool delete_content = true)
        {
            Url url = new Url(connection.Auth.host + "batches/" + batch_id);
            // delete_content is always sent, and it defaults to true, which removes the content
            // too.
            url.Add("delete_content", delete_content);
            resetError();
            Result result = connection.Query("DELETE", url.ToUri());
            // Only a 204 response counts as a deletion.
            if (result.status == HttpStatusCode.NoContent) return true;
            Error = result.Error();
            return false;
        }
    }
}
