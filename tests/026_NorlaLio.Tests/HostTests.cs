/*
 * Checks the host-facing helpers against local servers: mail through two SMTP APIs, the VAT number
 * check over SOAP, FTP transfers single-threaded and in parallel, and template-based document
 * creation. Each test starts its server before the try block and stops it in finally, so a failed
 * assertion still frees the port. LocalRoute sends the public base address a helper calls to the
 * local server. TempDir gives each test its own folder, so the file checks never clash.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using FtpStandIn;
using SmtpStandIn;
using ViesSoapStandIn;
using XperiDoStandIn;
using Xunit;

namespace NorlaLio.Tests
{
    public class HostTests
    {
        /// <summary>
        /// Makes a new folder with a random name under the temp path. It is not deleted afterwards.
        /// </summary>
        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "norlalio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void MailReachesTheSmtpServerWithItsAttachment()
        {
            // Port 0 lets the server pick a free port, which the test reads back from server.Port.
            SmtpServer server = new SmtpServer(0);
            server.Start();
            try
            {
                string file = Path.Combine(TempDir(), "invoice.txt");
                File.WriteAllText(file, "invoice 42");

                MailClass mail = new MailClass();
                // Host, port, no SSL and empty credentials, which the local server accepts.
                mail.SetSmtp("127.0.0.1", server.Port, false, "", "");
                // Starting from null, SetAttachment builds a new attachment collection that holds
                // the file.
                var attachments = MailClass.SetAttachment(null, file);
                // SetMessage and Send both return "" on success.
                Assert.Equal("", mail.SetMessage("Invoice", "See attachment", "to@example.be", "from@example.be", false, attachments));
                Assert.Equal("", mail.Send());
                // A bad recipient address gives error text, not an exception.
                Assert.Contains("Error in SendMail function", mail.SetMessage("x", "y", "not an address", "from@example.be", false, null));

                Email.MailClass second = new Email.MailClass();
                // Recipients are separated by ';'. The message later reaches the server with both
                // of them in To.
                second.init("from@example.be", "a@example.be;b@example.be", "Second", "<b>body</b>");
                second.AddAttachement(file);
                Email.SMTPClass smtp = new Email.SMTPClass();
                smtp.Init("127.0.0.1", server.Port, false, "", "");
                Assert.True(smtp.Send(second), smtp.LastError?.ToString());
                second.Dispose();

                // Index 0 is the MailClass message and index 2 the one sent through
                // Email.SMTPClass.
                Assert.Equal(3, server.Messages.Count);
                SmtpMessage first = server.Messages[0];
                Assert.Equal("from@example.be", first.From);
                Assert.Equal(new[] { "to@example.be" }, first.To);
                Assert.Contains("invoice.txt", first.Data);
                // The attachment body is base64 split over lines, so the CRLFs are removed before
                // looking for the encoded text.
                Assert.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("invoice 42")), first.Data.Replace("\r\n", ""));
                Assert.Equal(new[] { "a@example.be", "b@example.be" }, server.Messages[2].To);
                Assert.Contains("invoice.txt", server.Messages[2].Data);

                Email.SMTPClass down = new Email.SMTPClass();
                // A free port with nothing listening: Send returns false and LastError holds the
                // cause.
                down.Init("127.0.0.1", LocalRoute.FreePort(), false, "", "");
                Email.MailClass third = new Email.MailClass();
                third.init("from@example.be", "to@example.be", "s", "b");
                Assert.False(down.Send(third));
                Assert.NotNull(down.LastError);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void VatCheckAnswersValidAndInvalid()
        {
            int port = LocalRoute.FreePort();
            ViesSoapServer vies = new ViesSoapServer(port);
            // The only company on record is BE 0123456749, together with its name and address.
            vies.AddCompany("BE", "0123456749", "NV EXAMPLE", "Rue 1, 1000 Bruxelles");
            vies.Start();
            LocalRoute.Register("http://ec.europa.eu/", vies.BaseUrl);
            try
            {
                CheckVat check = new CheckVat();
                // A valid number fills scName and scAdress from the answer.
                Assert.True(check.Check("BE", "0123456749"), "error: " + check.scError);
                Assert.Equal("NV EXAMPLE", check.scName);
                Assert.Equal("Rue 1, 1000 Bruxelles", check.scAdress);

                // An unknown number is not an error: Check returns false, scName is cleared and
                // scError stays "".
                Assert.False(check.Check("BE", "0999999999"));
                Assert.Equal("", check.scName);
                Assert.Equal("", check.scError);

                // A one-letter country code is rejected by the service, and scError carries
                // INVALID_INPUT.
                Assert.False(check.Check("B", "0123456749"));
                Assert.Contains("INVALID_INPUT", check.scError);

                // CheckUri gives the same valid and invalid answers as Check for these numbers.
                Assert.True(check.CheckUri("BE", "0123456749"), "uri error: " + check.scError);
                Assert.False(check.CheckUri("BE", "0999999999"));
            }
            finally
            {
                vies.Stop();
            }
        }

        [Fact]
        public void FtpUploadListRenameDownloadDelete()
        {
            string root = TempDir();
            // The server serves the root folder on disk, so the test checks uploads by reading the
            // files there directly.
            FtpServer server = new FtpServer(0, root, "user", "secret");
            server.Start();
            try
            {
                string local = Path.Combine(TempDir(), "data.txt");
                File.WriteAllText(local, "ftp payload");
                FTPClass ftp = new FTPClass();
                ftp.Init("127.0.0.1:" + server.Port, "user", "secret", true);
                // With automatic folder creation, /in/sub is made on the server before the upload.
                ftp.bAutoCreateDirectory = true;
                ftp.Upload("/in/sub/data.txt", local);
                Assert.Equal("", ftp.GetErrorInfo());
                Assert.Equal("ftp payload", File.ReadAllText(Path.Combine(root, "in", "sub", "data.txt")));

                Assert.Contains("data.txt", ftp.ListDirectory("/in/sub"));
                // The new name is given without a path, and the file stays in the same folder.
                ftp.RenameFile("/in/sub/data.txt", "renamed.txt");
                Assert.True(File.Exists(Path.Combine(root, "in", "sub", "renamed.txt")));

                string back = Path.Combine(TempDir(), "back.txt");
                ftp.Download("/in/sub/renamed.txt", back);
                Assert.Equal("ftp payload", File.ReadAllText(back));

                ftp.DeleteFile("/in/sub/renamed.txt");
                Assert.False(File.Exists(Path.Combine(root, "in", "sub", "renamed.txt")));
                Assert.Equal("", ftp.GetErrorInfo());

                // Deleting a file that is already gone leaves text in GetErrorInfo instead of
                // throwing.
                ftp.DeleteFile("/in/sub/renamed.txt");
                Assert.NotEqual("", ftp.GetErrorInfo());

                FTPClass wrong = new FTPClass();
                wrong.Init("127.0.0.1:" + server.Port, "user", "bad", true);
                // A wrong password makes ListDirectory return null and sets the error text.
                Assert.Null(wrong.ListDirectory("/"));
                Assert.NotEqual("", wrong.GetErrorInfo());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void FtpMultithreadedUploadList()
        {
            string root = TempDir();
            FtpServer server = new FtpServer(0, root, "user", "secret");
            server.Start();
            try
            {
                string dir = TempDir();
                FTPClass ftp = new FTPClass();
                ftp.Init("127.0.0.1:" + server.Port, "user", "secret", true);
                // Into a folder that does not exist yet: each thread makes sure the path exists.
                ftp.bAutoCreateDirectory = true;
                // The queued files are shared out over at most three upload threads.
                ftp.SetMaxThread(3);
                for (int i = 0; i < 9; i++)
                {
                    string f = Path.Combine(dir, "f" + i + ".txt");
                    File.WriteAllText(f, "file " + i);
                    ftp.SetNewFileToUpload("/batch/f" + i + ".txt", f);
                }
                // A local file that does not exist is not queued, so the count stays at 9.
                ftp.SetNewFileToUpload("/batch/missing.txt", Path.Combine(dir, "missing.txt"));
                Assert.Equal(9, ftp.GetCountOftheFileListToUpload());
                // UploadFilesList returns before the uploads end. Progress is polled until it
                // reaches 100, for up to 30 seconds.
                ftp.UploadFilesList();
                DateTime end = DateTime.Now.AddSeconds(30);
                while (ftp.GetUploadAchievement() < 100f && DateTime.Now < end)
                    Thread.Sleep(100);
                Assert.Equal(100f, ftp.GetUploadAchievement());
                Assert.Equal(9, Directory.GetFiles(Path.Combine(root, "batch")).Length);
                Assert.Equal("file 8", File.ReadAllText(Path.Combine(root, "batch", "f8.txt")));

                // after a batch whose last file has gone, a batch on fewer threads reports only its own errors
                Action finish = () => { end = DateTime.Now.AddSeconds(30); while (ftp.GetUploadAchievement() < 100f && DateTime.Now < end) Thread.Sleep(100); };
                string gone = Path.Combine(dir, "gone.txt");
                File.WriteAllText(gone, "gone");
                // With bContinueOnError set, a failed file does not stop the rest of the batch.
                ftp.bContinueOnError = true;
                ftp.EraseFileListToUpload();
                ftp.SetNewFileToUpload("/batch/a0.txt", Path.Combine(dir, "f0.txt"));
                ftp.SetNewFileToUpload("/batch/a1.txt", Path.Combine(dir, "f1.txt"));
                ftp.SetNewFileToUpload("/batch/gone.txt", gone);
                // The file existed when it was queued but is missing by upload time, so its name
                // ends up in the error text.
                File.Delete(gone);
                ftp.UploadFilesList();
                finish();
                Assert.Contains("gone.txt", ftp.GetErrorInfo());
                // A later single-thread batch with one good file reports "", so earlier errors are
                // not carried over.
                ftp.SetMaxThread(1);
                ftp.EraseFileListToUpload();
                ftp.SetNewFileToUpload("/batch/b0.txt", Path.Combine(dir, "f0.txt"));
                ftp.UploadFilesList();
                finish();
                Assert.Equal("", ftp.GetErrorInfo());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void XperiDoCreatesTheDocument()
        {
            int port = LocalRoute.FreePort();
            XperiDoServer server = new XperiDoServer(port, "host", "pw");
            // Template file name, data root element, and a text whose {placeholders} are filled
            // from the matching XML elements.
            server.AddTemplate("Invoice.xta", "InvoiceData", "Invoice {Number} for {Customer}");
            server.Start();
            // Requests to the document service's public base address go to the local server.
            LocalRoute.Register("https://virgo.xperido.com/", "http://127.0.0.1:" + port + "/");
            try
            {
                Invenso invenso = new Invenso();
                invenso.Init("host", "pw");
                // Template names are listed without their extension and joined with ';'.
                Assert.Equal("Invoice", invenso.GetAllTemplatesString());
                Assert.Equal("", invenso.SetTemplateByName("Invoice.xta"));
                string target = Path.Combine(TempDir(), "out", "doc.pdf");
                // The "out" subfolder does not exist beforehand, and the call creates it. It
                // returns the path it wrote.
                string path = invenso.CreateDocumentByString("<Invoice><Number>42</Number><Customer>Peeters</Customer></Invoice>", target, "pdf");
                Assert.Equal(target, path);
                string pdf = File.ReadAllText(path);
                Assert.StartsWith("%PDF-", pdf);
                // The filled-in text appears as a PDF text-showing operation "(...) Tj".
                Assert.Contains("(Invoice 42 for Peeters) Tj", pdf);

                // A template chosen by its position is the one the document is made from.
                server.AddTemplate("Letter.xta", "LetterData", "Letter to {Customer}");
                Invenso second = new Invenso();
                second.Init("host", "pw");
                Assert.Equal("Invoice;Letter", second.GetAllTemplatesString());
                // Positions are 0-based, so 1 picks the second template, the letter.
                second.SetTemplateByPosition(1);
                Assert.Contains("(Letter to Peeters) Tj", File.ReadAllText(second.CreateDocumentByString("<Letter><Customer>Peeters</Customer></Letter>", target, "pdf")));

                // After a login with a wrong password, creating a document returns "" and the
                // error message is set.
                invenso.Login("host", "wrong");
                Assert.Equal("", invenso.CreateDocumentByString("<Invoice/>", target, "pdf"));
                Assert.Equal("Is there a problem", invenso.sLastErrorMessage);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
