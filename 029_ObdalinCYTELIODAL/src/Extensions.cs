/*
 * Small helpers for the data layer: StringBuilder appenders for SQL identifiers and aliases,
 * null-or-empty tests for collections and Guids, and a few string and list helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;


namespace Obdalin.CYTELIO.DAL
{
    public static class Extensions
    {
        #region StringBuilder
        /// <summary>
        /// Wraps the key in square brackets, so "Name" becomes "[Name]". The exception is "*",
        /// which is appended as is so a select-all stays valid. Returns the same builder for
        /// chaining.
        /// </summary>
        public static StringBuilder AppendSquare(this StringBuilder str, string key)
        {
            if (key != "*")
                str.Append("["+key+"]");
            else
                str.Append(key);
            return str;
        }
        public static void AppendAlias(this StringBuilder str, string alias)
        {
            // Adds an underscore before the alias, so "t1" gives "_t1". Unlike AppendSquare it
            // returns nothing, so it cannot be chained.
            str.Append("_" + alias);
        }
        #endregion
        internal static Boolean IsNullOrEmpty(this System.Collections.ICollection lst)
        {
            return lst == null || lst.Count == 0;
        }
        internal static Boolean IsNULLOrEmpty<T>(this ICollection<T> lst)
        {
            return lst == null || lst.Count == 0;
        }
        public static String GetPartialName(this Assembly asm)
        {
            // Keeps the text before the first comma, so "Lib, Version=..." gives "Lib". Without a
            // comma IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
            return asm.FullName.Substring(0, asm.FullName.IndexOf(",", StringComparison.InvariantCultureIgnoreCase));
        }

        internal static Boolean IsSet(this Guid guid)
        {
            return guid != Guid.Empty;
        }
        internal static Boolean IsNotSet(this Guid guid)
        {
            return !IsSet(guid);
        }
        internal static Boolean IsSet(this Guid? guid)
        {
            return !IsNotSet(guid);
        }
        internal static Boolean IsNotSet(this Guid? guid)
        {
            // A nullable Guid counts as not set when it is null or Guid.Empty; IsSet is the
            // negation.
            return guid == null || guid == Guid.Empty;
        }

        internal static string ToLowerFirstChar(this string value)
        {
            if (value != null && value.Length > 0)
                return char.ToLowerInvariant(value[0]) + value.Substring(1);
            return value;
        }

        /// <summary>
        /// Returns false for a null list or a null predicate. Each item is cast to TSource, so an
        /// item of another type throws InvalidCastException.
        /// </summary>
        internal static bool Any<TSource>(this System.Collections.IList source, Func<TSource, bool> predicate)
        {
            if (source == null || predicate == null)
                return false;
            foreach (var item in source)
            {
                if (predicate((TSource)item))
                    return true;
            }
            return false;
        }
        internal static bool IsNumeric(this string input)
        {
            // Only whole numbers in Int32 range count: "42" gives true, while "4.2" and
            // "3000000000" give false.
            if (int.TryParse(input, out int j))
                return true;

            return false;
        }
    }
}
