// Example host of the DataExchange COM library (created with new, as a COM host would): session, folder, upload,
// list, download, encrypt. Start the DEP stand-in first (stubs/DepServer) with the OBDALIN application as client:
//   mono stubs/DepServer/bin/Debug/net48/DepServer.exe 5090 --client 51fe3a31-0446-4562-b4d0-5f271f2530f0 --user admin:secret
// then: mono ObdalinDataExchange.Example.exe [endpoint] [login] [password]
using System;
using System.IO;
using Obdalin.DataExchange;
using ZalreDor.Tools;

namespace Obdalin.DataExchange.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            string endpoint = args.Length > 0 ? args[0] : "http://127.0.0.1:5090";
            // The work path ends with the directory separator because every later path is built by
            // plain string concatenation, such as work + "note.txt".
            string work = Path.Combine(Path.GetTempPath(), "dep003-example") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(work);

            DepService dep = new DepService();
            dep.SetApplication("OBDALIN");
            dep.SetEndPoint(endpoint);
            dep.SetLanguage("EN");
            // The download directory is given with a trailing separator and created on the next
            // line. The download check further down reads the file back from that same folder
            // under the listed name.
            dep.SetDownloadDirectoryPath(work + "out" + Path.DirectorySeparatorChar);
            Directory.CreateDirectory(work + "out");
            Console.WriteLine("DataExchange " + dep.DLLVersion + " -> " + endpoint);

            Result r = dep.GetTokenSession(args.Length > 1 ? args[1] : "admin", args.Length > 2 ? args[2] : "secret");
            // If login fails, the program prints the error and returns exit code 1, and no step
            // that needs the token runs. Reaching the end returns 0.
            if (!r.IsSuccess)
            {
                Console.WriteLine("login failed: " + r.ErrorCode + " " + r.ErrorMessage);
                return 1;
            }
            string token = r.TokenSession;
            Console.WriteLine("session open, user " + dep.UserGetCurrent(token).User.Login);

            // The folder id taken from this result is the target of the upload below.
            r = dep.GetFolderByCode(token, "EXAMPLE", "BE0123.456.789", true);
            string folderId = r.Folder.id;
            Console.WriteLine("folder " + r.Folder.Name + " " + folderId + " vat " + r.Folder.VatNumber);

            File.WriteAllText(work + "note.txt", "Example upload " + DateTime.Now);
            // The file is uploaded from the work folder under its plain name. The Id of the result
            // is kept as the batch id, which the listing, download and close calls all use.
            r = dep.UploadDocument(token, "admin", "note.txt", work, "", "", folderId, "", dep.CustomTypeUBL, "example", "");
            Console.WriteLine("upload: " + r.IsSuccess + " batch " + r.Id + " " + r.ErrorMessage);
            string batchId = r.Id;

            r = dep.GetDocumentList(token, batchId);
            // List, ListId and ListCheckSum are read at the same index, so entry i of each
            // describes the same document.
            for (int i = 0; i < r.List.Length; i++)
                Console.WriteLine("document " + r.ListId[i] + " " + r.List[i] + " checksum " + r.ListCheckSum[i]);
            // The download takes entry 0 of the three arrays, so the batch must list at least one
            // document.
            Result down = dep.DownloadDocument(token, batchId, r.ListId[0], r.List[0], r.ListCheckSum[0], false, false);
            Console.WriteLine("download: " + down.IsSuccess + " -> " + File.ReadAllText(work + "out" + Path.DirectorySeparatorChar + r.List[0]));

            Console.WriteLine("close batch: " + dep.CloseBatch(token, batchId).IsSuccess + ", closed " + dep.BatchIsClosed(token, batchId).IsClosed);

            // The same key is used for both Encrypt and Decrypt, so the printed pair shows the
            // round trip of the sample text.
            string secret = CryptoTools.Rijndael.Encrypt("example text", "example-key");
            Console.WriteLine("rijndael: " + secret + " -> " + CryptoTools.Rijndael.Decrypt(secret, "example-key"));

            // The session is closed last, after every call that passes the token.
            dep.CloseSession(token);
            Console.WriteLine("session closed");
            return 0;
        }
    }
}
