/*
 * Encrypts and decrypts strings with AES under a key derived from a pass phrase and a per-call
 * random salt, and classifies a signing certificate file. SetSigningCertificate stores a path and
 * password, which checkCertificate later reads to load the certificate and return a status.
 * checkCertificate also records a message that GetLastErrorMessage returns, so hosts call
 * SetSigningCertificate, then checkCertificate, then GetLastErrorMessage.
 */
namespace ObdaLin.Functions.Security;

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

/// <summary>
/// Encrypts the provider config and token files with a pass phrase (AES-256, key derived from the
/// pass phrase and a random salt), and checks the signing certificate chosen by the host.
/// </summary>
[ComVisible(true)]
[Guid("5B1C2E7A-0D43-4F6B-9E55-3C1A7F0B8D21")]
[ClassInterface(ClassInterfaceType.None)]
public class ToolSecurity : IToolSecurity
{
    /// <summary>
    /// The values are set explicitly, and COM callers receive them as integers, so renumbering
    /// changes what those callers see.
    /// </summary>
    public enum CertificatesStatus
    {
        Valid = 0,
        NotSet = 1,
        NotFound = 2,
        Unreadable = 3,
        NoPrivateKey = 4,
        NotYetValid = 5,
        Expired = 6
    }

    /// <summary>
    /// Both constants must match between EncryptString and DecryptString, so changing either makes
    /// existing cipher texts undecryptable.
    /// </summary>
    const int SaltSize = 16;
    const int Iterations = 10000;

    private string certificateFilePath = "";
    private string certificatePrivateKey = "";
    private string lastErrorMessage = "";

    /// <summary>
    /// Returns base64 of salt + IV + cipher text.
    /// </summary>
    public static string EncryptString(string plainText, string passPhrase)
    {
        // A fresh salt per call gives the same text and pass phrase a different key and output
        // each time.
        byte[] salt = new byte[SaltSize];
        using (var rng = RandomNumberGenerator.Create())
            rng.GetBytes(salt);

        using (var aes = Aes.Create())
        using (var key = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
        {
            // 32 bytes gives an AES-256 key.
            aes.Key = key.GetBytes(32);
            aes.GenerateIV();
            using (var output = new MemoryStream())
            {
                // The layout is 16 salt bytes, a 16-byte IV, then cipher text; a 5-byte text pads
                // to one 16-byte block, giving 48 bytes, which is 64 base64 characters.
                output.Write(salt, 0, salt.Length);
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(data, 0, data.Length);
                }
                // The CryptoStream has already been disposed, which writes the final padded block;
                // ToArray still works on the closed MemoryStream.
                return Convert.ToBase64String(output.ToArray());
            }
        }
    }

    /// <summary>
    /// Throws (CryptographicException or FormatException) on a wrong pass phrase or damaged text.
    /// </summary>
    public static string DecryptString(string cipherText, string passPhrase)
    {
        byte[] all = Convert.FromBase64String(cipherText);
        byte[] salt = new byte[SaltSize];
        Array.Copy(all, 0, salt, 0, SaltSize);

        using (var aes = Aes.Create())
        using (var key = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
        {
            // AES has a 128-bit block, so this reads 16 IV bytes, matching GenerateIV.
            byte[] iv = new byte[aes.BlockSize / 8];
            Array.Copy(all, SaltSize, iv, 0, iv.Length);
            aes.Key = key.GetBytes(32);
            aes.IV = iv;
            // The offset is 32, and everything after it is cipher text.
            int offset = SaltSize + iv.Length;
            using (var input = new MemoryStream(all, offset, all.Length - offset))
            using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
            using (var reader = new StreamReader(crypto, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }

    [PreserveSig]
    public void SetSigningCertificate(string certificateFilePath, string certificatePrivateKey)
    {
        // Null is stored as empty, so checkCertificate reports NotSet for it.
        this.certificateFilePath = certificateFilePath ?? "";
        this.certificatePrivateKey = certificatePrivateKey ?? "";
    }

    [PreserveSig]
    public CertificatesStatus checkCertificate()
    {
        // The message is cleared first, so an earlier failure does not linger after a Valid
        // result.
        lastErrorMessage = "";
        if (certificateFilePath == "")
        {
            lastErrorMessage = "No signing certificate set";
            return CertificatesStatus.NotSet;
        }
        if (!File.Exists(certificateFilePath))
        {
            lastErrorMessage = "Certificate file not found: " + certificateFilePath;
            return CertificatesStatus.NotFound;
        }
        try
        {
            // A wrong password or an unparsable file throws here and is reported as Unreadable
            // below.
            using (var certificate = new X509Certificate2(certificateFilePath, certificatePrivateKey))
            {
                if (!certificate.HasPrivateKey)
                {
                    lastErrorMessage = "The certificate has no private key";
                    return CertificatesStatus.NoPrivateKey;
                }
                // Checks run in order (private key, start date, end date), and only the first
                // failure is reported.
                if (DateTime.Now < certificate.NotBefore)
                {
                    lastErrorMessage = "The certificate is valid from " + certificate.NotBefore;
                    return CertificatesStatus.NotYetValid;
                }
                if (DateTime.Now > certificate.NotAfter)
                {
                    lastErrorMessage = "The certificate expired on " + certificate.NotAfter;
                    return CertificatesStatus.Expired;
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from loading or checking becomes Unreadable and carries its own
            // message.
            lastErrorMessage = ex.Message;
            return CertificatesStatus.Unreadable;
        }
        return CertificatesStatus.Valid;
    }

    [PreserveSig]
    public string GetLastErrorMessage()
    {
        // The message is empty after a Valid result or before any check.
        return lastErrorMessage;
    }
}
