/*
 * Produces a lowercase hex digest of either a string or a file's contents, using MD5, SHA1, SHA256
 * or SHA512. A caller sets HashMethod, then StringToHash or HashFile, and HashAlgo, and then calls
 * DoHash. DoHash first gathers the input bytes, then picks the algorithm object, and hands both to
 * ComputeHash. Missing input, an unknown algorithm or an exception is logged, and the result is an
 * empty string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ObdaLin.Functions.Tools
{
      public class ToolHash : _ToolHash
    {
        /// <summary>
        /// With these defaults, a new instance hashes StringToHash with SHA1. Because that string
        /// starts empty, calling DoHash without setting anything logs "No data" and returns "".
        /// </summary>
        private HashMethod mHashMethod = HashMethod.STRING;
        private string mHasFile = "";
        private string mStringToHash = "";
        private HashAlgo mHashAlgo = HashAlgo.SHA1;
        public HashMethod HashMethod
            {
            get { return mHashMethod; }
            set { mHashMethod = value; }
            }

        public string HashFile
            {
            get { return mHasFile; }
            set { mHasFile = value; }
            }

        public string StringToHash
            {
            get { return mStringToHash; }
            set { mStringToHash = value; }
            }

        public HashAlgo HashAlgo
            {
            get { return mHashAlgo; }
            set { mHashAlgo = value; }
            }


        public String DoHash()
            {
            string toRet = "";
            byte[] arrBytes = null;
            System.Security.Cryptography.HashAlgorithm objHash= null;
            try
                {
                // A HashMethod other than STRING or FILE leaves arrBytes null, which is reported
                // as missing data further down.
                switch (mHashMethod)
                    {
                    case HashMethod.STRING:
                        // An empty string counts as no input, so hashing "" returns "" rather than
                        // a digest. A null string passes this check, makes GetBytes throw, and
                        // ends in the catch block.
                        if (mStringToHash != "")
                            {
                            // UTF-8 keeps every character, so different strings give different
                            // bytes to hash.
                            arrBytes = Encoding.UTF8.GetBytes(mStringToHash);
                            }
                        break;
                    case HashMethod.FILE:
                        if (File.Exists(mHasFile))
                            {
                            arrBytes = File.ReadAllBytes(mHasFile);
                            } else
                            {
                            Logger.Write("File doens't exit " + mHasFile);
                            }
                        
                        break;
                    }
                // Any HashAlgo value without a case here leaves objHash null, so nothing is
                // hashed.
                switch (HashAlgo)
                {
                    case HashAlgo.MD5:
                        objHash = new System.Security.Cryptography.MD5CryptoServiceProvider();
                        break;
                    case HashAlgo.SHA1:
                        objHash = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                        break;
                    case HashAlgo.SHA256:
                        objHash = new System.Security.Cryptography.SHA256CryptoServiceProvider();
                        break;
                    case HashAlgo.SHA512:
                        objHash = new System.Security.Cryptography.SHA512CryptoServiceProvider();
                        break;
                }
                if (objHash != null && arrBytes != null)
                    {
                    toRet = ComputeHash(objHash, arrBytes);
                    } else
                    {
                    // Both checks can log when both the input and the algorithm are missing.
                    if (objHash == null)
                        {
                        Logger.Write("No crypto service for method " + HashAlgo.ToString());
                        }
                    if (arrBytes == null)
                        {
                        Logger.Write("No data");
                        }
                    }
                } catch (Exception lException)
                {
                // Read errors and other exceptions are logged together with the file path, and the
                // method still returns "".
                Logger.WriteException(lException, mHasFile != null?mHasFile:"");
                
                }
            
            return toRet;
            }
        /// <summary>
        /// Writes each digest byte as two lowercase hex digits, so 0x0A becomes "0a". A 32-byte
        /// SHA256 digest therefore gives 64 characters.
        /// </summary>
        String ComputeHash(HashAlgorithm hash, byte[] data)
            {
            byte[] hashData = hash.ComputeHash(data);
            StringBuilder returnValue = new StringBuilder();
            for (int i = 0; i < hashData.Length; i++)
                returnValue.Append(hashData[i].ToString("x2"));
            return returnValue.ToString();
            }


        }
}
