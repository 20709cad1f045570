/*
 * Header lookup helpers for an HttpWebResponse. A key must match exactly, including case; when no
 * key matches, the given default is returned.
 */
using System;
using System.Net;

namespace ObdaLin.Connect.SDK.Client.Tools
{
	internal class HttpTools
	{
		public static String GetHeader(HttpWebResponse response, String key, String defaultValue)
		{
			for (int i = 0; i < response.Headers.Keys.Count; i++)
			{
				if (response.Headers.Keys[i] == key)
				{
					return response.Headers[key];
				}
			}
			return defaultValue;
		}

		public static int? GetHeaderInt(HttpWebResponse response, String key, int? defaultValue)
		{
			for (int i = 0; i < response.Headers.Keys.Count; i++)
			{
				int value;
				// A present key whose value is not an integer, such as an HTTP date in
				// Retry-After, also ends with the default.
				if (response.Headers.Keys[i] == key && int.TryParse(response.Headers[key], out value))
				{
					return value;
				}
			}
			return defaultValue;
		}
	}
}
