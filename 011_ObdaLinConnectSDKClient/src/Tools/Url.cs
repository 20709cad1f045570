/*
 * Builds a request URL from the connection host plus a path, appending URL-encoded parameters with
 * ? first and & for each later one.
 */
using System;
using System.Web;

namespace ObdaLin.Connect.SDK.Client.Tools
{
	public class Url
	{
		protected String url;

		public Url(Connection connection, String path)
		{
			this.url = connection.Auth.host + path;
		}

		/// <summary>
		/// Null ints are skipped, and so are empty strings unless addIfEmpty is set. For example,
		/// Add("page", 2) then Add("q", "a b") gives path?page=2&amp;q=a+b.
		/// </summary>
		public void Add(String name, int? value)
		{
			if (value.HasValue)
			{
				Add(name, value.Value.ToString(), false);
			}
		}

		public void Add(String name, bool value)
		{
			Add(name, value ? "true" : "false", false);
		}

		public void Add(String name, String value, bool addIfEmpty = false)
		{
			if (String.IsNullOrEmpty(value) && !addIfEmpty)
			{
				return;
			}
			String separator = "?";
			if (this.url.Contains("?"))
			{
				separator = "&";
			}
			this.url = this.url + separator + name + "=" + HttpUtility.UrlEncode(value);
		}

		public Uri ToUri()
		{
			return new Uri(this.url);
		}
	}
}
