using System;
using System.Collections.Generic;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;

namespace PrineRex.DAO
{
    /// <summary>
    /// Folder calls. Error is cleared before each request and holds only the latest failure.
    /// </summary>
    public class FolderDAO : IDAO
    {
        public FolderDAO(Connection connection) : base(connection) { }

        public Folder Get(string folder_id)
        {
            // Folder_Id is require
            if (String.IsNullOrEmpty(folder_id)) return null;

            // URl
            Url _url = new Url(connection.Auth.host + "folders/" + folder_id);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Folder>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Function to retrieve the folder with its name
        /// </summary>
        /// <param name="license_id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Folder Get(string license_id, string name)
        {
            // Name is require
            if (String.IsNullOrEmpty(name)) return null;

            // list folder like name
            List<Folder> folders = List(license_id, "", 0, 1, name + "%", "name");

            // Then list all folder 
            if (folders != null)
            {
                name = name.ToUpperInvariant();
                for (int i = 0; i < folders.Count; i++)
                {
                    Folder folder = folders[i];
                    // The candidate must equal the name exactly, case aside; a longer name that
                    // shares the prefix does not match.
                    if ( folder.name.ToUpperInvariant().CompareTo(name) == 0 )
                    {
                        return folder;
                    }
                }
            }
            // Null covers both no match and a failed list; Error is set only in the latter case.
            return null;
        }

        /// <summary>
        /// List the folder
        /// </summary>
        /// <param name="license_id"></param>
        /// <param name="user_id"></param>
        /// <param name="page"></param>
        /// <param name="per_page"></param>
        /// <param name="q"></param>
        /// <param name="sort"></param>
        /// <param name="get_count"></param>
        /// <returns></returns>
        public List<Folder> List(string license_id, string user_id, int page, int per_page, string q="", string sort="", string module_code="", string group_id="", bool get_count=false)
        {
            Url url = new Url(connection.Auth.host + "folders");
            url.Add("license_id", license_id);
            url.Add("user_id", user_id);
            url.Add("module_code", module_code);
            url.Add("group_id", group_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("get_count", get_count);

            // resetError
            resetError();


            // Execute the Query
            Result result = connection.Query("GET", url.ToUri(), null);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<List<Folder>>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Success is 201 Created only; the returned folder is the server's version.
        /// </summary>
        public Folder Create(Folder folder )
        {
            // URl
            Url _url = new Url(connection.Auth.host + "folders");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", _url.ToUri(), folder);

            // Define if creation is successfuly done
            if (result.status == HttpStatusCode.Created )
            {
                return result.Value<Folder>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Update the folder
        /// </summary>
        /// <param name="folder_id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Update(string folder_id, JObject data)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "folders/" + folder_id);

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
