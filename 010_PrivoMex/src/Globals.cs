/*
 * Holds the connection settings shared by API callers: the base URL, timeout, auth token and log
 * flags. It also writes a timing log, where each WriteLogTime call appends a semicolon-separated
 * line with the step delay and total elapsed time for a named function. Start and end calls
 * bracket a function's timing. Comments in that log are encrypted by StringCipher with a
 * passphrase that is fixed at the "start" call of "login", so that call must come before any
 * logged comment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PrivoMex
{
    public class Globals : IGlobals
    {
        /// <summary>
        /// Encrypts log comments. It stays null until WriteLogTime sees a start call for the login
        /// function.
        /// </summary>
        private string passPhrase;
        private string pwdToUse;

        #region BaseUrl
        public string sBaseUrl { get; private set; }
        /// <summary>
        /// Strips at most one trailing slash, so a URL ending in "/v1/" is stored ending in "/v1",
        /// and one ending in "//" keeps a single slash. A null argument throws.
        /// </summary>
        public void SetBaseUrl(string newBaseUrl)
        {
            // remove last / if any
            if (newBaseUrl.EndsWith("/")) newBaseUrl = newBaseUrl.Substring(0, newBaseUrl.Length -1);
            sBaseUrl = newBaseUrl;
        }
        /// <summary>
        /// Starts with the default API URL and a timeout value of 10000.
        /// </summary>
        public Globals()
        {
            SetBaseUrl("https://api.ledgerhub.example/api/v1");
            SetTimeOut(10000);
        }

        public string GetBaseUrlForSDK()
        {
            if (sBaseUrl.EndsWith("/api/v1")) return sBaseUrl.Substring(0, sBaseUrl.Length - 3);
            return sBaseUrl;
        }
        #endregion

        #region log
        public bool bWithLog { get; private set; }
        public void SetWithLog(bool withLog)
        {
            bWithLog = withLog;
        }
        #endregion

        #region token
        public AuthToken auth_token { get; private set; }
        public void setToken(AuthToken newToken)
        {
            auth_token = newToken;
        }
        /// <summary>
        /// Builds a new token that carries only the access token, so token_type and refresh_token
        /// stay null and expires_in stays 0.
        /// </summary>
        public void SetToken(AuthResponseCOM auth)
        {
            auth_token = new AuthToken();
            auth_token.access_token = auth.access_token;
        }
        #endregion

        #region Timeout
        public int iTimeOut { get; private set; }
        public void SetTimeOut(int newTimeOut)
        {
            iTimeOut = newTimeOut;
        }
        /// <summary>
        /// A string that does not parse as an int leaves the previous timeout unchanged.
        /// </summary>
        public void SetTimeOut(string newTimeOut)
        {
            if (int.TryParse(newTimeOut, out int q)) iTimeOut = q;
        }
        #endregion

        #region log time
        public bool bWithLogTime { get; private set; }
        public void SetWithLogTime(bool withLog)
        {
            bWithLogTime = withLog;
        }

        /// <summary>
        /// When set before the login start call, this value becomes the passphrase. Otherwise one
        /// is built from that call's timestamp.
        /// </summary>
        internal void SetLogTimePwd(string value) { pwdToUse = value; }
        /// <summary>
        /// Both dictionaries are keyed by function name. One keeps each function's start time and
        /// the other its last step time, so several functions can be timed at once.
        /// </summary>
        private Dictionary<string, DateTime> dicoStartTime = new Dictionary<string, DateTime>();
        private Dictionary<string, DateTime> dicoPreviousTime = new Dictionary<string, DateTime>();
        private DateTime startTime;
        private DateTime previousTime;
        internal string logTimeFileName { get; set; }
        private StreamWriter writerLogTime;
        /// <summary>
        /// Does nothing unless time logging is on. The header row is written only when the file
        /// does not exist yet, and after an end call closes the writer, the next call reopens the
        /// file in append mode.
        /// </summary>
        internal void WriteLogTime(string function, string call, string comment = "")
        {
            if (!bWithLogTime) return;
            if (!File.Exists(logTimeFileName))
            {
                writerLogTime = File.AppendText(logTimeFileName);
                writerLogTime.WriteLine("Time; Function; Call; Data; Elapsed time between step (ms); Total elapsed time (ms) ");
            }
            if (writerLogTime == null) writerLogTime = File.AppendText(logTimeFileName);
            TimeSpan delaiMilli = new TimeSpan(0), sinceStart = new TimeSpan(0);
            DateTime x = DateTime.Now;
            string strTime = x.ToString("yyyy/MM/dd HH:mm:ss.fffffff");
            // passphrase required to encrypt/decrypt comments
            if (call.ToLower().StartsWith("start") && function.ToLower().Equals("login"))
            {
                if (string.IsNullOrEmpty(pwdToUse))
                    passPhrase = string.Format("Slow issue the {0} @Connect", strTime);
                else
                    passPhrase = pwdToUse;
            }

            // Only a call exactly equal to "start", in any case, resets the timers, while the
            // passphrase check above accepts any call that begins with "start". A function seen
            // here for the first time gets both times set to now, so both of its deltas are 0. For
            // example, a start at t=0 followed by steps at 120 ms and 200 ms logs a delay of 120
            // then 80, and a total of 120 then 200.
            if (call.ToLower() != "start")
            {
                if (dicoStartTime.ContainsKey(function)) startTime = dicoStartTime[function];
                else { dicoStartTime.Add(function, x); startTime = x; }
                if (dicoPreviousTime.ContainsKey(function)) previousTime = dicoPreviousTime[function];
                else { dicoPreviousTime.Add(function, x); previousTime = x; }
                sinceStart = x.Subtract(startTime);
                delaiMilli = x.Subtract(previousTime);
                previousTime = x;
                dicoPreviousTime[function] = x;
            }
            else
            {
                if (!dicoStartTime.ContainsKey(function)) dicoStartTime.Add(function, x); else dicoStartTime[function] = x;
                if (!dicoPreviousTime.ContainsKey(function)) dicoPreviousTime.Add(function, x); else dicoPreviousTime[function] = x;
            }
            // pad with dots the function name to reflect the nesting
            int nesting = dicoStartTime.Keys.ToList().IndexOf(function);
            string funcName = nesting > 0
                ? function.PadLeft(function.Length + nesting, '.')
                : function;
            // comment must be encrypted with a passphrase
            string comm = string.IsNullOrEmpty(comment) ? "" : StringCipher.Encrypt(comment, passPhrase);
            writerLogTime.WriteLine($"{strTime}; {funcName}; {call}; {comm}; {delaiMilli.TotalMilliseconds}; {sinceStart.TotalMilliseconds}");
            // An end call forgets the function's timers and closes the shared writer, even if
            // other functions are still being timed.
            if (call.ToLower().StartsWith("end"))
            {
                if (dicoPreviousTime.ContainsKey(function)) dicoPreviousTime.Remove(function);
                if (dicoStartTime.ContainsKey(function)) dicoStartTime.Remove(function);
                writerLogTime.Close();
                writerLogTime = null;
            }
        }
        /// <summary>
        /// Does nothing when no writer is open, so it can be called more than once.
        /// </summary>
        public void CloseLogTime()
        {
            if (writerLogTime != null)
            {
                writerLogTime.Close();
                writerLogTime = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Encrypts text with Rijndael in CBC mode with PKCS7 padding. The key comes from PBKDF2 over
    /// the passphrase with a random salt.
    /// </summary>
    internal static class StringCipher
    {
        private const int Keysize = 256;  // This constant determines the block size in bits
        private const int DerivationIterations = 1000; // This constant is the number of iterations of the password key derivation.

        /// <summary>
        /// The output is 32 salt bytes, then 32 IV bytes, then the ciphertext, padded to a whole
        /// number of 32-byte blocks. For example, a 10-byte comment gives 32 bytes of ciphertext,
        /// 96 bytes in all, and 128 Base64 characters.
        /// </summary>
        internal static string Encrypt(string plainText, string passPhrase)
        {
            // Salt and IV is randomly generated each time, but is preprended to encrypted data
            // so that the same Salt and IV values can be used when decrypting.
            // The result is base64-encoded.
            byte[] saltStringBytes = Generate256BitsRandom();
            byte[] ivStringBytes = Generate256BitsRandom();
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
            {
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.BlockSize = Keysize;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;

                    var keyBytes = password.GetBytes(32); //for a 256-bit key
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                cryptoStream.FlushFinalBlock();
                                // The stream is read only after FlushFinalBlock, so the final
                                // padded block is included.
                                var cipherTextBytes = saltStringBytes.Concat(ivStringBytes).ToArray().Concat(memoryStream.ToArray()).ToArray();
                                memoryStream.Close();
                                cryptoStream.Close();
                                return Convert.ToBase64String(cipherTextBytes);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each call returns 32 fresh random bytes, which serve as both the salt and the IV.
        /// </summary>
        private static byte[] Generate256BitsRandom()
        {
            var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            using (RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }

    }
}
