/*
 * Computes a lowercase hexadecimal digest of either a string or a file's bytes. Callers set
 * HashMethod, then StringToHash or HashFile, and HashAlgo before calling DoHash; the defaults are
 * string mode and SHA-1. DoHash gathers the bytes, picks the algorithm and passes both to
 * ComputeHash, and when either is missing it logs why and returns "". Exceptions are logged, not
 * thrown, so "" is the only sign of failure.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace ObdaLin.Functions.Tools
{
    public class ToolHash : _ToolHash
    {
        private HashMethod mHashMethod = HashMethod.STRING;

        public HashMethod HashMethod
        {
            get
            {
                return mHashMethod;
            }
            set
            {
                mHashMethod = value;
            }
        }

        /// <summary>
        /// Path that DoHash reads in file mode; it is also passed as the source text when an
        /// exception is logged.
        /// </summary>
        private string mHasFile = "";

        public string HashFile
        {
            get
            {
                return mHasFile;
            }
            set
            {
                mHasFile = value;
            }
        }

        private string mStringToHash = "";

        public string StringToHash
        {
            get
            {
                return mStringToHash;
            }
            set
            {
                mStringToHash = value;
            }
        }

        private HashAlgo mHashAlgo = HashAlgo.SHA1;

        public HashAlgo HashAlgo
        {
            get
            {
                return mHashAlgo;
            }
            set
            {
                mHashAlgo = value;
            }
        }

        public string DoHash()
        {
            string str = "";
            byte[] numArrays = null;
            HashAlgorithm hashAlgorithm = null;
            try
            {
                HashMethod hashMethod = mHashMethod;
                if (hashMethod == HashMethod.STRING)
                {
                    // An empty string leaves the byte array null, so DoHash logs "No data" and
                    // returns "" rather than the digest of zero bytes. A null string fails in
                    // GetBytes, and the catch logs it, which also gives "".
                    if (mStringToHash != "")
                    {
                        // UTF-8 keeps every character, so different strings give different bytes
                        // to hash.
                        numArrays = Encoding.UTF8.GetBytes(mStringToHash);
                    }
                }
                else if (hashMethod == HashMethod.FILE)
                {
                    // A missing file is logged here but the method carries on; with no bytes it
                    // then also logs "No data" and returns "".
                    if (File.Exists(mHasFile))
                    {
                        numArrays = File.ReadAllBytes(mHasFile);
                    }
                    else
                    {
                        Logger.Write(string.Concat("File doens't exit ", mHasFile), "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\Tool\\ToolHash.cs", MethodInfo.GetCurrentMethod().Name, 67L);
                    }
                }
                // A HashAlgo value outside these four cases leaves hashAlgorithm null, and that is
                // reported below.
                HashAlgo hashAlgo = HashAlgo;
                switch (hashAlgo)
                {
                    case HashAlgo.MD5:
                        {
                            hashAlgorithm = new MD5CryptoServiceProvider();
                            break;
                        }
                    case HashAlgo.SHA1:
                        {
                            hashAlgorithm = new SHA1CryptoServiceProvider();
                            break;
                        }
                    case HashAlgo.SHA256:
                        {
                            hashAlgorithm = new SHA256CryptoServiceProvider();
                            break;
                        }
                    case HashAlgo.SHA512:
                        {
                            hashAlgorithm = new SHA512CryptoServiceProvider();
                            break;
                        }
                }
                // Both checks run independently, so a missing file together with an unknown
                // algorithm writes two log lines.
                if (hashAlgorithm==null || numArrays==null)
                {
                    if (hashAlgorithm==null)
                    {
                        string str2 = "No crypto service for method ";
                        hashAlgo = HashAlgo;
                        Logger.Write(str2 + hashAlgo.ToString(), "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\Tool\\ToolHash.cs", MethodInfo.GetCurrentMethod().Name, 96L);
                    }
                    if (numArrays ==  null)
                    {
                        Logger.Write("No data", "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\Tool\\ToolHash.cs", MethodInfo.GetCurrentMethod().Name, 100L);
                    }
                }
                else
                {
                    str = ComputeHash(hashAlgorithm, numArrays);
                }
            }
            catch (Exception exception)
            {
                Logger.WriteException(exception, mHasFile != null ? mHasFile : "", "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\Tool\\ToolHash.cs", MethodInfo.GetCurrentMethod().Name, 107L);
            }
            return str;
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits, for example 10 gives "0a" and 255 gives
        /// "ff". The result is therefore twice the digest length: 32 characters for MD5, 40 for
        /// SHA-1, 64 for SHA-256 and 128 for SHA-512.
        /// </summary>
        private string ComputeHash(HashAlgorithm hash, byte[] data)
        {
            byte[] numArray = hash.ComputeHash(data);
            StringBuilder stringBuilder = new StringBuilder();
            // The upper bound is inclusive, so with a 20-byte SHA-1 digest i runs from 0 to 19.
            int length = (int)numArray.Length - 1;
            for (int i = 0; i <= length; i = checked(i + 1))
            {
                stringBuilder.Append(numArray[i].ToString("x2"));
            }
            return stringBuilder.ToString();
        }
    }
}
