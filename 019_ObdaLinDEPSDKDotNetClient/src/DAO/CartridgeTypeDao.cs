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
    /// CartridgeTypesDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class CartridgeTypeDAO : IDAO
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CartridgeTypeDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public CartridgeTypeDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Get CartridgeTypes By ID
        /// </summary>
        /// <param name="type_id">The type identifier.</param>
        /// <returns></returns>
        public CartridgeType Get(string type_id)
        {
            // Null or empty ids return null without a request and without resetting Error.
            if (string.IsNullOrEmpty(type_id)) return null;
            Url url = new Url(connection.Auth.host + "cartridgestypes/" + type_id);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // Only a 200 response yields a value; anything else stores the error and returns null.
            if (result.status == HttpStatusCode.OK) return result.Value<CartridgeType>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// List cartrdige types.
        /// </summary>
        /// <param name="license_id">License id</param>
        /// <param name="page">Page number</param>
        /// <param name="per_page">Number of results per page</param>
        /// <param name="q">Query</param>
        /// <param name="sort">Sort</param>
        /// <param name="is_show_demo"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<CartridgeType> List(
            string license_id, int page, int per_page,
            string q = "", string sort = "", bool is_show_demo = false, int? type = null)
        {
            // The path is "cartridgestypes", which differs from the "cartridges" prefix used for
            // cartridges.
            Url url = new Url(connection.Auth.host + "cartridgestypes");
            url.Add("license_id", license_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            // is_show_demo is always sent, so the default false is an explicit filter.
            url.Add("is_show_demo", is_show_demo);
            // type is sent only when it has a value; null leaves the type unfiltered.
            if (type.HasValue) url.Add("type", type.Value);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            if (result.status == HttpStatusCode.OK) return result.Value<List<CartridgeType>>();
            Error = result.Error();
            return null;
        }
    }
}
