/*
 * Builds a request address step by step: a constructor sets the base (host plus controller), each
 * chained Add appends one URL-encoded query parameter to this same instance, and ToUri turns the
 * result into a Uri.
 */
using System;
using System.Web;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tools
{
    public class Url
    {
        protected string url;

        public Url(string url)
        {
            this.url = url;
        }

        public Url(Connection connection, string controller)
        {
            this.url = connection.Auth.host + controller;
        }

        public Url Add(string name, int value)
        {
            return Add(name, value.ToString());
        }

        public Url Add(string name, bool value)
        {
            return Add(name, value ? "true" : "false");
        }

        public Url Add(string name, string value)
        {
            var token = "?";
            // The first parameter opens the query with "?" and later ones join with "&", e.g. base
            // "h/c" then Add("a", 1) and Add("b", true) gives "h/c?a=1&b=true".
            if (url.Contains("?"))
                token = "&";
            url = url + token + name + "=" + HttpUtility.UrlEncode(value);
            return this;
        }

        /// <summary>
        /// Adds the trailing "/" a base host needs before a controller name is appended.
        /// </summary>
        public static string AddSeparator(string host)
        {
            if (!string.IsNullOrEmpty(host) && host[host.Length - 1] != '/')
                host += "/";
            return host;
        }

        public Uri ToUri()
        {
            return new Uri(url);
        }
    }
}
