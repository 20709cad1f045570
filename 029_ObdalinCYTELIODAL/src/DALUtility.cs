using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// File, naming and conversion helpers shared by the DAL.
    /// </summary>
    internal static class DALUtility
    {
        private static readonly Random _random = new Random();
        private const string BOOKYEAR_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Deletes a directory with its content; a missing or empty path does nothing.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                return;
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(path, true);
        }

        /// <summary>
        /// Copies the files of source into target, with the sub directories when recursive.
        /// </summary>
        public static void CopyDirectory(string source, string target, bool recursive)
        {
            if (!Directory.Exists(source))
                return;
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            if (!recursive)
                return;
            foreach (string dir in Directory.GetDirectories(source))
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)), true);
        }

        /// <summary>
        /// A string of the given number of random digits.
        /// </summary>
        public static string RandomNumber(int length)
        {
            StringBuilder sb = new StringBuilder(length);
            lock (_random)
            {
                for (int i = 0; i < length; i++)
                    sb.Append((char)('0' + _random.Next(10)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The legacy folders store a book year as one character: 0-9 then A-Z.
        /// </summary>
        public static int ConvertBookyear(string bookyear)
        {
            int index = BOOKYEAR_CHARS.IndexOf(char.ToUpperInvariant(bookyear.Trim()[0]));
            if (index < 0)
                throw new ArgumentException(string.Format("Invalid book year {0}", bookyear));
            return index;
        }

        /// <summary>
        /// The legacy one-character form of a book year number.
        /// </summary>
        public static string ConvertBookyear(int bookyear)
        {
            if (bookyear < 0 || bookyear >= BOOKYEAR_CHARS.Length)
                throw new ArgumentOutOfRangeException(nameof(bookyear));
            return BOOKYEAR_CHARS[bookyear].ToString();
        }

        /// <summary>
        /// Upper-cases the first letter of each word and lower-cases the others.
        /// </summary>
        public static string CapitalizeFirstWords(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
        }

        /// <summary>
        /// Replaces accented letters by their plain letter.
        /// </summary>
        public static string TextMagic(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Keeps letters, digits and underscores only.
        /// </summary>
        public static string RemoveSpecialChars(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_')
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Name of the assembly holding the object model.
        /// </summary>
        public static string GetOMAssemblyName()
        {
            return typeof(BaseOM).Assembly.GetName().Name;
        }

        /// <summary>
        /// Shallow copy of source.
        /// </summary>
        public static void Clone<T>(T source, out T clone) where T : class
        {
            MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            clone = source == null ? null : (T)memberwiseClone.Invoke(source, null);
        }
    }
}
