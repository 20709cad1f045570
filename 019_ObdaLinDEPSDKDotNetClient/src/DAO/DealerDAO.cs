using System;
using System.Collections.Generic;
using System.Net;


using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;


/// <summary>
/// Namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
/// </summary>
namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// DealerDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class DealerDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DealerDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public DealerDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Lists the specified partner identifier.
        /// </summary>
        /// <param name="partner_id">The partner identifier.</param>
        /// <param name="page">The page.</param>
        /// <param name="per_page">The number of results per page</param>
        /// <param name="q">Query</param>
        /// <param name="sort">Sort</param>
        /// <param name="get_count">If get_count is true, then the output will contain the "count" Json with the number of licenses that are associated with the dealer</param>
        /// <returns></returns>
        public List<Dealer> List(string partner_id, int page, int per_page, string q, string sort, bool get_count = false)
        {
            // get_count is always sent; when true, each dealer carries its licence count.
            Url url = new Url(connection.Auth.host + "dealers");
            url.Add("partner_id", partner_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("get_count", get_count);

            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // A null return means the request failed; check Error.
            if (result.status == HttpStatusCode.OK) return result.Value<List<Dealer>>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Get Dealer By Name
        /// </summary>
        /// <param name="partner_id">Partner Identifier</param>
        /// <param name="name">Name associate to the dealer</param>
        /// <returns></returns>
        public Dealer Get(string partner_id, string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // The search is a prefix match (name + "%") on page 0 with one result per page, so
            // only the first dealer sorted by name is checked. For "Acme", "Acme Ltd" sorted first
            // would hide an exact "ACME".
            List<Dealer> list = List(partner_id, 0, 1, name + "%", "name");
            if (list != null)
            {
                // The comparison is case-insensitive, through invariant upper-casing of both
                // sides.
                name = name.ToUpperInvariant();
                for (int i = 0; i < list.Count; i++)
                {
                    Dealer dealer = list[i];
                    // A dealer with a null name throws here.
                    if (dealer.name.ToUpperInvariant().CompareTo(name) == 0) return dealer;
                }
            }
            // Null here means either that no exact match was found or that the list call failed.
            return null;
        }


        /// <summary>
        /// Get Dealer By ID
        /// </summary>
        /// <param name="dealer_id">ID Dealer</param>
        /// <returns></returns>
        public Dealer Get(string dealer_id)
        {
            // An empty id returns null before any request.
            if (string.IsNullOrEmpty(dealer_id)) return null;
            Url url = new Url(connection.Auth.host + "dealers/" + dealer_id);
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // Any status other than 200 gives null with Error set.
            if (result.status == HttpStatusCode.OK) return result.Value<Dealer>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Creates the specified dealer.
        /// </summary>
        /// <param name="dealer">The dealer.</param>
        /// <returns></returns>
        public Dealer Create(Dealer dealer)
        {
            Url url = new Url(connection.Auth.host + "dealers");
            resetError();

            Result result = connection.Query("POST", url.ToUri(), dealer);
            // Only 201 counts as created; any other status records the error and returns null.
            if (result.status == HttpStatusCode.Created) return result.Value<Dealer>();
            Error = result.Error();

            return null;
        }
    }
}
