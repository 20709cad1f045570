using System.Net;
using System.Collections.Generic;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
	/// <summary>
	/// Use this to access Bank Account entities
	/// </summary>
	public class BankAccountDAO : IDAO
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public BankAccountDAO(Connection connection) : base(connection) { }

		/// <summary>
		/// Get all bank accounts
		/// </summary>
		public List<BankAccount> List()
		{
			Url url = new Url(connection, "v2/bank_accounts");
			Result result = connection.Query("GET", url.ToUri());
			// Every method here follows the same pattern: anything but 200 stores the error in
			// Error and returns null or false.
			if (result.status == HttpStatusCode.OK)
				return result.Array<BankAccount>();

			Error = result.Error();
			return null;
		}

        /// <summary>
        /// Gets a bank account by its ID
        /// </summary>
        /// <param name="id">the bank account id</param>
        public BankAccount Get(int id)
        {
            Url url = new Url(connection, "v2/bank_accounts/" + id.ToString());
            Result result = connection.Query("GET", url.ToUri());
            if (result.status == HttpStatusCode.OK)
                return result.Data<BankAccount>();

            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Delete a bank account
        /// </summary>
        /// <param name="id">the bank account id</param>
        public bool Delete(int id)
        {
            // List and Get use the v2 routes, while delete, create and update go to v1.
            Url url = new Url(connection, "v1/bank_accounts/" + id.ToString());
            Result result = connection.Query("DELETE", url.ToUri());
            if (result.status == HttpStatusCode.OK)
                return true;

            Error = result.Error();
            return false;
        }

        /// <summary>
        /// Create a new bank account
        /// </summary>
        /// <param name="name">the name of the bank account</param>
        /// <param name="iban">the iban of the bank account</param>
        /// <param name="bic">the bic of the bank account</param>
        /// <param name="isVisible">is the bank account visible</param>
        public BankAccount Create(string iban, string bic = null, string name = null, int? isVisible = null)
        {
            // All fields go as query parameters with no request body.
            Url url = new Url(connection, "v1/bank_accounts");
            url.Add("name", name);
            url.Add("iban", iban);
            url.Add("bic", bic);
            // isVisible is an int, not a bool, so the value is sent as the number the caller
            // gives.
            url.Add("is_visible", isVisible);

            Result result = connection.Query("POST", url.ToUri());
            if (result.status == HttpStatusCode.OK)
                return result.Data<BankAccount>();

            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Update a bank account
        /// </summary>
        /// <param name="id">the bank account id</param>
        /// <param name="name">the name of the bank account</param>
        /// <param name="iban">the iban of the bank account</param>
        /// <param name="bic">the bic of the bank account</param>
        /// <param name="isVisible">is the bank account visible</param>
        public BankAccount Update(int id, string iban = null, string bic = null, string name = null, int? isVisible = null)
        {
            // Parameters left null are passed to Url.Add like the others; whether they are dropped
            // depends on Url.
            Url url = new Url(connection, "v1/bank_accounts/" + id.ToString());
            url.Add("name", name);
            url.Add("iban", iban);
            url.Add("bic", bic);
            url.Add("is_visible", isVisible);

            Result result = connection.Query("PUT", url.ToUri());
            if (result.status == HttpStatusCode.OK)
                return result.Data<BankAccount>();

            Error = result.Error();
            return null;
        }
    }
}
