/*
 * Reads flags from v1/flags over the shared connection: List fetches them all, and Get sends the
 * same request with a key query parameter. Both parse an HTTP 200 body as an array of Flag;
 * otherwise they store the parsed error in Error and return null.
 */
using System.Net;
using System.Collections.Generic;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
	public class FlagDAO : IDAO
	{
		/// <summary>
		/// Use this to access flags entities
		/// </summary>
		public FlagDAO(Connection connection) : base(connection) { }

		public Array<Flag> Get(string key)
		{
			Url url = new Url(connection, "v1/flags");
			url.Add("key", key);

			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<Flag>();

			Error = result.Error();
			return null;
		}

		public Array<Flag> List()
		{
			Url url = new Url(connection, "v1/flags");
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<Flag>();

			Error = result.Error();
			return null;
		}
	}
}
