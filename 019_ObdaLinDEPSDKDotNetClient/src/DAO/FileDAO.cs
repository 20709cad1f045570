/*
 * Wraps the REST endpoints for files: lookup by id or by name, listing, counting, downloading as
 * bytes or Base64, uploading as multipart or Base64 JSON, deletion and partial update. Each method
 * builds a URL on connection.Auth.host, adds query parameters, clears Error, sends one request
 * through the Connection and maps the expected status to a result. Any other status stores
 * result.Error() and returns null, false, 0 or an empty string. Several methods delegate to
 * others: name lookup goes through List, DownloadBytes through Download, and single-file Upload
 * through the multi-file Upload.
 */
using System;
using System.Collections.Generic;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// The class to work on file DB
    /// </summary>
    public class FileDAO : IDAO
    {
        public FileDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// Returns null without a request when file_id is null or empty. Otherwise it fetches
        /// files/{file_id} with the thumbnail flag as a query parameter and deserializes a File
        /// only on 200 OK.
        /// </summary>
        public File Get(String file_id, Boolean thumbnail = false)
        {
            if (String.IsNullOrEmpty(file_id))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "files/" + file_id);
            url.Add("thumbnail", thumbnail);

            // Error is cleared before each request, so after the call Error is non-null only when
            // this request failed. The early return above skips this step, so an earlier Error
            // survives it.
            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<File>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Looks a file up by name inside a batch. It asks List for page 1 with one row per page, q
        /// set to the name and sorted by name. The row is accepted only if its name equals the
        /// argument ignoring case, e.g. "Report.xml" matches a returned "REPORT.XML". Since only
        /// one row is fetched, a first row with any other name gives null. The xml flag is passed
        /// as true and allow_deleted as false.
        /// </summary>
        public File Get(String batch_id, String name, Boolean thumbnail = false)
        {
            if (String.IsNullOrEmpty(batch_id))
            {
                return null;
            }

            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            List<File> files = this.List(batch_id, 1, 1, name, "name", true, thumbnail, false);

            if (files != null)
            {
                // Both sides are uppercased with the invariant culture, so the comparison ignores
                // case the same way under any current culture.
                name = name.ToUpperInvariant();

                for (Int32 n = 0; n < files.Count; n++)
                {
                    File file = files[n];

                    if (file.name.ToUpperInvariant().CompareTo(name) == 0)
                    {
                        return file;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Lists files
        /// </summary>
        /// <param name="batch_id">Batch ID</param>
        /// <param name="page">Pagination parameter: page</param>
        /// <param name="per_page">Pagination parameter: lines per pages</param>
        /// <param name="q">Search parameter (empty: get all)</param>
        /// <param name="sort">Sort field</param>
        /// <param name="xml">True: only xml files are listed</param>
        /// <param name="thumbnail">True: output include file thumbnail</param>
        /// <param name="allow_deleted">True: deleted files are listed too</param>
        /// <returns>List of files</returns>
        public List<File> List(string batch_id, int page, int per_page, string q = "", string sort = "", Boolean xml = true, Boolean thumbnail = false, bool allow_deleted = false)
        {
            // Every argument is sent as a query parameter on files, empty defaults included. A
            // null return means the request failed with Error set, which is different from an
            // empty list.
            Url url = new Url(this.connection.Auth.host + "files");

            url.Add("batch_id", batch_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("xml", xml);
            url.Add("thumbnail", thumbnail);
            url.Add("allow_deleted", allow_deleted);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<File>>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Returns the count field of the Count object read from files/count. A real zero, a failed
        /// request and a null body all return 0, so callers must check Error to tell them apart.
        /// </summary>
        public Int32 Count(string batch_id, string q = "", Boolean xml = true)
        {
            Url url = new Url(this.connection.Auth.host + "files/count");

            url.Add("batch_id", batch_id);
            url.Add("q", q);
            url.Add("xml", xml);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                Count  count = result.Value<Count>();

                if (count != null)
                {
                    return count.count;
                }
            }
            else
            {
                this.Error = result.Error();
            }

            return 0;
        }

        /// <summary>
        /// Fetches the raw content of files/{file_id} through Connection.Download and returns the
        /// whole ResultByte on 200 OK, or null otherwise. Error is cleared after the request
        /// returns, and the assignment below is what it holds when the status is not OK.
        /// </summary>
        public ResultByte Download(String file_id)
        {
            Url url = new Url(this.connection.Auth.host + "files/" + file_id);

            ResultByte result = this.connection.Download("GET", url.ToUri(), null);
            this.resetError();

            if (result.status != System.Net.HttpStatusCode.OK)
            {
                this.Error = result.Error();
                return null;
            }

            return result;
        }

        /// <summary>
        /// Unwraps Download, returning the byte array on success. When Download failed it returns
        /// null, and Error has already been set by Download.
        /// </summary>
        public Byte[] DownloadBytes(String file_id)
        {
            ResultByte result = this.Download(file_id);

            if (result != null)
            {
                return result.Value();
            }

            return null;
        }

        /// <summary>
        /// Requests files/base64/{file_id} as a Data64 object and returns its data string. On
        /// failure it returns an empty string rather than null, so callers should test Error or
        /// emptiness, not null.
        /// </summary>
        public String Download64(String file_id)
        {
            Url url = new Url(this.connection.Auth.host + "files/base64/" + file_id);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Data64>().data;
            }
            else
            {
                this.Error = result.Error();
                return "";
            }
        }

        /// <summary>
        /// Posts all given files in one multipart request, with batch_id as a form field. Only 201
        /// Created counts as success and yields the UploadResult; any other status sets Error and
        /// returns null.
        /// </summary>
        public UploadResult Upload(String batch_id, List<FileData> files)
        {
            IDictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("batch_id", batch_id);

            Url url = new Url(this.connection.Auth.host + "files");
            this.resetError();

            Result result = this.connection.Upload("POST", url.ToUri(), files, fields);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                // form upload!
                return result.Value<UploadResult>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Upload a file with multipart/form-data method.
        /// </summary>
        public UploadResult.FileResult Upload(String batch_id, FileData file)
        {
            // Wraps the single file in a one-element list so it goes through the multi-file
            // Upload. The first entry of that result is this file's outcome. Null is returned when
            // the upload failed or produced no entries.
            List<FileData> files = new List<FileData>();
            files.Add(file);

            List<UploadResult.FileResult> result = this.Upload(batch_id, files);

            if ((result != null) && (result.Count > 0))
            {
                return result[0];
            }

            return null;
        }

        /// <summary>
        /// Sends the content inline as JSON instead of multipart. The data is Base64-encoded and a
        /// checksum is computed over the raw bytes by FTools.ComputeHash; both are posted with name
        /// and batch_id to files/base64. Null data, an empty name or an empty batch_id return null
        /// before any request. Only 201 Created yields the stored File.
        /// </summary>
        public File Upload64(string batch_id, byte[] data, string name)
        {
            if (data == null)
            {
                return null;
            }

            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            if (String.IsNullOrEmpty(batch_id))
            {
                return null;
            }

            String base64 = Convert.ToBase64String(data);
            String hash = FTools.ComputeHash(data);

            JObject jdata = new JObject();
            jdata.Add(new JProperty("base64", base64));
            jdata.Add(new JProperty("checksum", hash));
            jdata.Add(new JProperty("name", name));
            jdata.Add(new JProperty("batch_id", batch_id));

            Url url = new Url(this.connection.Auth.host + "files/base64");

            this.resetError();

            Result result = this.connection.Query("POST", url.ToUri(), jdata);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<File>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Deletes files/{file_id}, treating only 204 No Content as success. Any other status, 200
        /// included, returns false with Error set.
        /// </summary>
        public Boolean Delete(String file_id)
        {
            Url url = new Url(this.connection.Auth.host + "files/" + file_id);

            this.resetError();

            Result result = this.connection.Query("DELETE", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = result.Error();
                return false;
            }
        }

        /// <summary>
        /// Sends data unchanged as the PUT body to files/{file_id}. Only 204 No Content returns
        /// true.
        /// </summary>
        public bool Update(string file_id, JObject data)
        {
            Url url = new Url(this.connection.Auth.host + "files/" + file_id);

            this.resetError();

            Result result = this.connection.Query("PUT", url.ToUri(), data);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = result.Error();
                return false;
            }
        }
    }
}
