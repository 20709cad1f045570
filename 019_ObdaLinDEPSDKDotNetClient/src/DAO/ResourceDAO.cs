/*
 * Moves files to and from the server's storage/resources endpoint. Download fetches one resource
 * through Connection.Download and wraps the response in FileData. Upload sends a list of FileData
 * through Connection.Upload and returns the Resource records from the response. Both clear the
 * error state first and, on an unexpected status, store r.Error() in Error and return null.
 */
using System.Collections.Generic;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// 
    /// </summary>
    public class ResourceDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public ResourceDAO(Connection connection) : base(connection)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="resource_id"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public FileData Download( string resource_id, string keyword = "" )
        {
            Url url = new Url($"{this.connection.Auth.host}storage/resources/{resource_id}");
            // keyword is added to the query only when it is non-empty.
            if (!string.IsNullOrEmpty(keyword)) url.Add("keyword", keyword);
            resetError();
            ResultByte r = connection.Download("GET", url.ToUri(), null);
            if (r.status != HttpStatusCode.OK)
            {
                Error = r.Error();
                return null;
            }
            // The whole response object is handed to the FileData constructor, so FileData reads
            // what it needs from r.
            return new FileData(r);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="files"></param>
        /// <param name="license_id"></param>
        /// <param name="folder_id"></param>
        /// <returns></returns>
        public List<Resource> Upload(List<FileData> files, string license_id = "", string folder_id = "")
        {
            // data stays empty. license_id and folder_id travel in the URL instead, each added
            // only when non-empty.
            IDictionary<string, string> data = new Dictionary<string, string>();

            Url url = new Url($"{this.connection.Auth.host}storage/resources");
            if (!string.IsNullOrEmpty(license_id)) url.Add("license_id", license_id);
            if (!string.IsNullOrEmpty(folder_id)) url.Add("folder_id", folder_id);

            resetError();
            Result r = connection.Upload("POST", url.ToUri(), files, data);
            // Success is 201 Created rather than 200, as for every POST in these DAOs.
            if (r.status == HttpStatusCode.Created)
                return r.Value<List<Resource>>();
            else
                Error = r.Error();
            return null;
        }
    }
}
