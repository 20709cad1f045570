using System;
using System.Collections.Generic;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;

namespace PrineRex.DAO
{
    public class LicenseDAO : IDAO
    {
        public LicenseDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// get_cartridges is always sent, false by default.
        /// </summary>
        public License Get(string license_id, bool get_cartridges=false)
        {
            // License_Id is require
            if (String.IsNullOrEmpty(license_id)) return null;

            // URl
            Url url = new Url(connection.Auth.host + "licenses/" + license_id);
            url.Add("get_cartridges", get_cartridges);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<License>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Looks a licence up by serial; the serial goes into the path as given, and dealer_id is
        /// sent even when empty.
        /// </summary>
        public License Get(string dealer_id, string serial, bool get_cartridges=false)
        {
            // Serial is require
            if (String.IsNullOrEmpty(serial)) return null;

            // URl
            Url url = new Url(connection.Auth.host + "licenses/serial/" + serial);
            url.Add("dealer_id", dealer_id);
            url.Add("get_cartridges", get_cartridges);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<License>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// A null licence returns null without any request and leaves Error unchanged.
        /// </summary>
        public License Create(License license)
        {
            // check the license
            if (license == null) return null;

            // URl
            Url _url = new Url(connection.Auth.host + "licenses");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", _url.ToUri(), license);

            // Define if creation is successfuly done
            if (result.status == HttpStatusCode.Created)
            {
                return result.Value<License>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// List a specific license 
        /// </summary>
        /// <param name="dealer_id"></param>
        /// <param name="page"></param>
        /// <param name="per_page"></param>
        /// <param name="q"></param>
        /// <param name="sort"></param>
        /// <param name="is_enabled"></param>
        /// <param name="module_code"></param>
        /// <param name="get_cartridges"></param>
        /// <returns></returns>
        public List<License> List(string dealer_id, int page, int per_page, string q="", string sort="serial", bool? is_enabled=null, string module_code="", string type_id="",  bool get_cartridges=false )
        {
            // Build url 
            Url url = new Url(connection.Auth.host + "licenses");
            url.Add("dealer_id", dealer_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);

            // is_enabled is sent only when set, so null lists enabled and disabled licences alike.
            if (is_enabled != null)
            {
                url.Add("is_enabled", is_enabled.Value);
            }

            url.Add("module_code", module_code);
            url.Add("type_id", type_id);
            url.Add("get_cartridges", get_cartridges);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", url.ToUri(), null);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<List<License>>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Success is 204 No Content only; data is sent unchanged as the body.
        /// </summary>
        public bool Update(string license_id, JObject data)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "licenses/" + license_id);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("PUT", _url.ToUri(), data);

            // Define if update is successfuly done
            if (result.status == HttpStatusCode.NoContent)
            {
                return true;
            }

            // Save the error
            Error = result.Error();
            return false;
        }
    }
}
