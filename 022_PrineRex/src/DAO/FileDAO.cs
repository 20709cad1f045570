using System;
using System.Collections.Generic;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Linq;

namespace PrineRex.DAO
{
    /// <summary>
    /// File calls. These include byte and base64 transfers and multipart upload.
    /// </summary>
    public class FileDAO : IDAO
    {
        public FileDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// Get the file with id
        /// </summary>
        /// <param name="file_id"></param>
        /// <param name="thumbnail"></param>
        /// <returns>File object</returns>
        public File Get(string file_id, bool thumbnail=false )
        {
            // file_id is required
            if ( String.IsNullOrEmpty(file_id)) return null;

            // build URL
            Url _url = new Url(connection.Auth.host + "files/" + file_id );
            // thumbnail is always sent, false by default.
            _url.Add("thumbnail", thumbnail);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<File>();
            }

            // Save the error
            Error = result.Error();
            return null;   
        }

        /// <summary>
        /// Get a file in batch with just name
        /// </summary>
        /// <param name="batch_id"></param>
        /// <param name="name"></param>
        /// <param name="thumbnail"></param>
        /// <returns></returns>
        public File Get(string batch_id, string name, bool thumbnail = false)
        {
            // batch_id & name are required
            if ( String.IsNullOrEmpty(batch_id) ) return null;
            if (String.IsNullOrEmpty(name)) return null;

            // now list the file find name..
            List<File> files = List(batch_id, 1, 1, name, "name", true, thumbnail);
            if (files != null)
            {
                name = name.ToUpperInvariant();
                for (int i = 0; i < files.Count; i++)
                {
                    File file = files[i];
                    // Invariant upper case on both sides, so "scan.PDF" matches "SCAN.pdf".
                    if (file.name.ToUpperInvariant().CompareTo(name) == 0)
                    {
                        return file;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get a list of file from a specific batch
        /// </summary>
        /// <param name="batch_id"></param>
        /// <param name="page"></param>
        /// <param name="per_page"></param>
        /// <param name="q"></param>
        /// <param name="sort"></param>
        /// <param name="thumbnail"></param>
        /// <returns></returns>
        public List<File> List(string batch_id, int page, int per_page, string q = "", string sort="", bool xml=true, bool thumbnail = false, bool allow_deleted=false)
        {
            // Parameters
            Url _url = new Url(connection.Auth.host + "files");
            _url.Add("batch_id", batch_id);
            _url.Add("page", page);
            _url.Add("per_page", per_page);
            _url.Add("q", q);
            _url.Add("sort", sort);
            _url.Add("xml", xml);
            _url.Add("thumbnail", thumbnail);
            _url.Add("allow_deleted", allow_deleted);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", _url.ToUri(), null);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<List<File>>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Count the file in batch
        /// </summary>
        /// <param name="batch_id"></param>
        /// <param name="q"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public int Count(string batch_id, string q="", bool xml=true)
        {
            // Parameters
            Url _url = new Url(connection.Auth.host + "files/count");
            _url.Add("batch_id", batch_id);
            _url.Add("q", q);
            _url.Add("xml", xml);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", _url.ToUri(), null);

            if (result.status == HttpStatusCode.OK)
            {
                Count count = result.Value<Count>();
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
        /// Retrieve the Bytes
        /// </summary>
        /// <param name="file_id"></param>
        /// <returns></returns>
        public ResultByte Download(string file_id)
        {
            // Build URL
            Url _url = new Url(connection.Auth.host + "files/" + file_id );

            // Execute the Event
            ResultByte result = connection.Download("GET", _url.ToUri(), null);

            // resetError
            resetError();

            if (result.status != HttpStatusCode.OK )
            {
                // Save the error
                Error = result.Error();
                return null;
            }
            return result;
        }

        /// <summary>
        /// Function to retrieve the bytes array of a file from his id
        /// </summary>
        /// <param name="file_id"></param>
        /// <returns>Byte[]</returns>
        public byte[] DownloadBytes(string file_id)
        {
            ResultByte result = Download(file_id);
            if (result != null)
            {
                // Null when the download failed; the cause is in Error.
                return result.Value();
            }
            return null;
        }

        /// <summary>
        /// Function do download the base64
        /// </summary>
        /// <param name="file_id"></param>
        /// <returns></returns>
        public string Download64(string file_id)
        {
            // Build URL
            Url _url = new Url(connection.Auth.host + "files/base64/" + file_id);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Data64>().data;
            }

            // Save the error
            Error = result.Error();
            return "";
        }

        /// <summary>
        /// Function to upload a multiple files into a batch
        /// </summary>
        /// <param name="Files"></param>
        /// <param name="batch_id"></param>
        /// <returns></returns>
        public UploadResult Upload(string batch_id, List<FileData> files)
        {
            // Create the batch_Id param
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("batch_id", batch_id);

            // build URL with the specific batch_id
            Url _url = new Url(connection.Auth.host + "files");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Upload("POST", _url.ToUri(), files, dic);

            // Define if upload is successfuly done
            if (result.status == HttpStatusCode.Created )
            {
                return result.Value<UploadResult>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Function to upload a single file into a specific batch.
        /// It's an encapuslation of Upload(string batch_id, List<FileData> files)
        /// </summary>
        /// <param name="batch_id"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public UploadResult.FileResult Upload(string batch_id, FileData file)
        {
            List<FileData> files = new List<FileData>();
            files.Add(file);
            List<UploadResult.FileResult> results = Upload(batch_id, files);
            if (results != null && results.Count > 0)
            {
                return results[0];
            }
            return null;
        }

        /// <summary>
        /// Upload a file as a base64
        /// </summary>
        /// <param name="batch_id"></param>
        /// <param name="data"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public File Upload64(string batch_id, byte[] data, string name)
        {
            // tests
            if (data == null) return null;
            if (String.IsNullOrEmpty(name)) return null;
            if (String.IsNullOrEmpty(batch_id)) return null;

            // Convert to base64 & compute Checksum
            string base64 = System.Convert.ToBase64String(data);
            // The checksum of the raw bytes goes alongside the base64 text so the receiving side
            // can compare the two.
            string checksum = FTools.ComputeHash(data);

            // Build DATA
            JObject d = new JObject();
            d.Add(new JProperty("base64", base64));
            d.Add(new JProperty("checksum", checksum));
            d.Add(new JProperty("name", name));
            d.Add(new JProperty("batch_id", batch_id));

            Url _url = new Url(connection.Auth.host + "files/base64");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", _url.ToUri(), d);

            // Define if upload is successfuly done
            if (result.status == HttpStatusCode.Created)
            {
                return result.Value<File>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Delete the file
        /// </summary>
        /// <param name="file_id"></param>
        /// <returns></returns>
        public bool Delete(string file_id)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "files/" + file_id);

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

        /// <summary>
        /// Update the file (name or order)
        /// </summary>
        /// <param name="file_id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Update(string file_id, JObject data)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "files/" + file_id);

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
    }
}
