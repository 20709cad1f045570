/*
 * Encrypts a UTF-8 string with Rijndael in ECB mode and returns the ciphertext as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace NorlaLio
{
    public class Decrypt
    {
        public String EncryptAes128ECB64(string clearText, string strKey, string strIv)
        {
            byte[] clearBytes = Encoding.UTF8.GetBytes(clearText);
            // The key's UTF-8 bytes must be 16, 24 or 32 long, or CreateEncryptor throws. ECB
            // encrypts each 16-byte block on its own, with PKCS7 padding by default.
            byte[] cleDesBytes = Encoding.UTF8.GetBytes(strKey);
            byte[] IvDesBytess = Encoding.UTF8.GetBytes(strIv);

            RijndaelManaged chiffrage = new RijndaelManaged();
            chiffrage.Mode = CipherMode.ECB;

            ICryptoTransform encryptor = chiffrage.CreateEncryptor(cleDesBytes, IvDesBytess);
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(clearBytes, 0, clearBytes.Length);
            cryptoStream.FlushFinalBlock();
            byte[] tabCrypte = memoryStream.ToArray();

            memoryStream.Close();
            cryptoStream.Close();

            return Convert.ToBase64String(tabCrypte);
        }
    }
}
