/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, passing ciphertext around as Base64.
 * Both methods derive the same 32-byte key from the given password, or from the built-in default
 * when none is given. They use PBKDF2 over a fixed salt and a fixed IV, so text from Encrypt reads
 * back through Decrypt with the same password. Encryption pads with zero bytes, and decryption
 * strips trailing NUL characters instead of removing padding.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZalreDor.Tools
{
    public static class CryptoTools
    {
        #region Rijndael

        public static class Rijndael
        {
            #region Fields

            /// <summary>
            /// The salt and IV are shared by both methods, so changing either leaves existing
            /// ciphertext unreadable.
            /// </summary>
            private static readonly string SaltKey = "SALT_KEY_PLACEHOLDER";
            /// <summary>
            /// Its ASCII bytes must number 16 to match the default 128-bit block size, or creating
            /// the transform throws.
            /// </summary>
            private static readonly string VIKey = "IV_PLACEHOLDER16";
            private static readonly string DefaultPassword = "DEFAULT_PASSWORD_PLACEHOLDER";

            #endregion Fields

            #region Methods

            public static string Encrypt(string plainText, string PasswordHash = "")
            {
                if (String.IsNullOrEmpty(PasswordHash))
                {
                    PasswordHash = DefaultPassword;
                }
                byte[] plainTextBytes = UTF8Encoding.UTF8.GetBytes(plainText);

                Rfc2898DeriveBytes _passwordBytes = new Rfc2898DeriveBytes(PasswordHash, UTF8Encoding.ASCII.GetBytes(SaltKey));
                // 256 / 8 = 32 bytes, giving a 256-bit key.
                byte[] keyBytes = _passwordBytes.GetBytes(256 / 8);

                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;
                // Pads to a multiple of 16 bytes: a 20-byte input becomes 32 bytes, while a
                // 16-byte input gets no extra block.
                symmetricKey.Padding = PaddingMode.Zeros;

                ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, UTF8Encoding.ASCII.GetBytes(VIKey));

                byte[] cipherTextBytes;
                using (MemoryStream memStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        cryptoStream.FlushFinalBlock();
                        // Read only after FlushFinalBlock, so the final padded block is included.
                        cipherTextBytes = memStream.ToArray();
                        cryptoStream.Close();
                    }
                    memStream.Close();
                }
                return Convert.ToBase64String(cipherTextBytes);
            }

            public static string Decrypt(string encryptedText, string PasswordHash = "")
            {
                if (String.IsNullOrEmpty(PasswordHash))
                {
                    PasswordHash = DefaultPassword;
                }
                // Input that is not valid Base64 throws a FormatException here.
                byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
                Rfc2898DeriveBytes _passwordBytes = new Rfc2898DeriveBytes(PasswordHash, UTF8Encoding.ASCII.GetBytes(SaltKey));
                byte[] keyBytes = _passwordBytes.GetBytes(256 / 8);

                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;
                // With no padding removal, the zero bytes added by Encrypt stay in the output, and
                // a wrong password yields garbled text rather than an exception.
                symmetricKey.Padding = PaddingMode.None;

                ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, UTF8Encoding.ASCII.GetBytes(VIKey));
                MemoryStream memStream = new MemoryStream(cipherTextBytes);
                CryptoStream cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read);
                // Decrypted output can never exceed the ciphertext length, so this buffer always
                // has room.
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                int decryptedByteCount = 0;
                int bytesRead;
                while ((bytesRead = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                {
                    decryptedByteCount += bytesRead;
                }
                memStream.Close();
                cryptoStream.Close();
                // Trimming removes the zero padding, but it also removes any NUL characters that
                // ended the original text.
                return UTF8Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
            }

            #endregion Methods
        }

        #endregion Rijndael
    }
}
