using PrineRex;
using PrineRex.DAO;
using PrineRex.OM;
using PrineRex.Tools;
using AlveTra.OM;
using System.Net;

namespace AlveTra.DAO
{
    /// <summary>
    /// Class ReceiverDAO.
    /// </summary>
    public class ReceiverDAO : IDAO
    {
        /// <summary>
        /// Instantiates a new instance of the ReceiverDAO class.
        /// </summary>
        /// <param name="connection"> Connection with API Client librabry.</param>
        public ReceiverDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get the supported format of a known receiver
        /// </summary>
        /// <param name="scheme_id">Scheme ID of EAS code, always "9925" for this request</param>
        /// <param name="value">Found Peppol ID of receiver</param>
        /// <returns>Receiver object</returns>
        public Receiver Get(string scheme_id, string value)
        {
            Url vurl = new Url(connection.Auth.host + "plugins/peppol/codabox/receiver");
            // Both values go into the query string as passed, with no check for null or empty.
            vurl.Add("scheme_id", scheme_id);
            vurl.Add("value", value);
            // Reset before querying so a previous failure is not reported for this lookup.
            resetError();
            Result vresult = connection.Query("GET", vurl.ToUri());
            if (vresult.status == HttpStatusCode.OK)
            {
                // The returned object carries the supported_formats lists that the constructor
                // never sets.
                return vresult.Value<Receiver>();
            }
            else
            {
                // Callers must check for null and read Error; an unknown receiver ends up here
                // when the service answers with a non-200 status.
                Error = vresult.Error();
                return null;
            }
        }
    }
}
