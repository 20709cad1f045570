using PrineRex;
using PrineRex.DAO;
using PrineRex.OM;
using PrineRex.Tools;
using AlveTra.OM;
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;

namespace AlveTra.DAO
{
    /// <summary>
    /// Class HistoryDAO.
    /// </summary>
    public class HistoryDAO : IDAO
    {
        /// <summary>
        /// Instantiates a new instance of the HistoryDAO class.
        /// </summary>
        /// <param name="connection"> Connection with API Client librabry.</param>
        public HistoryDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// History list
        /// </summary>
        /// <param name="folder_id">The folder id. Value can be "import" or "export"</param>
        /// <param name="page">Current page number </param>
        /// <param name="per_page">How much per page.</param>
        /// <param name="get_status">true value to request to get the status of import from the Peppol code box server if the file is not valid.</param>
        /// <returns>Returns a list of HistoryFile objects if request is successful.</returns>
        public List<HistoryFile> List(string folder_id, int page, int per_page, Boolean get_status = false)
        {
            Url vurl = new Url(connection.Auth.host + "plugins/peppol/codabox/history");
            // folder_id is sent as given, so a value other than "import" or "export" reaches the
            // service unchecked.
            vurl.Add("folder_id", folder_id);
            vurl.Add("page", page);
            vurl.Add("per_page", per_page);
            // get_status defaults to false, so status lookups for invalid files run only when
            // asked for.
            vurl.Add("get_status", get_status);
            // Clear any earlier error before the query so Error describes only this call.
            resetError();
            Result vresult = connection.Query("GET", vurl.ToUri());
            // Only 200 OK counts as success; every other status, including other 2xx codes, ends
            // with null and Error set.
            if (vresult.status == HttpStatusCode.OK)
            {
                // A page past the end can give an empty list, which differs from the null returned
                // on failure.
                return vresult.Value<List<HistoryFile>>();
            }
            else
            {
                Error = vresult.Error();
                return null;
            }
        }
    }
}
