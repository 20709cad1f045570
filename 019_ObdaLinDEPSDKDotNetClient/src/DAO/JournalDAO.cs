/*
 * Wraps the journal endpoints: fetch by id or by name within a folder, filtered listing, creation,
 * update and deletion. Each method composes a URL under connection.Auth.host, clears Error and
 * makes one call through Connection.Query. The expected status maps to a result: 200 OK for reads,
 * 201 Created for creation, and 204 No Content for update and delete. Any other status sets Error
 * and returns null or false.
 */
using System;
using System.Collections.Generic;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    public class JournalDAO : IDAO
    {
        public JournalDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// An empty journal_id returns null without a request. Otherwise the method GETs
        /// journals/{journal_id} and deserializes a Journal on 200 OK.
        /// </summary>
        public Journal Get(String journal_id)
        {
            if (String.IsNullOrEmpty(journal_id))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "journals/" + journal_id);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Journal>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Name lookup goes through List: page 0, one row, q set to the name plus "%", sorted by
        /// name. The single row is returned only when its name matches ignoring case, so any other
        /// name in that row gives null. folder_id is passed on without an emptiness check.
        /// </summary>
        public Journal Get(string folder_id, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            List<Journal> journals = this.List(folder_id, 0, 1, name + "%", "name");

            if (journals != null)
            {
                name = name.ToUpperInvariant();

                for (Int32 n = 0; n < journals.Count; n++)
                {
                    Journal journal = journals[n];

                    if (journal.name.ToUpperInvariant().CompareTo(name) == 0)
                    {
                        return journal;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// folder_id is sent with the paging, search and sort values as query parameters, even when
        /// they are empty. A null return means the request failed.
        /// </summary>
        public List<Journal> List(string folder_id, int page, int per_page, string q = "", string sort = "")
        {
            Url url = new Url(this.connection.Auth.host + "journals");
            url.Add("folder_id", folder_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<Journal>>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Posts the Journal as the body with no null check. It returns the Journal deserialized
        /// from the 201 Created response.
        /// </summary>
        public Journal Create(Journal journal)
        {
            Url url = new Url(this.connection.Auth.host + "journals");

            this.resetError();

            Result result = this.connection.Query("POST", url.ToUri(), journal);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<Journal>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// journal_id is appended to the path without an emptiness check. Only 204 No Content
        /// returns true; any other status sets Error.
        /// </summary>
        public Boolean Delete(String journal_id)
        {
            Url url = new Url(this.connection.Auth.host + "journals/" + journal_id);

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
        /// The JObject is sent as the PUT body to journals/{journal_id}. As with Delete, only 204
        /// No Content means success.
        /// </summary>
        public Boolean Update(String journal_id, JObject data)
        {
            Url url = new Url(this.connection.Auth.host + "journals/" + journal_id);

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
