/*
 * Covers the document calls of DepService against the shared "dep" server: listing, downloading
 * with a checksum, metadata, approvals, disputes, cartridges and folder modules. It also covers
 * the split-zip uploads to the web service and to Exact Online, and the Rijndael helper of
 * ZalreDor.Tools. Most tests make a new folder with NewFolder, upload one file with Upload, and
 * use the returned batch id with GetDocumentList. In that result the List, ListId and ListCheckSum
 * arrays are read at the same index for one file. fx.NewFile returns a directory path ending in a
 * separator, so file names are joined to it by concatenation.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZalreDor.Tools;

namespace Obdalin.DataExchange.Tests
{
    /// <summary>Documents, split-zip uploads (DEP and Exact Online), disputes, cartridges, modules, Rijndael.</summary>
    [Collection("dep")]
    public class DocumentTests
    {
        readonly DepFixture fx;
        public DocumentTests(DepFixture fx) { this.fx = fx; }

        /// <summary>
        /// Creates a folder under a random code starting with "D" and returns only its id; the code
        /// itself is not kept.
        /// </summary>
        string NewFolder(DepService dep, string token)
        {
            return dep.GetFolderId(token, "admin", DepFixture.Serial, "D" + Guid.NewGuid().ToString("N").Substring(0, 8), "BE0123456789").Id;
        }

        /// <summary>
        /// Uploads one text file by folder id alone, with serial and folder code left empty. It
        /// returns the Result Id, which callers use as the batch id.
        /// </summary>
        string Upload(DepService dep, string token, string folderId, string name, string text)
        {
            Result up = dep.UploadDocument(token, "admin", name, fx.NewFile(name, text), "", "", folderId, "", dep.CustomTypeUBL, "", "");
            Assert.True(up.IsSuccess, up.ErrorMessage);
            return up.Id;
        }

        [Fact]
        public void document_is_listed_downloaded_with_checksum_tagged_and_deleted()
        {
            string token;
            var dep = fx.Open(out token);
            string folderId = NewFolder(dep, token);
            string batchId = Upload(dep, token, folderId, "invoice.xml", "<Invoice/>");

            Result list = dep.GetDocumentList(token, batchId);
            Assert.Equal(new[] { "invoice.xml" }, list.List);
            Assert.True(dep.IsDocumentExist(token, "", batchId, "invoice.xml").IsSuccess);

            // The download lands in fx.WorkDir under the document's name, so any earlier copy is
            // deleted first to make the read below prove this download.
            string local = Path.Combine(fx.WorkDir, "invoice.xml");
            if (File.Exists(local)) File.Delete(local);
            // The checksum from the listing is handed back with the file id so the fetched bytes
            // can be checked against it.
            Result down = dep.DownloadDocument(token, batchId, list.ListId[0], "invoice.xml", list.ListCheckSum[0], false, false);
            Assert.True(down.IsSuccess, down.ErrorMessage);
            Assert.Equal("<Invoice/>", File.ReadAllText(local));
            // ComputeHash on the local copy reproduces the listed checksum, so client and server
            // agree on the hash.
            Assert.Equal(list.ListCheckSum[0], dep.ComputeHash(local));

            // The metadata carries journal type 2 and a note before it is attached to the file.
            var meta = new MetadataDocument { journal = new MetadataJournalType { type = 2 } };
            meta.AddNotes("checked");
            Assert.True(dep.DocumentSetMetaData(token, list.ListId[0], "document", meta).IsSuccess);

            // Deletion takes licence id "lic1" and the file id, after which the batch lists no
            // documents.
            Assert.True(dep.DeleteDocument(token, "lic1", list.ListId[0]).IsSuccess);
            Assert.Empty(dep.GetDocumentList(token, batchId).List);
        }

        [Fact]
        public void download_with_a_wrong_checksum_is_refused()
        {
            string token;
            var dep = fx.Open(out token);
            string batchId = Upload(dep, token, NewFolder(dep, token), "other.xml", "<Other/>");
            Result list = dep.GetDocumentList(token, batchId);
            // "0000" does not match the real checksum, so the download fails with
            // DifferentChecksum.
            Result down = dep.DownloadDocument(token, batchId, list.ListId[0], "other.xml", "0000", false, false);
            Assert.False(down.IsSuccess);
            Assert.Equal((int)InternalErrorType.DifferentChecksum, down.ErrorCode);
        }

        [Fact]
        public void document_approval_rule_is_attached_and_read_back_by_name()
        {
            string token;
            var dep = fx.Open(out token);
            string batchId = Upload(dep, token, NewFolder(dep, token), "to-approve.pdf", "pdf");
            string fileId = dep.GetDocumentList(token, batchId).ListId[0];

            // DocumentApproval takes no session token, only the rule name and the file id.
            Result approval = dep.DocumentApproval("rule-42", fileId);
            Assert.True(approval.IsSuccess, approval.ErrorMessage);
            // The upper-case name still finds the file uploaded as "to-approve.pdf", and Tag
            // carries the rule name.
            Result status = dep.GetJSonApprovalStatus(token, batchId, "TO-APPROVE.PDF");
            Assert.Equal(fileId, status.Id);
            Assert.Contains("rule-42", status.Tag);
            Assert.False(dep.DocumentApproval("rule-42", "no-such-file").IsSuccess);
        }

        [Fact]
        public void big_file_goes_up_as_a_split_password_zip_in_one_ready_batch()
        {
            string token;
            var dep = fx.Open(out token);
            string folderId = NewFolder(dep, token);
            string dir = fx.NewFile("big.bin", "");
            // Seed 3 makes the data repeatable. Random bytes barely compress, so the zip stays
            // near 300 KiB and must be cut into parts.
            var rnd = new Random(3);
            byte[] data = new byte[300 * 1024];
            rnd.NextBytes(data);
            File.WriteAllBytes(dir + "big.bin", data);

            // The folder path is passed without its trailing separator, with a part size of 100.
            // The 300 KiB file must yield at least three listed entries, one of them ending in
            // ".ZIP".
            Result r = dep.UploadToObdaLinOnWeb(token, dir.TrimEnd(Path.DirectorySeparatorChar), "big.bin", folderId, 100);
            Assert.True(r.IsSuccess, r.ErrorMessage);
            Result list = dep.GetDocumentList(token, r.Id);
            Assert.True(list.List.Length >= 3);
            Assert.Contains(list.List, n => n.EndsWith(".ZIP"));
            // The upload closes the batch itself, so it is ready once the call returns.
            Assert.True(dep.BatchIsClosed(token, r.Id).IsClosed);
        }

        [Fact]
        public void exact_online_upload_goes_to_the_licence_of_its_serial()
        {
            string token;
            var dep = fx.Open(out token);
            string dir = fx.NewFile("books.bak", "");
            // 200 KiB of seeded random bytes must give at least two parts at the same part size of
            // 100.
            byte[] data = new byte[200 * 1024];
            new Random(5).NextBytes(data);
            File.WriteAllBytes(dir + "books.bak", data);
            string path = dir.TrimEnd(Path.DirectorySeparatorChar);

            // The batch goes to the licence of DepFixture.Serial. The mailbox is passed with
            // surrounding spaces, and the tokens and date are plain strings.
            Result r = dep.UploadToExactOnline(path, "books.bak", DepFixture.Serial, "Main licence", "INST-1", "m-1", "ADM", "EOL-" + Guid.NewGuid().ToString("N").Substring(0, 6),
                                               "access", "refresh", "2026-12-31", " ap@b.test ", 100);
            Assert.True(r.IsSuccess, r.ErrorMessage);
            Assert.True(dep.GetDocumentList(token, r.Id).List.Length >= 2);
            Assert.True(dep.BatchIsClosed(token, r.Id).IsClosed);

            // An unknown serial makes the whole upload fail.
            Assert.False(dep.UploadToExactOnline(path, "books.bak", "SER-NONE", "Main licence", "INST-1", "m-1", "ADM", "EOL-X",
                                                 "access", "refresh", "2026-12-31", "", 100).IsSuccess);
        }

        [Fact]
        public void dispute_comment_lands_on_the_file_and_needs_an_existing_batch()
        {
            string token;
            var dep = fx.Open(out token);
            string batchId = Upload(dep, token, NewFolder(dep, token), "disputed.pdf", "pdf");
            // DisputeNotify works on a batch id and fails for one that does not exist.
            Assert.True(dep.DisputeNotify(token, batchId, "wrong amount").IsSuccess);
            Assert.False(dep.DisputeNotify(token, "no-such-batch", "x").IsSuccess);

            string fileId = dep.GetDocumentList(token, batchId).ListId[0];
            // DisputeAddCommentToFile works on a file id instead, and an empty id gives NoFileId.
            Assert.True(dep.DisputeAddCommentToFile(token, fileId, "wrong amount").IsSuccess);
            Assert.Equal((int)InternalErrorType.NoFileId, dep.DisputeAddCommentToFile(token, "", "x").ErrorCode);
        }

        [Fact]
        public void cartridges_count_only_ready_unexpired_ones()
        {
            string token;
            var dep = fx.Open(out token);
            // For the seeded serial the last active cartridge is "k1", with 10 used.
            Result last = dep.GetLastActiveCartridge(token, DepFixture.Serial, 4);
            Assert.True(last.IsSuccess, last.ErrorMessage);
            Assert.Equal("k1", last.CartridgeInfo.Id);
            Assert.Equal(10, last.CartridgeInfo.Used);

            Result list = dep.GetLastActiveCartridgeList(token, DepFixture.Serial);
            Assert.Equal(1, list.GetCartridgeinfoListCount());
            Assert.Equal("Standard 100", list.GetCartridgeinfoAtIndex(0).Name);

            // With the flag true one cartridge counts and with false two, so true leaves out a
            // cartridge that false includes.
            Assert.Equal(1, dep.GetCartridgeCount(token, DepFixture.Serial, 4, true).Count);
            Assert.Equal(2, dep.GetCartridgeCount(token, DepFixture.Serial, 4, false).Count);
        }

        [Fact]
        public void module_is_created_once_with_its_settings_and_type_found_and_disabled()
        {
            string token;
            var dep = fx.Open(out token);
            string folderId = NewFolder(dep, token);
            // The settings go in as a string with single quotes, unchanged, and are read back
            // below.
            Result created = dep.ModuleAddFolder(token, folderId, dep.ModulePEPPOLFolder, "{ 'email': 'a@b.test' }");
            Assert.True(created.IsSuccess, created.ErrorMessage);
            // Adding the same module type to the same folder returns the existing Id. The empty
            // settings string does not wipe the stored email, since the read below still finds it.
            Assert.Equal(created.Id, dep.ModuleAddFolder(token, folderId, dep.ModulePEPPOLFolder, "").Id);
            Settings settings = null;
            // Settings are read by folder code, taken from the id through GetFolderCodeFromId's
            // Tag. The ref argument starts null and is filled by the call.
            Assert.True(dep.GetModuleFolderSettings(token, dep.GetFolderCodeFromId(token, folderId).Tag, dep.ModulePEPPOLFolder, new[] { "email" }, ref settings).IsSuccess);
            Assert.Equal("a@b.test", settings.Item(0).Value);
            // An unknown module type is refused.
            Assert.False(dep.ModuleAddFolder(token, NewFolder(dep, token), "NO-SUCH-TYPE", "").IsSuccess);

            Result found = dep.ModuleGetFolder(token, folderId, dep.ModulePEPPOLFolder, false);
            Assert.Equal(created.Id, found.Module.id);
            Assert.Equal("Peppol", found.Module.Name);
            // With the last argument true, ModuleGetFolder finds the module only while it is
            // enabled: it is found after ModuleEnable true and not found after false.
            Assert.True(dep.ModuleEnable(token, created.Id, true).IsSuccess);
            Assert.True(dep.ModuleGetFolder(token, folderId, dep.ModulePEPPOLFolder, true).IsSuccess);
            Assert.True(dep.ModuleEnable(token, created.Id, false).IsSuccess);
            Assert.False(dep.ModuleGetFolder(token, folderId, dep.ModulePEPPOLFolder, true).IsSuccess);
        }

        [Fact]
        public void rijndael_round_trip_and_wrong_password()
        {
            string secret = CryptoTools.Rijndael.Encrypt("SER-0001;Main licence", "pass-1");
            Assert.NotEqual("SER-0001;Main licence", secret);
            Assert.Equal("SER-0001;Main licence", CryptoTools.Rijndael.Decrypt(secret, "pass-1"));
            // With the wrong password Decrypt returns a value instead of throwing, and that value
            // is not the plain text.
            Assert.NotEqual("SER-0001;Main licence", CryptoTools.Rijndael.Decrypt(secret, "pass-2"));
        }
    }
}
