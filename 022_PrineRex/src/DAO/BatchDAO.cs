using System;
using System.Collections.Generic;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;

namespace PrineRex.DAO
{
    /// <summary>
    /// Batch calls. Each call clears Error first and sets it again only on failure, so Error
    /// describes the last call alone.
    /// </summary>
    public class BatchDAO : IDAO
    {
        public BatchDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// Lists one page of batches. Returns null on any status other than 200 OK, with Error set.
        /// </summary>
        public List<PrineRex.OM.Batch> List(string folder_id, string journal_id, string custom_type, int page, int per_page, string q = "", string sort = "", int? action = null, int? performed = null, bool? is_ready = null, bool get_injournals=false, string license_id = "")
        {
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

            // The nullable filters are added to the query only when given, so null leaves the
            // filter out rather than sending a default.
            if (action != null)
            {
                url.Add("action", (int)action);
            }

            if (performed != null)
            {
                url.Add("performed", (int)performed);
            }

            if (is_ready != null)
            {
                url.Add("is_ready", (bool)is_ready);
            }

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", url.ToUri(), null);

            // Any status other than 200 OK, including other 2xx codes, is treated as failure.
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<List<Batch>>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Retrieve the count of batch candidate to the search
        /// </summary>
        /// <param name="folder_id"></param>
        /// <param name="journal_id"></param>
        /// <param name="q"></param>
        /// <param name="action"></param>
        /// <param name="performed"></param>
        /// <param name="is_ready"></param>
        /// <param name="get_injournals"></param>
        /// <param name="license_id"></param>
        /// <returns></returns>
        public int Count(string folder_id, string journal_id, string custom_type, string q, int? action = null, int? performed = null, bool? is_ready = null, bool get_injournals = false, string license_id = "")
        {
            // Takes the same filters as List but with no paging or sort.
            Url url = new Url(connection.Auth.host + "batches/count");
            url.Add("license_id", license_id);
            url.Add("folder_id", folder_id);
            url.Add("journal_id", journal_id);
            url.Add("q", q);
            url.Add("get_injournals", get_injournals);
            url.Add("custom_type", custom_type);

            if (action != null)
            {
                url.Add("action", (int)action);
            }

            if (performed != null)
            {
                url.Add("performed", (int)performed);
            }

            if (is_ready != null)
            {
                url.Add("is_ready", (bool)is_ready);
            }

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", url.ToUri(), null);

            // Returns 0 on failure and also on a 200 OK with no body. Check Error to tell a
            // failure from an empty result.
            if (result.status == HttpStatusCode.OK)
            {
                PrineRex.OM.Count count = result.Value<PrineRex.OM.Count>();
                if ( count != null)
                {
                    return count.count;
                }
            }
            else
            {
                // Save the error
                Error = result.Error();
            }
            return 0;
        }

        /// <summary>
        /// Returns null at once for a null or empty id, without clearing Error, so an earlier Error
        /// stays in place.
        /// </summary>
        public Batch Get(string batch_id, bool is_result = false, string output_type = "", bool allow_deleted=false)
        {
            // Batch_Id is require
            if (String.IsNullOrEmpty(batch_id)) return null;

            // URl
            Url _url = new Url(connection.Auth.host + "batches/" + batch_id);

            // Add the is_result if needed
            if (is_result)
            {
                // The is_result and allow_deleted flags are sent only when true, so the server
                // default applies otherwise.
                _url.Add("is_result", is_result);
            }

            // Add the AllowDeleted if needed
            if (allow_deleted )
            {
                _url.Add("allow_deleted", allow_deleted);
            }

            // Here we can override the output type
            if (!String.IsNullOrEmpty(output_type))
            {
                // output_type is sent only when given, overriding the server's default output.
                _url.Add("output_type", output_type);
            }

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Batch>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Create a new batch
        /// </summary>
        /// <param name="batch"></param>
        /// <returns></returns>
        public Batch Create(Batch batch)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "batches");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", _url.ToUri(), batch);

            // Define if creation is successfuly done
            if (result.status == HttpStatusCode.Created)
            {
                return result.Value<Batch>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Retreive the infos for a batch
        /// </summary>
        /// <param name="batch_id"></param>
        /// <returns></returns>
        public Batch.Info GetInfos(string batch_id)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "batches/infos/" + batch_id);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", _url.ToUri(), null);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Batch.Info>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Update the batch
        /// </summary>
        /// <param name="batch_id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Update(string batch_id, JObject data)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "batches/" + batch_id);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("PUT", _url.ToUri(), data);

            // Define if update is successfuly done
            if (result.status == HttpStatusCode.NoContent)
            {
                return true;
            }

            // Save the error
            Error = result.Error();
            return false;
        }

        /// <summary>
        /// Delete the batch and it's files or not...
        /// </summary>
        /// <param name="batch_id"></param>
        /// <returns></returns>
        public bool Delete(string batch_id, bool delete_content = true)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "batches/" + batch_id);
            _url.Add("delete_content", delete_content);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("DELETE", _url.ToUri(), null);

            // Define if deletion is successfuly done
            if (result.status == HttpStatusCode.NoContent)
            {
                return true;
            }

            // Save the error
            Error = result.Error();
            return false;
        }
    }
}
