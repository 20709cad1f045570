/*
 * JSON helpers that swallow errors: Deserialize returns default(T) for empty or invalid input, and
 * Serialize returns an empty string on failure.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObdaLin.Connect.SDK.Client.Tools
{
	public class JTools
	{
		public static T Deserialize<T>(String str)
		{
			T ret = default(T);
			if (!String.IsNullOrEmpty(str))
			{
				try
				{
					ret = JsonConvert.DeserializeObject<T>(str);
				}
				catch
				{
				}
			}
			return ret;
		}

		public static String Serialize(Object obj)
		{
			String ret = "";
			try
			{
				ret = JsonConvert.SerializeObject(obj);
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Wraps one value under one key, so ("with", new[]{1,2}) gives {"with":[1,2]}.
		/// </summary>
		public static JObject ToJObject(String key, Object value)
		{
			JObject ret = new JObject();
			ret.Add(key, JToken.FromObject(value));
			return ret;
		}
	}
}
