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
    /// CartridgeDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class CartridgeDAO : IDAO
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CartridgeDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public CartridgeDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Get Cartridge By ID
        /// </summary>
        /// <param name="cartridge_id">The cartridge identifier.</param>
        /// <returns></returns>
        public Cartridge Get(string cartridge_id)
        {
            // An empty or null id returns null without a request, so Error keeps whatever the
            // previous call left in it.
            if (string.IsNullOrEmpty(cartridge_id)) return null;
            Url url = new Url(connection.Auth.host + "cartridges/" + cartridge_id);
            // Clearing the error before the request means Error only ever reflects this call once
            // it returns.
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // Only 200 counts as success; any other status, including other 2xx codes, records the
            // error and yields null.
            if (result.status == HttpStatusCode.OK) return result.Value<Cartridge>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// List cartridges
        /// </summary>
        /// <param name="license_id">License Id</param>
        /// <param name="page">Page number</param>
        /// <param name="per_page">Number of results per page</param>
        /// <param name="q">Query</param>
        /// <param name="sort">Sort</param>
        /// <param name="type">The type.</param>
        /// <param name="is_valid_only">Is valid only</param>
        /// <param name="is_optimum"></param>
        /// <param name="is_local"></param>
        /// <param name="is_expired"></param>
        /// <param name="is_ready"></param>
        /// <param name="type_id"></param>
        /// <returns></returns>
        public List<Cartridge> List(
            string license_id, int page, int per_page, string q = "", string sort = "",
            int type = 0, bool is_valid_only = false, bool? is_optimum = null, bool? is_local = null,
            bool? is_expired = null, bool? is_ready = null, string type_id = "")
        {
            // Every parameter is appended even when empty, so the service receives q, sort and
            // type_id as empty values rather than omitting them.
            Url url = new Url(connection.Auth.host + "cartridges");
            url.Add("license_id", license_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("type", type);
            url.Add("is_valid_only", is_valid_only);
            url.Add("type_id", type_id);
            // The nullable filters are sent only when set, so null means "no filter" while false
            // is an explicit filter.
            if (is_optimum.HasValue) url.Add("is_optimum", is_optimum.Value);
            if (is_local.HasValue) url.Add("is_local", is_local.Value);
            if (is_expired.HasValue) url.Add("is_expired", is_expired.Value);
            if (is_ready.HasValue) url.Add("is_ready", is_ready.Value);

            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // A null return means the request failed; check Error to tell it apart from an empty
            // list.
            if (result.status == HttpStatusCode.OK) return result.Value<List<Cartridge>>();
            Error = result.Error();

            return null;
        }


        /// <summary>
        /// Create the specified cartridge.
        /// </summary>
        /// <param name="cartridge">The cartridge.</param>
        /// <returns></returns>
        public Cartridge Create(Cartridge cartridge)
        {
            Url url = new Url(connection.Auth.host + "cartridges");
            resetError();

            Result result = connection.Query("POST", url.ToUri(), cartridge);
            // Creation succeeds only on 201; a 200 response is treated as a failure.
            if (result.status == HttpStatusCode.Created) return result.Value<Cartridge>();
            Error = result.Error();

            return null;
        }


        /// <summary>
        /// Change cartridge content by ID batch
        /// </summary>
        /// <param name="cartridge_id">ID Cartridge</param>
        /// <param name="data">Cartridge process</param>
        /// <returns>true if succesfull</returns>
        public bool Update(string cartridge_id, JObject data)
        {
            // The id is not checked here, so a null or empty id targets the collection path
            // itself.
            Url url = new Url(connection.Auth.host + "cartridges/" + cartridge_id);
            resetError();
            Result result = connection.Query("PUT", url.ToUri(), data);
            // Success is a 204 with no body; the caller must re-read the cartridge to see the
            // stored result.
            if (result.status == HttpStatusCode.NoContent) return true;
            Error = result.Error();
            return false;
        }

    }
}
