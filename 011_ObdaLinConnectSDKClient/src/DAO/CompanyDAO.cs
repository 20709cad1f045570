using System.Net;
using System.Collections.Generic;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
	/// <summary>
	/// Use this to list companies or setup Api to communicate with a company
	/// </summary>
	public class CompanyDAO : IDAO
	{
		/// <summary>
		/// Initialize access to companies
		/// </summary>
		public CompanyDAO(Connection connection) : base(connection) { }

		/// <summary>
		/// Get a list of companies
		/// </summary>
		public List<Company> List(string identifier, bool? desk)
		{
			Url url = new Url(connection, "v1/companies");
			url.Add("identifier", identifier);

			// desk is added only when it has a value, so null leaves the filter out.
			if(desk.HasValue)
				url.Add("desk", desk.Value);

			// Query to api
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<Company>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Get a list of companies
		/// </summary>
		public List<Company> List(string q = "", string orderField = "", string orderDirection = "")
		{
			Url url = new Url(connection, "v1/companies");
			// The defaults are empty strings rather than null, so what reaches the URL depends on
			// how Url.Add treats them.
			url.Add("order_field", orderField);
			url.Add("order_direction", orderDirection);
			url.Add("q", q);

			// Query to api
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<Company>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Get a company by its name
		/// </summary>
		public Company Get(string name)
		{
			// Same listing call filtered by identifier; only the first match is returned, so a
			// name shared by several companies yields just one.
			Url url = new Url(connection, "v1/companies");
			url.Add("identifier", name);

			// Query to api
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.First<Company>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Sets the APi to work with a company
		/// </summary>
		/// <param name="company_id">ID of the company</param>
		/// <returns>True when successful, false otherwise</returns>
		public bool Set(int company_id)
		{
			// Set query on Url
			Url url = new Url(connection, "v1/auth/company/" + company_id.ToString());

			// Query to api
			Result result = connection.Query("POST", url.ToUri());

			// Return true or false
			if (result.status == HttpStatusCode.OK)
				return true;

			// Success is taken only from status 200; after false, Error holds the reason.
			Error = result.Error();
			return false;
		}
	}
}
