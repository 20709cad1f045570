/*
 * Moves files to and from "storage/resources". Download fetches one resource's bytes through
 * connection.Download and wraps them in a FileData. Upload posts a list of FileData through
 * connection.Upload and gets back a list of Resource. Both clear Error first and set it on an
 * unexpected status.
 */
using System;
using System.Collections.Generic;
using PrineRex.OM;
using Newtonsoft.Json.Linq;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    public class ResourceDAO : IDAO
    {
        public ResourceDAO(Connection connection) : base(connection) { }
        public FileData Download(string resource_id, string keyword = "")
        {
            Url url = new Url(connection.Auth.host + "storage/resources/" + resource_id);
            // The keyword is added only when non-empty, so the default call sends a bare resource
            // URL.
            if (!String.IsNullOrEmpty(keyword)) url.Add("keyword", keyword);

            resetError();
            ResultByte res = connection.Download("GET", url.ToUri());
            // Any status other than 200 is a failure, so the FileData is built only from a
            // successful response.
            if (res.status != System.Net.HttpStatusCode.OK)
            {
                this.Error = res.Error();
                return null;
            }
            return new FileData(res);
        }

        public List<Resource> Upload(List<FileData> files, string license_id = "", string folder_id = "")
        {
            // This dictionary stays empty; it is handed to Upload as is.
            IDictionary<string, string> headers = new Dictionary<string, string>();
            Url url = new Url(connection.Auth.host + "storage/resources");
            // The license and folder parameters are optional and are omitted when empty.
            if (!String.IsNullOrEmpty(license_id)) {
                url.Add("license_id", license_id);
            }
            if (!String.IsNullOrEmpty(folder_id)) {
                url.Add("folder_id", folder_id);
            }

            resetError();
            Result res = connection.Upload("POST", url.ToUri(), files, headers);
            // Success is 201 Created only.
            if (res.status == System.Net.HttpStatusCode.Created)
            {
                return res.Value<List<Resource>>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
    }
}
