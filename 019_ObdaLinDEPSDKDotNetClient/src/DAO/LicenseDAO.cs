/*
 * Wraps the license endpoints: lookup by id or by serial, a serial availability check, creation,
 * filtered listing and partial update. Each method appends a path to connection.Auth.host, clears
 * Error and performs one Connection.Query call. It returns the deserialized value or true on the
 * expected status, and otherwise stores result.Error() and returns null or false. Both lookups
 * forward get_cartridges as a query flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// The class to work on license DB
    /// </summary>
    public class LicenseDAO : IDAO
    {
        public LicenseDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// Returns null with no request for an empty license_id. Otherwise it GETs
        /// licenses/{license_id} with get_cartridges as a query flag and deserializes a License on
        /// 200 OK.
        /// </summary>
        public License Get(String license_id, Boolean get_cartridges = false)
        {
            if (String.IsNullOrEmpty(license_id))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "licenses/"+license_id);
            url.Add("get_cartridges", get_cartridges);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<License>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Search a license from a given serial
        /// </summary>
        /// <param name="serial">Serial key to search</param>
        /// <returns>License or null</returns>
        public License Get(String dealer_id, String serial, Boolean get_cartridges = false)
        {
            // Only serial is checked, and it goes into the path as licenses/serial/{serial}.
            // dealer_id is added as a query parameter without any check.
            if (String.IsNullOrEmpty(serial))
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "licenses/serial/"+serial);
            url.Add("dealer_id", dealer_id);
            url.Add("get_cartridges", get_cartridges);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<License>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Search a license 
        /// </summary>
        /// <param name="serial">License to test</param>
        /// <returns>True: given serial is available for license creation</returns>
        public Boolean IsAvailable(string serial)
        {
            // Success is signalled by 204 No Content alone. Every other status returns false with
            // Error set from that response, while an empty serial returns false without a request,
            // so Error is what separates those cases.
            if (String.IsNullOrEmpty(serial))
            {
                return false;
            }

            Url url = new Url(this.connection.Auth.host + "licenses/available/" + serial);

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = result.Error();
                return false;
            }
        }

        public License Create(License license)
        {
            // A null license returns null before any request. Otherwise the license is posted and
            // the License from the 201 Created response is returned.
            if (license == null)
            {
                return null;
            }

            Url url = new Url(this.connection.Auth.host + "licenses");

            this.resetError();

            Result result = this.connection.Query("POST", url.ToUri(), license);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<License>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        public List<License> List(String dealer_id, int page, int per_page, 
            string q = "", string sort = "serial", Boolean? is_enabled = null, 
            string module_code = "", string type_id = "", Boolean get_cartridges = false)
        {
            // is_enabled has three states: null leaves the parameter out entirely, while true or
            // false is added as a Boolean. Sorting defaults to serial. A null return means the
            // request failed, not that the result is empty.
            Url url = new Url(this.connection.Auth.host + "licenses");

            url.Add("dealer_id", dealer_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            if(is_enabled != null)
            {
                url.Add("is_enabled", (Boolean)is_enabled);
            }
            url.Add("module_code", module_code);
            url.Add("type_id", type_id);
            url.Add("get_cartridges", get_cartridges);   

            this.resetError();

            Result result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<License>>();
            }
            else
            {
                this.Error = result.Error();
                return null;
            }
        }

        /// <summary>
        /// Sends data as the PUT body to licenses/{license_id}. Only 204 No Content returns true.
        /// </summary>
        public Boolean Update(string license_id, JObject data)
        {
            Url url = new Url(this.connection.Auth.host + "licenses/" + license_id);

            this.resetError();

            Result result = this.connection.Query("PUT", url.ToUri(), data);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = result.Error();
                return false;
            }
        }
    }
}
