using System.Security.Cryptography;
using System.Text;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tools
{
    /// <summary>
    /// File helpers: the name part of a path and the checksum the API keeps for a file's bytes.
    /// </summary>
    public class FTools
    {
        /// <summary>
        /// Name of the file at the end of a path, whichever separator ("\" or "/") the path uses.
        /// </summary>
        public static string GetName(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// MD5 of the raw bytes as lower-case hexadecimal, the form of File.checksum.
        /// </summary>
        public static string ComputeHash(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(data);
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < hash.Length; ++i)
                    builder.Append(hash[i].ToString("x2"));
                return builder.ToString();
            }
        }
    }
}
