using System;
using System.Collections.Generic;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;

namespace PrineRex.DAO
{
    public class JournalDAO: IDAO
    {
        public JournalDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// An empty id returns null without any request.
        /// </summary>
        public Journal Get(string journal_id)
        {
            // Journal_Id is require
            if (String.IsNullOrEmpty(journal_id)) return null;

            // URl
            Url _url = new Url(connection.Auth.host + "journals/" + journal_id);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Journal>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Retrieve the journal with a specified name
        /// </summary>
        /// <param name="folder_id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Journal Get(string folder_id, string name)
        {
            // Name is require
            if (String.IsNullOrEmpty(name)) return null;

            // First We retrieve name like
            List<Journal> journals = List(folder_id, 0, 1, name + "%", "name");

            // after we check the name 
            if (journals != null)
            {
                name = name.ToUpperInvariant();
                for (int i = 0; i < journals.Count; i++)
                {
                    Journal folder = journals[i];
                    // Exact match on invariant upper case; "sales" matches "SALES" but not "SALES
                    // 2".
                    if (folder.name.ToUpperInvariant().CompareTo(name) == 0)
                    {
                        return folder;
                    }
                }
            }
            // Null for no match or for a failed list; only the latter sets Error.
            return null;
        }


        /// <summary>
        /// q and sort default to empty and are still added to the query.
        /// </summary>
        public List<Journal> List(string folder_id, int page, int per_page, string q = "", string sort = "")
        {
            Url url = new Url(connection.Auth.host + "journals");
            url.Add("folder_id", folder_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", url.ToUri(), null);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<List<Journal>>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Create a journal
        /// </summary>
        /// <param name="journal"></param>
        /// <returns></returns>
        public Journal Create(Journal journal)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "journals");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", _url.ToUri(), journal);

            // Define if creation is successfuly done
            if (result.status == HttpStatusCode.Created )
            {
                return result.Value<Journal>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Delete journal
        /// </summary>
        /// <param name="journal_id"></param>
        /// <returns></returns>
        public bool Delete(string journal_id)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "journals/" + journal_id);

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
        /// Update the journal
        /// </summary>
        /// <param name="journal_id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Update(string journal_id, JObject data)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "journals/" + journal_id);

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
