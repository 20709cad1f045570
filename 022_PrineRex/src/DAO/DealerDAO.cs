using System;
using System.Collections.Generic;
using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Net;

namespace PrineRex.DAO
{
    public class DealerDAO: IDAO
    {
        public DealerDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// Unlike the other lists, get_count is always sent here, false by default.
        /// </summary>
        public List<Dealer> List(string partner_id, int page, int per_page, string q, string sort, bool get_count=false)
        {
            Url url = new Url(connection.Auth.host + "dealers");
            url.Add("partner_id", partner_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("get_count", get_count);

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("GET", url.ToUri(), null);

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<List<Dealer>>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Retrieve the dealer with a specified name
        /// </summary>
        /// <param name="partner_id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Dealer Get(string partner_id, string name)
        {
            // Name is require
            if (String.IsNullOrEmpty(name)) return null;

            // First We retrieve name like
            List<Dealer> dealers = List(partner_id, 0, 1, name + "%", "name");

            // after we check the name 
            if (dealers != null)
            {
                // The comparison ignores case, using invariant upper case: "acme" matches "ACME"
                // but not "ACME2".
                name = name.ToUpperInvariant();
                for (int i = 0; i < dealers.Count; i++)
                {
                    Dealer folder = dealers[i];
                    if (folder.name.ToUpperInvariant().CompareTo(name) == 0)
                    {
                        return folder;
                    }
                }
            }
            // Null when no candidate matches exactly, and also when the list call failed, in which
            // case Error is set.
            return null;
        }

        /// <summary>
        /// Retrieve the dealer with a specified dealer_id
        /// </summary>
        /// <param name="dealer_id"></param>
        /// <returns></returns>
        public Dealer Get(string dealer_id)
        {
            // Dealer Id is required
            if (String.IsNullOrEmpty(dealer_id)) return null;

            // URl
            Url _url = new Url(connection.Auth.host + "dealers/" + dealer_id );

            // resetError
            resetError();

            // Execute query Get
            Result result = connection.Query("GET", _url.ToUri(), null);

            // Manage query result
            if (result.status == HttpStatusCode.OK)
            {

                return result.Value<Dealer>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }

        /// <summary>
        /// A null dealer is not checked here and is sent to the Query call as is.
        /// </summary>
        public Dealer Create(Dealer dealer)
        {
            // URl
            Url _url = new Url(connection.Auth.host + "dealers");

            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", _url.ToUri(), dealer);

            // Define if creation is successfuly done
            if (result.status == HttpStatusCode.Created )
            {
                return result.Value<Dealer>();
            }

            // Save the error
            Error = result.Error();
            return null;
        }
    }
}
