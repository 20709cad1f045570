/*
 * Hashes text and files with MD5 into hex strings, and encrypts or decrypts strings with any
 * SymmetricAlgorithm whose key and IV are derived from a password and salt by Rfc2898DeriveBytes.
 * The three text hash methods differ only in how the string is turned into bytes. EncryptPassword
 * and DecryptPassword apply TripleDES with the same fixed password and salt, so each reverses the
 * other, and the encrypted form is Base64 text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Obdalin.CYTELIO.DAL
{
    public class Encryptor
    {
        #region static methods

        public static string ToMD5Default(string input, bool upperCase = false)
        {
            try
            {
                // Two hex digits per byte, so the 16-byte MD5 hash always becomes 32 characters;
                // byte 10 gives "0a", or "0A" when upperCase is set.
                string format = upperCase ? "X2" : "x2";
                MD5 md5Hasher = MD5.Create();
                // Encoding.Default depends on the runtime and machine (the ANSI code page on .NET
                // Framework, UTF-8 on .NET Core), so the same non-ASCII input can hash differently
                // across machines.
                byte[] data = Encoding.Default.GetBytes(input);
                byte[] hash = md5Hasher.ComputeHash(data);
                StringBuilder sBuilder = new StringBuilder();

                foreach (byte d in hash)
                {
                    sBuilder.Append(d.ToString(format));
                }

                return sBuilder.ToString();
            }
            catch
            {
                // The catch only rethrows, so exceptions such as ArgumentNullException for a null
                // input reach the caller unchanged.
                throw;
            }
        }

        public static string ToMD5ASCII(string input, bool upperCase = false)
        {
            try
            {
                string format = upperCase ? "X2" : "x2";
                MD5 md5Hasher = MD5.Create();
                // ASCII turns every non-ASCII character into '?', so "é" and "?" give the same
                // hash.
                byte[] data = Encoding.ASCII.GetBytes(input);
                byte[] hash = md5Hasher.ComputeHash(data);
                StringBuilder sBuilder = new StringBuilder();

                foreach (byte d in hash)
                {
                    sBuilder.Append(d.ToString(format));
                }

                return sBuilder.ToString();
            }
            catch
            {
                throw;
            }
        }

        public static string ToMD5UTF8(string input, bool upperCase = false)
        {
            try
            {
                string format = upperCase ? "X2" : "x2";
                MD5 md5Hasher = MD5.Create();
                // UTF-8 gives the same bytes on every machine, unlike ToMD5Default.
                byte[] data = Encoding.UTF8.GetBytes(input);
                byte[] hash = md5Hasher.ComputeHash(data);
                StringBuilder sBuilder = new StringBuilder();

                foreach (byte d in hash)
                {
                    sBuilder.Append(d.ToString(format));
                }

                return sBuilder.ToString();
            }
            catch
            {
                throw;
            }
        }
        public static string GetFileMd5Hash(string filename)
        {
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(0, SeekOrigin.Begin);
                System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                // BitConverter yields uppercase pairs joined by dashes, such as "0A-1B"; removing
                // the dashes and lowering the case gives the same form the text hash methods
                // produce with upperCase false.
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", string.Empty).ToLower();
            }
        }

        public static string EncryptPassword(string password)
        {
            string strPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";
            string strSalt = "ENCRYPTION_SALT_PLACEHOLDER";

            //Encrypt a string using the TripleDES Framework encryption key
            return Encrypt<TripleDESCryptoServiceProvider>(password, strPassword, strSalt);
        }

        public static string DecryptPassword(string password)
        {
            string strPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";
            string strSalt = "ENCRYPTION_SALT_PLACEHOLDER";

            //Unscramble a string using the TripleDES Framework encryption key
            return Decrypt<TripleDESCryptoServiceProvider>(password, strPassword, strSalt);
        }

        /// <summary>
        /// Encrypt a string using dual encryption method (by Pwd)
        /// </summary>
        /// <param name="value">String to be encrypted</param>
        /// <param name="password">Password</param>
        /// <returns>Encrypted string</returns>
        public static string Encrypt<T>(string value, string password, string salt)
            where T : SymmetricAlgorithm, new()
        {
            var deriveBytes = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
            T t = new T();
            // KeySize and BlockSize are in bits, so >> 3 divides by 8: the TripleDES defaults of
            // 192 and 64 give a 24-byte key and an 8-byte IV. The key bytes are taken first and
            // the IV bytes next from the same derived stream, so Decrypt must request them in the
            // same order.
            byte[] key = deriveBytes.GetBytes(t.KeySize >> 3);
            byte[] iv = deriveBytes.GetBytes(t.BlockSize >> 3);//Init vector
            var transform = t.CreateEncryptor(key, iv);
            byte[] b;
            using (var memStream = new MemoryStream())
            {
                using (var crypStream = new CryptoStream(memStream, transform, CryptoStreamMode.Write))
                {
                    // The text is written as UTF-16 (Encoding.Unicode), and Decrypt must read it
                    // back with the same encoding.
                    using (var stmWriter = new StreamWriter(crypStream, Encoding.Unicode))
                    {
                        stmWriter.Write(value);
                    }
                }

                // ToArray runs after the writer and the CryptoStream are disposed, because
                // disposing flushes the final padded block; reading earlier would lose it.
                b = memStream.ToArray();
            }

            return Convert.ToBase64String(b);
        }

        /// <summary>
        /// decrypt a string using dual encryption method (by Pwd)
        /// </summary>
        /// <param name="text">String to be decrypted</param>
        /// <param name="password">Password</param>
        /// <returns>Decrypted string</returns>
        public static string Decrypt<T>(string text, string password, string salt) where T : SymmetricAlgorithm, new()
        {
            try
            {
                var deriveBytes = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
                T t = new T();
                byte[] key = deriveBytes.GetBytes(t.KeySize >> 3);
                byte[] iv = deriveBytes.GetBytes(t.BlockSize >> 3);
                var transform = t.CreateDecryptor(key, iv);

                using (var memStream = new MemoryStream(Convert.FromBase64String(text)))
                {
                    using (var crypStream = new CryptoStream(memStream, transform, CryptoStreamMode.Read))
                    {
                        using (var stmReader = new StreamReader(crypStream, Encoding.Unicode))
                            return stmReader.ReadToEnd();
                    }
                }
            }
            catch
            {
                // Any failure, such as text that is not Base64 or was not encrypted with this key,
                // returns the input unchanged, so callers get no signal that decryption failed.
                return text;
            }
        }
        #endregion
    }
}
