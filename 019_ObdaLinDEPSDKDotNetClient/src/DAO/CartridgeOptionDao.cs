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
    /// CartridgeOptionDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class CartridgeOptionDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartridgeOptionDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public CartridgeOptionDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Get CartridgeOption By ID
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public CartridgeOption Get(string id)
        {
            // Empty ids short-circuit before resetError, leaving any earlier Error in place.
            if (string.IsNullOrEmpty(id)) return null;
            Url url = new Url(connection.Auth.host + "plugins/cartridges/options/" + id);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // Any status other than 200 stores the error and returns null.
            if (result.status == HttpStatusCode.OK) return result.Value<CartridgeOption>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Get CartridgeOption By license id.
        /// </summary>
        /// <param name="licenseId">The license Id.</param>
        /// <returns></returns>
        public CartridgeOption GetByLicense(string licenseId)
        {
            // An empty licence id returns null without contacting the service or clearing Error.
            if (string.IsNullOrEmpty(licenseId)) return null;
            Url url = new Url(connection.Auth.host + "plugins/cartridges/options/licenses/" + licenseId);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // The option for a licence is returned as a single object, not a list.
            if (result.status == HttpStatusCode.OK) return result.Value<CartridgeOption>();
            Error = result.Error();
            return null;
        }
    }
}
