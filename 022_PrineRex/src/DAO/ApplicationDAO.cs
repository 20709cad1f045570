using PrineRex.OM;
using PrineRex.Tools;
using System.Collections.Generic;
using System.Net;

namespace PrineRex.DAO
{
    /// <summary>
    /// Access to the applications list.
    /// </summary>
    public class ApplicationDAO : IDAO
    {
        public ApplicationDAO(Connection connection) : base(connection)
        {

        }

        /// <summary>
        /// Liste des applications
        /// </summary>
        /// <param name="page">[mand] 1 si absent</param>
        /// <param name="per_page">[mand] This limits the number of batches returned to 20 by default. You can request up to 1000 batches using the per_page parameter.</param>
        /// <param name="q">[option] keyword sur les applications où je serve à :
        /// 'name': nom de l'application
        /// </param>
        /// <returns>liste des applications existantes</returns>
        public List<Application> List(int page, int per_page, string q = "", string sort = "")
        {
            // q and sort are always sent, even when empty.
            var url = new Url(this.connection.Auth.host + "applications");
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);
            // Null on failure, and Error then holds the parsed error.
            if (result.status == HttpStatusCode.OK)
                return result.Value<List<Application>>();
            this.Error = result.Error();
            return null;
        }
    }
}
