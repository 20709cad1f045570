using PrineRex.OM;
using PrineRex.Tools;
using System.Collections.Generic;
using System.Net;

namespace PrineRex.DAO
{
    /// <summary>
    /// Service de gestion des types de cartouches.
    /// </summary>
    public class CartridgeTypeDAO : IDAO
    {
        /// <summary>
        /// Read-only access to the cartridge type catalogue.
        /// </summary>
        public CartridgeTypeDAO(Connection connection) : base(connection)
        {

        }

        /// <summary>
        /// Lire un type de cartouche.   
        /// </summary>
        /// <param name="type_id">[mand] ID hexa du type_id</param>
        /// <returns>Le type de cartouche</returns>
        public CartridgeType Get(string type_id)
        {
            // An empty id returns null without a request and without resetting Error.
            if (string.IsNullOrEmpty(type_id))
                return null;
            var url = new Url(this.connection.Auth.host + "cartridgestypes/" + type_id);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);


            // Only 200 is success. The error is stored otherwise.
            if (result.status == HttpStatusCode.OK)
                return result.Value<CartridgeType>();
            this.Error = result.Error();
            return null;
        }

        /// <summary>
        /// Liste des types de cartouches pouvant être achetés.
        /// </summary>
        /// <param name="license_id">[mand] id hexa de la licence</param>
        /// <param name="page">[mand] 1 si absent</param>
        /// <param name="per_page">[mand] This limits the number of batches returned to 20 by default. You can request up to 1000 batches using the per_page parameter.</param>
        /// <param name="q">[option] keyword sur les cartouches où name': nom de la cartouche</param>
        /// <param name="type">[option] filtre sur le type de cartouche 0   Not apped, token for apping 1   Documents and pages 2   Documents only 3   Pages only </param>
        /// <param name="is_show_demo">[option] cartouche de test exemple TRIAL</param>
        /// <returns>Les cartouches données par périmètre de la licence uniquement.</returns>
        public List<CartridgeType> List(string license_id, int page, int per_page, string q = "", string sort = "", bool is_show_demo = false, int? type = null)
        {
            // license_id, q and sort are always sent, even when empty.
            var url = new Url(this.connection.Auth.host + "cartridgestypes");
            url.Add("license_id", license_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            // is_show_demo is always sent, so false is explicit.
            url.Add("is_show_demo", is_show_demo);

            // type is only sent when set, so that 0 can still be requested as a filter.
            if (type != null)
                url.Add("type", (int)type);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);
            if (result.status == HttpStatusCode.OK)
                return result.Value<List<CartridgeType>>();
            this.Error = result.Error();
            return null;
        }
    }
}
