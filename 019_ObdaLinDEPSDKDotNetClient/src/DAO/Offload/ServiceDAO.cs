/*
 * Reads, registers and updates services through plugins/services. Lookups by id or by code use GET
 * and expect 200 OK. Creation POSTs a Registration and expects 201 Created. An update PUTs a raw
 * JObject to the service's id and expects 204 No Content. Every request is preceded by resetError;
 * on an unexpected status, result.Error() goes into Error and the method returns null or false.
 */
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Offload;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Offload
{
    public class ServiceDAO : IDAO
    {
        public ServiceDAO(Connection connection) : base(connection)
        {
        }

        public Service GetById(string id)
        {
            Url url = new (connection.Auth.host + "plugins/services/" + id);
            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Service>();
            }

            Error = result.Error();

            return null;
        }

        public Service GetByCode(string serviceCode, string licenseId, string moduleCode = "")
        {
            // A null or empty code returns null before resetError runs, so Error keeps any earlier
            // value.
            if (string.IsNullOrEmpty(serviceCode))
            {
                return null;
            }

            resetError();

            Url url = new(connection.Auth.host + "plugins/services/code/" + serviceCode);
            url.Add("license_id", licenseId);
            // moduleCode is passed to url.Add even when it is left at its empty default.
            url.Add("module_code", moduleCode);

            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Service>();
            }

            Error = result.Error();

            return null;
        }

        public Service Create(Registration registration)
        {
            resetError();

            Url url = new (connection.Auth.host + "plugins/services/");
            var result = this.connection.Query("POST", url.ToUri(), registration);
            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<Service>();
            }

            Error = result.Error();

            return null;
        }

        public bool Update(Service service, JObject data)
        {
            resetError();

            Url url = new(connection.Auth.host + "plugins/services/" + service.id);
            // data is sent as the request body exactly as given; the only thing read from service
            // is its id, which builds the path.
            var result = this.connection.Query("PUT", url.ToUri(), data);
            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }
    }
}
