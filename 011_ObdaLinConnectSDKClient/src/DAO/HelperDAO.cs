/*
 * Asks the server for its version at v1/version and returns it read through result.Value, or null
 * with the server's error stored in the inherited Error field.
 */
using System.Net;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class HelperDAO : IDAO
    {
        public HelperDAO(Connection connect)
            : base(connect)
        {
        }

        public Version GetVersion()
        {
            Url url = new Url(connection, "v1/version");

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Version>();
            }

            Error = result.Error();
            return null;
        }
    }
}
