/*
 * Handles version-manager registrations at plugins/versionmanager/registrations. Get reads one by
 * id with 200 OK. Request POSTs a Registration.Request and returns the created Registration on 201
 * Created. Generate PUTs to the generate endpoint for an existing registration and expects 204 No
 * Content. Unexpected statuses store result.Error() in Error and return null or false.
 */
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.VersionManager
{
    public class RegistrationDAO : IDAO
    {
        public RegistrationDAO(Connection connection) : base(connection)
        {
        }

        public Registration Get(string id)
        {
            Url url = new Url(connection, "plugins/versionmanager/registrations/" + id);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Registration>();
            }

            Error = result.Error();

            return null;
        }

        public Registration Request (Registration.Request request)
        {
            Url url = new Url(connection, "plugins/versionmanager/registrations");

            resetError();
            var result = this.connection.Query("POST", url.ToUri(), request);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<Registration>();
            }

            Error = result.Error();

            return null;
        }

        public bool Generate(Registration registration, string email = "")
        {
            // Only the registration's id is read, to build the path.
            Url url = new Url(connection, "plugins/versionmanager/registrations/generate/" + registration.id);

            resetError();
            // With no email, the PUT carries a null body; otherwise the body is a JObject with a
            // single "email" property.
            JObject data = null;
            if (!string.IsNullOrEmpty(email))
            {
                data = new JObject () { { "email", email } };
            }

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
