using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;
using System.Web;

namespace PrineRex.DAO
{
    /// <summary>
    /// Service de gestion des types de licence.
    /// </summary>
    public class LicenseTypeDAO : IDAO
    {
        /// <summary>
        /// Read-only access to license types.
        /// </summary>
        public LicenseTypeDAO(Connection connection) : base(connection)
        {

        }

        /// <summary>
        /// Lire un type de licence.   
        /// </summary>
        /// <param name="type_id">[mand] ID hexa du type de licence</param>
        /// <returns>Le type de licence</returns>
        public LicenseType Get(string type_id)
        {
            // An empty id returns null without a request and without resetting Error.
            if (string.IsNullOrEmpty(type_id))
                return null;
            var url = new Url(this.connection.Auth.host + "licensestypes/" + type_id);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);


            // Only 200 is success.
            if (result.status == HttpStatusCode.OK)
                return result.Value<LicenseType>();
            this.Error = result.Error();
            return null;
        }

        /// <summary>
        /// Liste des types de licence.
        /// </summary>
        /// <param name="partner_id">[option] filtre sur le partenaire</param>
        /// <param name="page">[mand] 1 si absent</param>
        /// <param name="per_page">[mand] This limits the number of batches returned to 20 by default. You can request up to 1000 batches using the per_page parameter.</param>
        /// <param name="q">[option] keyword sur les types de licence</param>
        /// <param name="sort">[option] tri</param>
        /// <returns>Les types de licence.</returns>
        public List<LicenseType> List(string partner_id, int page, int per_page, string q, string sort)
        {
            // Every parameter is always sent, including empty ones, and a null string becomes an
            // empty value.
            var url = new Url(this.connection.Auth.host + "licensestypes");
            url.Add("partner_id", partner_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);
            // Null on failure, and Error then holds the parsed error body.
            if (result.status == HttpStatusCode.OK)
                return result.Value<List<LicenseType>>();
            this.Error = result.Error();
            return null;
        }
    }
}
