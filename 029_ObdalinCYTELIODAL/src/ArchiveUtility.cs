using System;
using System.IO;
using System.Text;
using log4net;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Ionic.Zip;
using Ionic.Zlib;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    public static class ArchiveUtility
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ArchiveUtility));

        public static void Zip(string sourceDirectory, string zipFileName, string password, bool isUnicode)
        {
            ZipFile zip = null;
            if (isUnicode)
            {
                zip = new ZipFile(Encoding.UTF8);
            }
            else
            {
                zip = new ZipFile();
            }
            if (!string.IsNullOrEmpty(password))
            {
                zip.Password = password;
            }
            zip.ZipErrorAction = ZipErrorAction.Throw;
            zip.CompressionLevel = CompressionLevel.BestCompression;
            zip.CompressionMethod = CompressionMethod.BZip2;
            // Entries take the settings made before they are added. AES comes after them, so a
            // password gives the weak PKZip encryption: DotNetZip cannot read BZip2 entries back
            // under AES, and AES without a password cannot be saved.
            zip.AddDirectory(sourceDirectory);
            zip.Encryption = EncryptionAlgorithm.WinZipAes256;
            zip.ParallelDeflateThreshold = -1;
            zip.Save(zipFileName);
            zip.Dispose();
        }

        public static void Unzip(string sourceArchive, string destinationDirectory, string password)
        {
            using (ZipFile zip = ZipFile.Read(sourceArchive))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                zip.ExtractAll(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>
        /// Unpack a Obdalin' ZIP archive containing a nested archive
        /// </summary>
        /// <param name="sourceArchive"></param>
        /// <returns></returns>
        public static UnpackObdalinArchiveOperationResult UnpackObdalinDbfZip(string sourceArchive)
        {
            log.DebugFormat("Unpacking Obdalin ZIP {0}", sourceArchive);

            //create temporary directory
            string workingDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(workingDirectory);

            //unpack the archive
            Unzip(sourceArchive, workingDirectory, null);

            //there should be a single file in the directory
            var parentDir = new DirectoryInfo(workingDirectory);
            var nestedArchivePath = parentDir.GetFiles()[0].FullName;

            //unpack the nested archive
            string unzippedDirectory = Path.Combine(workingDirectory, "nested");

            var nestedArchiveName = nestedArchivePath;
            var nestedArchivePrefix = nestedArchiveName.Substring(nestedArchiveName.LastIndexOf("@") + 1, nestedArchiveName.LastIndexOf(".") - nestedArchiveName.LastIndexOf("@") - 1);

            Unzip(nestedArchivePath, unzippedDirectory, null);

            var result = new UnpackObdalinArchiveOperationResult()
                {
                    Path = unzippedDirectory,
                    ArchivePrefix = nestedArchivePrefix
                };

            return result;
        }


    }
}
