/*
 * Holds the credentials and current token state that a Connection reads and updates in place. One
 * constructor sets up the password grant, where Connection.Start posts this object to get a token.
 * The other sets grant_type to access_token, and the caller then supplies the token through
 * SetAccessToken.
 */
using System;

namespace ObdaLin.Connect.SDK.Client
{
	public class Authentication
	{		
		/// <summary>
		/// Connection.Start serializes this whole object as the token request body, so these public
		/// field names are the JSON keys that get sent.
		/// </summary>
		public String host;
		public String username;
		public String password;
		public String client_id;
		public String client_secret;
		public String access_token;
		public String refresh_token;
		public DateTime expiration;
		public String grant_type = "password";

		//Connection by username/password
		public Authentication(String host, String clientId, String clientSecret, String username, String password)
		{
			this.host = host;
			this.username = username;
			this.password = password;
			this.grant_type = "password";
			this.client_id = clientId;
			this.client_secret = clientSecret;

			// Makes host end with '/', so "h" becomes "h/" and Connection can append paths such as
			// "v1/auth/token" directly.
			if (!String.IsNullOrEmpty(this.host) && this.host[this.host.Length-1] != '/')
			{
				this.host += "/";
			}
		}

		//Connection by access_token
		public Authentication(String host, String clientId, String clientSecret)
		{
			this.host = host;
			this.grant_type = "access_token";
			this.client_id = clientId;
			this.client_secret = clientSecret;

			if (!String.IsNullOrEmpty(this.host) && this.host[this.host.Length - 1] != '/')
			{
				this.host += "/";
			}
		}

		public Authentication SetAccessToken(String accessToken, DateTime expirationTime)
		{
			this.access_token = accessToken;
			this.expiration = expirationTime;
			return this;
		}
	}
}
