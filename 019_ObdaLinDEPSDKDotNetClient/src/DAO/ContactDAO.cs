using System.Net;

using Newtonsoft.Json.Linq;

using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;


/// <summary>
/// Namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
/// </summary>
namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// ContactDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class ContactDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public ContactDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Get By ID
        /// </summary>
        /// <param name="contact_id">Contact Identifier</param>
        /// <returns></returns>
        public Contact Get(string contact_id)
        {
            // An empty id returns null without a request, leaving Error unchanged.
            if (string.IsNullOrEmpty(contact_id)) return null;
            Url url = new Url(connection.Auth.host + "contacts/" + contact_id);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // Any status other than 200 records the error and returns null.
            if (result.status == HttpStatusCode.OK) return result.Value<Contact>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Update only specified fields
        /// </summary>
        /// <param name="contact_id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Update(string contact_id, JObject data)
        {
            // The id is not checked, so an empty value targets the "contacts/" path.
            Url url = new Url(connection.Auth.host + "contacts/" + contact_id);
            resetError();
            Result result = connection.Query("PUT", url.ToUri(), data);
            // A 204 means the listed fields were updated; any other status records the error and
            // returns false.
            if (result.status == HttpStatusCode.NoContent) return true;
            Error = result.Error();
            return false;
        }
    }
}
