/*
 * Extension methods and a path helper that rebuild, from the older APIs .NET Framework 4.8 has,
 * the string, dictionary, SqlConnection and path calls it lacks.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace Obdalin.Database
{
    /// <summary>
    /// The .NET 8 calls this library makes that .NET Framework 4.8 lacks, with the same results.
    /// </summary>
    internal static class Net48Compat
    {
        internal static bool Contains(this string s, string value, StringComparison comparisonType)
        {
            return s.IndexOf(value, comparisonType) >= 0;
        }

        internal static string Replace(this string s, string oldValue, string newValue, StringComparison comparisonType)
        {
            StringBuilder sb = new StringBuilder();
            int start = 0, pos;
            // Scans left to right and resumes after each match, so matches never overlap and
            // inserted text is not searched again: replacing "aa" with "b" in "aaa" gives "ba".
            while ((pos = s.IndexOf(oldValue, start, comparisonType)) >= 0)
            {
                sb.Append(s, start, pos - start).Append(newValue);
                start = pos + oldValue.Length;
            }
            return sb.Append(s, start, s.Length - start).ToString();
        }

        internal static string[] Split(this string s, string separator, StringSplitOptions options = StringSplitOptions.None)
        {
            // The separator is wrapped in an array, the form the 4.8 Split overloads accept.
            return s.Split(new[] { separator }, options);
        }

        internal static string[] Split(this string s, char separator, StringSplitOptions options)
        {
            return s.Split(new[] { separator }, options);
        }

        internal static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
        }

        /// <summary>
        /// System.Data.SqlClient has no connection-wide command timeout; a command's default one stands in.
        /// </summary>
        internal static int CommandTimeout(this SqlConnection connection)
        {
            // A fresh SqlCommand reports its default timeout of 30 seconds. The connection itself
            // is not consulted.
            return new SqlCommand().CommandTimeout;
        }

        internal static string GetRelativePath(string relativeTo, string path)
        {
            // The trailing separator marks relativeTo as a directory. Without it, MakeRelativeUri
            // would treat its last segment as a file name and leave it out of the result.
            Uri from = new Uri(Path.GetFullPath(relativeTo).TrimEnd('\\', '/') + Path.DirectorySeparatorChar);
            // Unescaping turns sequences such as %20 back into literal characters, and the URI's
            // forward slashes are then replaced with the platform separator.
            string relative = Uri.UnescapeDataString(from.MakeRelativeUri(new Uri(Path.GetFullPath(path))).ToString());
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
