/*
 * Company record with contact data, nullable flags and nested lists of users, inbound emails,
 * features and bank accounts.
 */
using System.Collections.Generic;

namespace ObdaLin.Connect.SDK.Client.OM
{
	public class Company : IOM
	{
		public string name;
		public string identifier;
		public string address;
		public string postal_code;
		public string city;
		public string country;
		public string phone;
		public string fax;
		public string email;
		public string channel;
		public string logo;
		public int? start_year;
		public bool? is_accountant;
		/// <summary>
		/// List fields start empty, so a new instance has no null lists. When reading JSON,
		/// Newtonsoft matches names case-insensitively, so a lowercase users key still fills Users.
		/// </summary>
		public List<User> Users = new List<User>();
		public List<string> inbound_emails = new List<string>();
		public List<string> features = new List<string>();
		public List<BankAccount> bank_accounts = new List<BankAccount>();

		public class User : IOM
		{
			public string name;
			public string email;
			public string initial_email;
			public string picture;
			public string media;
			public string first_name;
			public string last_name;
			public string language;
			public bool? force_refresh;
			public List<string> roles = new List<string>();
			public bool? is_disabled;
			public bool? is_accountant;
			public bool? is_managed;
			public List<string> permissions = new List<string>();
		}

	}
}
