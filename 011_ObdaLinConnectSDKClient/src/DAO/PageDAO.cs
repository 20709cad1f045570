/*
 * Reads, creates, moves, updates and deletes pages over the connection. Each call treats only
 * status OK as success. Otherwise it stores the server's error in Error and returns null or false.
 */
using System.Collections.Generic;
using System.Net;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class PageDAO : IDAO
    {
        public PageDAO(Connection connection)
            : base(connection)
        {
        }

        public Page Get(int id)
        {
            Url url = new Url(connection, "v1/pages" + "/" + id);

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<Page>();
            }

            Error = result.Error();

            return null;
        }

        /// <summary>
        /// The response is read as a list of pages, not as a single page.
        /// </summary>
        public List<Page> Create(Page page)
        {
            Url url = new Url(connection, "v1/pages");

            Result result = connection.Query("POST", url.ToUri(), page);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<List<Page>>();
            }

            Error = result.Error();

            return null;
        }

        /// <summary>
        /// Moves page into document by sending a PUT to the page's URL with a body that holds only
        /// document_id. Both page and document must be non-null because their ids are read.
        /// </summary>
        public bool Move(Page page, Document document)
        {
            Url url = new Url(connection, "v1/pages" + "/" + page.id);

            Result result = connection.Query("PUT", url.ToUri(), JTools.ToJObject("document_id", document.id));

            if (result.status == HttpStatusCode.OK)
            {
                return true;
            }

            Error = result.Error();

            return false;

        }

        /// <summary>
        /// Uses the same PUT URL as Move but sends the whole PageDoc as the body.
        /// </summary>
        public bool Update(PageDoc page)
        {
            Url url = new Url(connection, "v1/pages" + "/" + page.id);

            Result result = connection.Query("PUT", url.ToUri(), page);

            if (result.status == HttpStatusCode.OK)
            {
                return true;
            }

            Error = result.Error();
            return false;

        }

        /// <summary>
        /// Reports only success or failure; the details of a failure go to Error.
        /// </summary>
        public bool Delete(int id)
        {
            Url url = new Url(connection, "v1/pages" + "/" + id);

            Result result = connection.Query("DELETE", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return true;

            }

            Error = result.Error();
            return false;
        }
    }
}
