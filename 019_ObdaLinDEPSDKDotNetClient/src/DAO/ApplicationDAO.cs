using System.Collections.Generic;
using System.Net;

using Newtonsoft.Json.Linq;

using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;


/// <summary>
/// Namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
/// </summary>
namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// ApplicationDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class ApplicationDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public ApplicationDAO(Connection connection) : base(connection)
        { }

        /// <summary>
        /// Get By Client Id
        /// </summary>
        /// <param name="client_id">The client identifier.</param>
        /// <returns>The Application</returns>
        public Application GetByClientId(string client_id)
        {
            // client_id is not checked, so an empty value requests "applications/client/".
            resetError();
            Url url = new Url(connection.Auth.host + "applications/client/" + client_id);
            Result result = connection.Query("GET", url.ToUri());
            // Only 200 yields the application; other statuses store the error and return null.
            if (result.status == HttpStatusCode.OK) return result.Value<Application>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Lists the specified page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="per_page">Number of results per page</param>
        /// <param name="q">Query</param>
        /// <param name="sort">Sort</param>
        /// <returns></returns>
        public List<Application> List(int page, int per_page, string q = "", string sort = "")
        {
            // Every query parameter is sent, with empty defaults for q and sort.
            Url url = new Url(connection.Auth.host + "applications");
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // A null return means the request failed, not that no applications exist.
            if (result.status == HttpStatusCode.OK) return result.Value<List<Application>>();
            Error = result.Error();
            return null;
        }
    }
}
