/*
 * Exercises the user, licence, folder, batch and journal calls of a DepService against the server
 * that DepFixture provides. Each test logs in through fx.Open to get the session token that every
 * call takes first. The tests share that server through the "dep" xUnit collection, so each makes
 * its own logins and folder codes with a random suffix. They rely only on seeded records such as
 * the licence for DepFixture.Serial. Outcomes are read from the returned Result: IsSuccess with
 * ErrorMessage, an Id, an ErrorCode compared with InternalErrorType, or payloads such as User,
 * Folder and List.
 */
using System;
using Xunit;

namespace Obdalin.DataExchange.Tests
{
    /// <summary>Users, licences, folders and batches.</summary>
    [Collection("dep")]
    public class AccountTests
    {
        readonly DepFixture fx;
        public AccountTests(DepFixture fx) { this.fx = fx; }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, so "bob" becomes an 11-character login.
        /// This keeps names from clashing with records left by other tests or runs.
        /// </summary>
        static string Unique(string p) { return p + Guid.NewGuid().ToString("N").Substring(0, 8); }

        [Fact]
        public void user_is_created_found_and_password_changed()
        {
            string token;
            var dep = fx.Open(out token);
            string login = Unique("bob");
            // The four trailing empty strings leave the remaining arguments blank, and the new
            // user comes back in created.User.
            Result created = dep.CreateUser(token, login, "pw1", login + "@mail.test", "", "", "", "");
            Assert.True(created.IsSuccess, created.ErrorMessage);
            Assert.Equal(login, created.User.Login);

            // The Id from creation must match the one found by login, so the lookup reaches the
            // same record.
            Assert.Equal(created.Id, dep.GetUserId(token, login).Id);
            Assert.True(dep.UpdateUserPassword(token, login, "pw1", "pw2").IsSuccess);
            string token2;
            // Logging in as the new user with the new password must yield a non-empty token, which
            // shows the change was stored.
            fx.Open<DepService>(out token2, login, "pw2");
            Assert.False(string.IsNullOrEmpty(token2));
        }

        [Fact]
        public void unknown_user_is_reported()
        {
            string token;
            var dep = fx.Open(out token);
            Result r = dep.GetUserId(token, "nobody-here");
            Assert.False(r.IsSuccess);
            // An unknown login fails with NoUser rather than returning an empty success.
            Assert.Equal((int)InternalErrorType.NoUser, r.ErrorCode);
        }

        [Fact]
        public void licence_id_by_serial_and_disabled_licence_refused()
        {
            string token;
            var dep = fx.Open(out token);
            // The seeded serial DepFixture.Serial maps to licence id "lic1".
            Assert.Equal("lic1", dep.GetLicenseId(token, DepFixture.Serial).Id);

            // A disabled licence fails with an empty Id, and its ErrorCode names the reason. That
            // lets callers tell it apart from an unknown serial, which merely fails.
            Result disabled = dep.GetLicenseId(token, "SER-0002");
            Assert.True(string.IsNullOrEmpty(disabled.Id));
            Assert.Equal((int)InternalErrorType.LicenseDisabled, disabled.ErrorCode);

            Assert.False(dep.GetLicenseId(token, "SER-NONE").IsSuccess);
        }

        [Fact]
        public void folder_is_created_on_demand_and_keeps_its_vat_number_without_dots()
        {
            string token;
            var dep = fx.Open(out token);
            string code = Unique("F");
            // The random code makes sure the folder does not exist yet, so the first FolderExist
            // must fail.
            Assert.False(dep.FolderExist(token, DepFixture.Serial, code).IsSuccess);

            // GetFolderId creates the folder when it is missing and returns its id. The dotted VAT
            // number is stored with the dots removed, so "BE0123.456.789" becomes "BE0123456789".
            Result created = dep.GetFolderId(token, "admin", DepFixture.Serial, code, "BE0123.456.789");
            Assert.True(created.IsSuccess, created.ErrorMessage);
            Assert.True(dep.FolderExist(token, DepFixture.Serial, code).IsSuccess);
            Assert.Equal(created.Id, dep.GetFolderByCode(token, code, "", false).Folder.id);
            // FolderGetListFromUser lists folder codes, not ids, so the code is what must appear.
            Assert.Contains(code, dep.FolderGetListFromUser(token, DepFixture.Serial, "admin").List);
            Assert.Equal("BE0123456789", dep.GetFolderVatNumber(token, code).ListVATNumber[0]);
            Assert.True(dep.CheckContactFolder(token, created.Id, "Shop sa", "081", "a@b.test", "BE0123456789", "Rue 1", "5000", "BE", "Namur").IsSuccess);

            // Setting a new VAT number strips the dots the same way.
            Assert.True(dep.SetFolderVatNumber(token, code, "BE0999.888.777").IsSuccess);
            Assert.Equal("BE0999888777", dep.GetFolderVatNumber(token, code).ListVATNumber[0]);
        }

        [Fact]
        public void folder_not_found_without_creation_is_reported()
        {
            string token;
            var dep = fx.Open(out token);
            // With the last argument false the lookup does not create a folder, so it fails and
            // Folder stays null.
            Result r = dep.GetFolderByCode(token, Unique("NONE"), "", false);
            Assert.False(r.IsSuccess);
            Assert.Null(r.Folder);
        }

        [Fact]
        public void batch_is_created_by_upload_found_closed_and_deleted()
        {
            string token;
            var dep = fx.Open(out token);
            string code = Unique("B");
            string folderId = dep.GetFolderId(token, "admin", DepFixture.Serial, code, "BE0123456789").Id;
            string dir = fx.NewFile("a.txt", "alpha");
            // Uploading with the serial, folder code and folder id creates a batch for the UBL
            // custom type, with "tag-1" passed as its tag.
            Result up = dep.UploadDocument(token, "admin", "a.txt", dir, DepFixture.Serial, code, folderId, "", dep.CustomTypeUBL, "tag-1", "");
            Assert.True(up.IsSuccess, up.ErrorMessage);

            // The batch is found by serial, folder code, custom type and the number 1. The count
            // then confirms the new folder has exactly one batch of that type.
            Result id = dep.GetBatchId(token, DepFixture.Serial, code, dep.CustomTypeUBL, 1);
            Assert.True(id.IsSuccess, id.ErrorMessage);
            Assert.Equal(1, dep.GetBatchCount(token, DepFixture.Serial, code, dep.CustomTypeUBL).Count);
            Assert.False(dep.BatchIsClosed(token, id.Id).IsClosed);
            // A new batch starts open, and CloseBatch flips BatchIsClosed to true.
            Assert.True(dep.CloseBatch(token, id.Id).IsSuccess);
            Assert.True(dep.BatchIsClosed(token, id.Id).IsClosed);

            Assert.True(dep.DeleteBatch(token, id.Id).IsSuccess);
            // After deletion the same lookup fails.
            Assert.False(dep.GetBatchId(token, DepFixture.Serial, code, dep.CustomTypeUBL, 1).IsSuccess);
        }

        [Fact]
        public void journal_is_created_typed_retyped_and_deleted()
        {
            string token;
            var dep = fx.Open(out token);
            string code = Unique("J");
            // The folder must exist before journals are added to it; its id is not needed here.
            dep.GetFolderId(token, "admin", DepFixture.Serial, code, "");
            Assert.True(dep.CreateJournal(token, DepFixture.Serial, code, "VF", 2).IsSuccess);
            Assert.Equal(new[] { "VF" }, dep.GetJournalList(token, DepFixture.Serial, code).List);
            // The journal type comes back as text in Tag, so type 2 reads as "2".
            Assert.Equal("2", dep.GetJournalType(token, DepFixture.Serial, code, "VF").Tag);

            Assert.True(dep.UpdateJournalType(token, DepFixture.Serial, code, "VF", 4).IsSuccess);
            Assert.Equal("4", dep.GetJournalType(token, DepFixture.Serial, code, "VF").Tag);

            Assert.True(dep.DeleteJournal(token, DepFixture.Serial, code, "VF").IsSuccess);
            // After deletion the journal lookup reports NoJournal, while a folder code that does
            // not exist reports NoFolder.
            Assert.Equal((int)InternalErrorType.NoJournal, dep.GetJournalType(token, DepFixture.Serial, code, "VF").ErrorCode);
            Assert.Equal((int)InternalErrorType.NoFolder, dep.GetJournalList(token, DepFixture.Serial, "NO-FOLDER").ErrorCode);
        }
    }
}
