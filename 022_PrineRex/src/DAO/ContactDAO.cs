using System;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;

namespace PrineRex.DAO
{
    /// <summary>
    /// Contact calls follow the same pattern: Error is cleared before each request and set only on
    /// failure.
    /// </summary>
    public class ContactDAO: IDAO
    {
        public ContactDAO(Connection connection) : base(connection) { }

        public Contact Get(string contact_id)
        {
            // Contact_Id is require
            if (String.IsNullOrEmpty(contact_id)) return null;

            // URl
            Url _url = new Url(connection.Auth.host + "contacts/" + contact_id);

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {

                return result.Value<Contact>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Update the contact
        /// </summary>
        /// <param name="contact_id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Update(string contact_id, JObject data)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "contacts/" + contact_id);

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
