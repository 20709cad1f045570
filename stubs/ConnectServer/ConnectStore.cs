// Stand-in for the Connect REST API server (can't be had here): the in-memory store of what clients send it.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ConnectServer
{
	public class ConnectUser
	{
		public int Id;
		public string Username;
		public string Password;
		/// <summary>Profile fields (name, email, first_name, last_name, language, roles, permissions, is_accountant).</summary>
		public JObject Profile;
	}

	public class StoredFile
	{
		public string Uuid;
		public string Name;
		public string ContentType;
		public byte[] Data;
		public string Sha1;
		public string Crc32;
		public int? PdfPageCount;
	}

	public class Session
	{
		public string Token;
		public ConnectUser User;
		public ConnectCompany Company;
		public DateTime Expires;
	}

	/// <summary>
	/// One company and everything stored for it. Entities are kept as the JSON they were given; keys starting
	/// with "_" are the server's own bookkeeping and never leave it.
	/// </summary>
	public class ConnectCompany
	{
		public int Id;
		public JObject Data;
		public List<int> UserIds = new List<int>();
		public SortedDictionary<int, JObject> Documents = new SortedDictionary<int, JObject>();
		public SortedDictionary<int, JObject> Pages = new SortedDictionary<int, JObject>();
		public SortedDictionary<int, JObject> Folders = new SortedDictionary<int, JObject>();
		public SortedDictionary<int, JObject> BankAccounts = new SortedDictionary<int, JObject>();
		public SortedDictionary<int, JObject> Conversations = new SortedDictionary<int, JObject>();
		public SortedDictionary<int, JObject> Tasks = new SortedDictionary<int, JObject>();
		public SortedDictionary<int, JObject> Journals = new SortedDictionary<int, JObject>();
		public Dictionary<string, StoredFile> Files = new Dictionary<string, StoredFile>();
		public List<JObject> Activities = new List<JObject>();
		public JObject Dashboard;
		public int DashboardCount;
	}

	public class ConnectStore
	{
		public string ClientId = "client";
		public string ClientSecret = "secret";
		public int TokenLifetimeSeconds = 3600;
		public string ApiVersion = "1.0";
		public List<ConnectUser> Users = new List<ConnectUser>();
		public List<ConnectCompany> Companies = new List<ConnectCompany>();
		public Dictionary<string, string> Flags = new Dictionary<string, string>();
		public Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
		private int nextId = 1;

		public int NextId()
		{
			return nextId++;
		}

		public ConnectUser AddUser(string username, string password, string firstName, string lastName, bool accountant)
		{
			ConnectUser user = new ConnectUser { Id = NextId(), Username = username, Password = password };
			user.Profile = new JObject
			{
				["name"] = firstName + " " + lastName,
				["email"] = username.Contains("@") ? username : username + "@127.0.0.1",
				["first_name"] = firstName,
				["last_name"] = lastName,
				["language"] = "en",
				["roles"] = new JArray(accountant ? "accountant" : "customer"),
				["permissions"] = new JArray("documents", "tasks", "conversations"),
				["is_accountant"] = accountant
			};
			Users.Add(user);
			return user;
		}

		public ConnectCompany AddCompany(string name, string identifier, params ConnectUser[] users)
		{
			ConnectCompany company = new ConnectCompany { Id = NextId() };
			company.Data = new JObject
			{
				["name"] = name,
				["identifier"] = identifier,
				["country"] = "BE",
				["start_year"] = DateTime.Today.Year,
				["is_accountant"] = false,
				["inbound_emails"] = new JArray(),
				["features"] = new JArray()
			};
			foreach (ConnectUser user in users)
				company.UserIds.Add(user.Id);
			Companies.Add(company);
			return company;
		}

		/// <summary>
		/// The accounts a fresh server holds: the given user and an accountant, sharing two companies.
		/// </summary>
		public void Seed(string username, string password)
		{
			ConnectUser user = AddUser(username, password, "Demo", "User", false);
			ConnectUser accountant = AddUser("accountant", password, "Office", "Accountant", true);
			AddCompany("Company One", "BE0000000097", user, accountant);
			AddCompany("Company Two", "BE0000000196", user, accountant);
		}
	}
}
