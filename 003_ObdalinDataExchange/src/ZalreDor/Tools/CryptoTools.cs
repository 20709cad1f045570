/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, producing and accepting Base64 text.
 * Both methods derive a 256-bit key from a password and the shared salt through
 * Rfc2898DeriveBytes, and both use the same fixed IV. When no password is given, they fall back to
 * a built-in one, so a string only decrypts with the password it was encrypted with. Encrypt pads
 * with zero bytes; Decrypt removes no padding and instead strips trailing NUL characters.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace ZalreDor.Tools
{
    public static class CryptoTools
    {
        public static class Rijndael
        {
            /// <summary>
            /// Encrypt and Decrypt both read the salt, IV and default password, so changing any of
            /// them makes earlier ciphertext undecryptable.
            /// </summary>
            static readonly string SaltKey = "SALT_KEY_PLACEHOLDER";
            static readonly string EncryptorKey = "IV_PLACEHOLDER16";
            static readonly string DefaultPassword = "DEFAULT_PASSWORD_PLACEHOLDER";

            /// <summary>
            /// Permet de crypter en utilisant l'algorithme rijndael
            /// </summary>
            /// <param name="plainText">Chaine de caractère décryptée</param>
            public static string Encrypt(string plainText, string PasswordHash = "")
            {
                if (String.IsNullOrEmpty(PasswordHash))
                    PasswordHash = DefaultPassword;

                byte[] utf8EncryptedText = Encoding.UTF8.GetBytes(plainText);
                // 256 / 8 gives a 32-byte key.
                byte[] rgbKey = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);

                // Zeros padding fills the last block with zero bytes, so "hello" (5 UTF-8 bytes)
                // becomes one 16-byte block.
                ICryptoTransform encryptor = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros }
                    .CreateEncryptor(rgbKey, Encoding.ASCII.GetBytes(EncryptorKey));

                byte[] cipherTextBytes;
                using (MemoryStream memStrmEncryptedData = new MemoryStream())
                {
                    using (CryptoStream csEncryptedData = new CryptoStream(memStrmEncryptedData, encryptor, CryptoStreamMode.Write))
                    {
                        csEncryptedData.Write(utf8EncryptedText, 0, utf8EncryptedText.Length);
                        // FlushFinalBlock writes the padded last block into the memory stream, so
                        // ToArray must come after it.
                        csEncryptedData.FlushFinalBlock();

                        cipherTextBytes = memStrmEncryptedData.ToArray();
                        csEncryptedData.Close();
                    }
                    memStrmEncryptedData.Close();
                }

                return Convert.ToBase64String(cipherTextBytes);
            }

            /// <summary>
            /// Permet de décrypter en utilisant l'algorithme rijndael
            /// </summary>
            /// <param name="encryptedText">Chaine de caractère cryptée</param>
            public static string Decrypt(string encryptedText, string PasswordHash = "")
            {
                if (String.IsNullOrEmpty(PasswordHash))
                    PasswordHash = DefaultPassword;

                byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
                byte[] rgbKey = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);

                // Decryption removes no padding, so the output is as long as the ciphertext and
                // still ends in the zero bytes Encrypt added.
                ICryptoTransform decryptor = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None }
                    .CreateDecryptor(rgbKey, Encoding.ASCII.GetBytes(EncryptorKey));

                MemoryStream memStrmDecryptedData = new MemoryStream(cipherTextBytes);
                CryptoStream csDecryptedData = new CryptoStream(memStrmDecryptedData, decryptor, CryptoStreamMode.Read);

                // The buffer is sized to the ciphertext because no padding is removed, so that is
                // exactly the decrypted length.
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                int decryptedBytesCount = 0;
                int bytesRead;
                // Read may return fewer bytes than requested, so the loop keeps reading at the
                // advancing offset until it returns 0.
                while ((bytesRead = csDecryptedData.Read(plainTextBytes, decryptedBytesCount, plainTextBytes.Length - decryptedBytesCount)) > 0)
                {
                    decryptedBytesCount += bytesRead;
                }
                memStrmDecryptedData.Close();
                csDecryptedData.Close();

                // For "hello", the 16 decrypted bytes are 5 text bytes plus 11 zeros, which are
                // trimmed here; text that itself ends in NUL characters loses those as well.
                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedBytesCount).TrimEnd("\0".ToCharArray());
            }
        }
    }
}
