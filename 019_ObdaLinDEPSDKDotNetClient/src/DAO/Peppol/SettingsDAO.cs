/*
 * Fetches a module's settings with a GET on plugins/peppol/codabox/settings/{module_id}. It
 * returns Settings on 200 OK, or null with Error set from result.Error() otherwise.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol
{
    public class SettingsDAO : IDAO
    {
        public SettingsDAO(Connection connection) : base(connection)
        {
        }

        public Settings Get(string module_id)
        {
            // A null or empty module_id returns null at once, with no request and Error left
            // unchanged.
            if (string.IsNullOrEmpty(module_id))
            {
                return null;
            }

            Url url = new(connection.Auth.host + "plugins/peppol/codabox/settings/" + module_id);

            resetError();
            var result = connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Settings>();
            }

            Error = result.Error();

            return null;
        }
    }
}
