/*
 * ToolHash returns the lowercase hexadecimal digest of either a string or a file's contents, using
 * MD5, SHA-1, SHA-256 or SHA-512. Empty input, a missing file or an algorithm value it does not
 * know all give an empty string.
 */
using System.IO;
using ObdaLin.Functions.Tools;
using Xunit;

namespace ObdaLin.Functions.Tests
{
    public class HashTests
    {
        [Fact]
        public void HashOfStringAndFile()
        {
            var hash = new ToolHash();
            hash.HashMethod = HashMethod.STRING;
            hash.StringToHash = "abc";
            hash.HashAlgo = HashAlgo.MD5;
            // The same object is reused; only HashAlgo changes between calls.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", hash.DoHash());
            hash.HashAlgo = HashAlgo.SHA1;
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", hash.DoHash());
            hash.HashAlgo = HashAlgo.SHA256;
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", hash.DoHash());
            hash.HashAlgo = HashAlgo.SHA512;
            Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f", hash.DoHash());

            string file = Path.Combine(TestFiles.NewDir(), "data.bin");
            // WriteAllText writes "abc" as UTF-8 with no byte order mark, so the file digest
            // equals the string digest checked above.
            File.WriteAllText(file, "abc");
            hash.HashMethod = HashMethod.FILE;
            hash.HashFile = file;
            hash.HashAlgo = HashAlgo.SHA256;
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", hash.DoHash());
        }

        [Fact]
        public void HashOfNonAsciiString()
        {
            var hash = new ToolHash { HashMethod = HashMethod.STRING, StringToHash = "caf\u00e9", HashAlgo = HashAlgo.SHA256 };
            // The accented é has different bytes in different encodings, so this expected digest
            // pins the encoding DoHash uses for strings.
            Assert.Equal("850f7dc43910ff890f8879c0ed26fe697c93a067ad93a7d50f466a7028a9bf4e", hash.DoHash());
        }

        [Fact]
        public void NoDataOrUnknownAlgorithmGivesEmpty()
        {
            var hash = new ToolHash { HashMethod = HashMethod.STRING, StringToHash = "" };
            // An empty string gives no digest rather than the digest of zero bytes.
            Assert.Equal("", hash.DoHash());
            hash.HashMethod = HashMethod.FILE;
            hash.HashFile = Path.Combine(TestFiles.NewDir(), "missing.bin");
            Assert.Equal("", hash.DoHash());
            hash.HashMethod = HashMethod.STRING;
            hash.StringToHash = "abc";
            // 0 is passed as the algorithm value to reach the unknown-algorithm case.
            hash.HashAlgo = 0;
            Assert.Equal("", hash.DoHash());
        }
    }
}
