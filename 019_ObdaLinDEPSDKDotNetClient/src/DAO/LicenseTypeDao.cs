using System.Collections.Generic;
using System.Net;

using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;


/// <summary>
/// Namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
/// </summary>
namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// LicenseTypeDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class LicenseTypeDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseTypeDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public LicenseTypeDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Get LicenseType By ID
        /// </summary>
        /// <param name="type_id">The type identifier.</param>
        /// <returns></returns>
        public LicenseType Get(string type_id)
        {
            // An empty id returns null before any request, so Error is not cleared.
            if (string.IsNullOrEmpty(type_id)) return null;
            Url url = new Url(connection.Auth.host + "licensestypes/" + type_id);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // Only a 200 response counts as found; any other status records the error.
            if (result.status == HttpStatusCode.OK) return result.Value<LicenseType>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Lists the specified partner_id.
        /// </summary>
        /// <param name="partner_id">The partner identifier.</param>
        /// <param name="page">The page.</param>
        /// <param name="per_page">Number of results per page</param>
        /// <param name="q">Query</param>
        /// <param name="sort">Sort</param>
        /// <returns></returns>
        public List<LicenseType> List(string partner_id, int page, int per_page, string q, string sort)
        {
            // All filters are sent even when null or empty; the method has no optional parameters.
            Url url = new Url(connection.Auth.host + "licensestypes");
            url.Add("partner_id", partner_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // A null return signals failure; check Error rather than treating it as no results.
            if (result.status == HttpStatusCode.OK) return result.Value<List<LicenseType>>();
            Error = result.Error();
            return null;
        }
    }
}
