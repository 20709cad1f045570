/*
 * Looks up a receiver by scheme_id and value with a GET on plugins/peppol/codabox/receiver,
 * passing both through url.Add. A 200 OK body becomes the Receiver; any other status sets Error
 * from result.Error() and returns null.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol
{
    public class ReceiverDAO : IDAO
    {
        public ReceiverDAO(Connection connection) : base(connection)
        {
        }

        public Receiver Get(string scheme_id, string value)
        {
            Url url = new(connection.Auth.host + "plugins/peppol/codabox/receiver");
            url.Add("scheme_id", scheme_id);
            url.Add("value", value);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<Receiver>();
            }

            Error = result.Error();

            return null;
        }
    }
}
