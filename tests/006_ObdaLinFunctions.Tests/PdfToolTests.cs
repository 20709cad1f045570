/*
 * Tests ToolPDF on small PDFs made by TestFiles.MakePdf, in three groups. The first group edits
 * files by path: merge, page delete and rotate, a merged file list, split and watermark. The
 * second calls a document kept open between Open and Close for page text and size, rendering,
 * attachments, annotations, permissions and signing. The last group makes ToolImage thumbnails.
 * Outputs are checked with PageCountGet or by reopening them with PdfSharp's PdfReader in import
 * mode, and the signing test needs openssl on the path.
 */
using System;
using System.Drawing;
using System.IO;
using ObdaLin.Images;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace ObdaLin.Functions.Tests
{
    public class PdfToolTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test writes into its own fresh
        /// directory and file names may repeat between tests.
        /// </summary>
        readonly string dir = TestFiles.NewDir();

        [Fact]
        public void PageToolsEditTheFile()
        {
            string three = TestFiles.MakePdf(dir, "three.pdf", 3);
            string two = TestFiles.MakePdf(dir, "two.pdf", 2);
            var pdf = new ToolPDF();

            Assert.Equal(3, pdf.PageCountGet(three));

            // Merge appends the second file to the first in place: 3 + 2 gives 5 pages in
            // three.pdf.
            Assert.True(pdf.Merge(three, two));
            Assert.Equal(5, pdf.PageCountGet(three));

            // This takes 5 pages down to 3, so the last two numbers span two pages; the next test
            // shows a start of 0, or a span past the last page, is refused.
            Assert.True(pdf.PageDelete(three, "", 2, 2));
            Assert.Equal(3, pdf.PageCountGet(three));

            string rotated = Path.Combine(dir, "rotated.pdf");
            // Writes to a new file; the last argument is a zero-based page index, since only the
            // second page gets 90 while the first stays at 0.
            Assert.True(pdf.PageRotate(three, rotated, "", 90, 1));
            using (PdfDocument doc = PdfReader.Open(rotated, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(0, doc.Pages[0].Rotate);
                Assert.Equal(90, doc.Pages[1].Rotate);
            }

            pdf.ClearFileList();
            // AddToFileList returns the list length; a missing file is not added, so the count
            // stays at 2.
            Assert.Equal(1, pdf.AddToFileList(two));
            Assert.Equal(2, pdf.AddToFileList(rotated));
            Assert.Equal(2, pdf.AddToFileList(Path.Combine(dir, "missing.pdf")));
            string merged = Path.Combine(dir, "merged.pdf");
            Assert.Equal(2, pdf.MergeFileList(merged));
            Assert.Equal(5, pdf.PageCountGet(merged));

            // With these flags each page goes to its own name_N.pdf beside the source, and the
            // source itself is deleted.
            Assert.True(pdf.Split(new[] { two }, true, true, false, 72));
            Assert.False(File.Exists(two));
            Assert.Equal(1, pdf.PageCountGet(Path.Combine(dir, "two_1.pdf")));
            Assert.Equal(1, pdf.PageCountGet(Path.Combine(dir, "two_2.pdf")));

            string marked = Path.Combine(dir, "marked.pdf");
            Assert.True(pdf.WriteWaterMark(merged, marked, "COPY"));
            Assert.True(pdf.Open(marked, ""));
            Assert.Contains("COPY", pdf.TextExtract(1));
            pdf.Close();
        }

        [Fact]
        public void PageRangeOutsideTheDocumentIsRefused()
        {
            string file = TestFiles.MakePdf(dir, "one.pdf", 2);
            var pdf = new ToolPDF();
            Assert.False(pdf.PageDelete(file, "", 2, 2));
            Assert.False(pdf.PageDelete(file, "", 0, 1));
            // 45 degrees is refused, and index 2 does not exist on a 2-page file counted from 0.
            Assert.False(pdf.PageRotate(file, file, "", 45, 0));
            Assert.False(pdf.PageRotate(file, file, "", 90, 2));
            Assert.Equal(2, pdf.PageCountGet(file));
            Assert.Equal(0, pdf.PageCountGet(Path.Combine(dir, "none.pdf")));
        }

        [Fact]
        public void OpenedDocumentTextRenderEmbedPermissions()
        {
            string file = TestFiles.MakePdf(dir, "doc.pdf", 2);
            string attachment = Path.Combine(dir, "note.txt");
            File.WriteAllText(attachment, "attached");
            var pdf = new ToolPDF();
            Assert.True(pdf.Open(file, ""));
            Assert.False(pdf.IsProtected());

            // Page indexes are zero-based: 1 is the second page, holding "Page 2", and 2 is past
            // the end.
            Assert.True(pdf.PageSelect(1));
            Assert.Equal(595, pdf.PageWidth(), 0);
            Assert.Equal(842, pdf.PageHeight(), 0);
            Assert.Equal(1, pdf.PageTextCount());
            Assert.Equal("Page 2", pdf.PageTextGet(0));
            Assert.Equal(24, pdf.PageTextFontSize(0), 1);
            Assert.True(pdf.PageTextRect(0, TextPosition.left) < pdf.PageTextRect(0, TextPosition.right));
            Assert.True(pdf.PageTextRect(0, TextPosition.bottom) < pdf.PageTextRect(0, TextPosition.top));
            Assert.True(pdf.PageTextCharWidth(0, 0) > 0);
            Assert.False(pdf.PageSelect(2));

            // At 72 dpi one point is one pixel, so the PNG has the page size in points, 595 by
            // 842.
            byte[] png = pdf.PageRenderToByte(0, 72, false);
            using (var image = Image.FromStream(new MemoryStream(png)))
                Assert.Equal(new Size(595, 842), image.Size);
            // The page holds text, so it is not rendered when only non-vector pages are asked for.
            Assert.Null(pdf.PageRenderToByte(0, 72, true));
            Assert.Equal(Convert.ToBase64String(png), pdf.PageRenderToString(0, 72, false));

            Assert.True(pdf.EmbedFile("note.txt", attachment));
            // The annotation goes onto the selected page, index 1, as the check on the saved file
            // confirms.
            Assert.True(pdf.AddPopupAnnotation("Title", "Content", 10, 100, 60, 50, true, 255, 0, 0));
            Assert.True(pdf.SetPermission(true, false, false, false, false, false, false, false));
            string saved = Path.Combine(dir, "saved.pdf");
            // Save comes before RemoveEmbeddedFile, so the saved file still holds the attachment.
            Assert.True(pdf.Save(saved));
            Assert.True(pdf.RemoveEmbeddedFile());
            Assert.False(pdf.RemoveEmbeddedFile());
            pdf.Close();

            // Setting permissions makes the saved file encrypted, seen as an /Encrypt entry in its
            // raw text.
            Assert.Contains("/Encrypt", File.ReadAllText(saved));
            using (PdfDocument doc = PdfReader.Open(saved, PdfDocumentOpenMode.Import))
            {
                Assert.NotNull(doc.Internals.Catalog.Elements.GetDictionary("/Names").Elements.GetDictionary("/EmbeddedFiles"));
                Assert.Equal(1, doc.Pages[1].Annotations.Count);
            }
        }

        /// <summary>A self-signed certificate with its key in a pfx (openssl, legacy encryption that Mono reads).</summary>
        static string MakePfx(string dir, string password)
        {
            string key = Path.Combine(dir, "key.pem"), cert = Path.Combine(dir, "cert.pem"), pfx = Path.Combine(dir, "signer.pfx");
            Run("req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=Signer -keyout " + key + " -out " + cert);
            Run("pkcs12 -export -inkey " + key + " -in " + cert + " -out " + pfx + " -passout pass:" + password
                + " -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            return pfx;
        }

        static void Run(string arguments)
        {
            var start = new System.Diagnostics.ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                // Stderr is read to the end before waiting, so a full pipe cannot stall openssl
                // while the test waits for it to exit.
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void SignWithPfx()
        {
            string file = TestFiles.MakePdf(dir, "contract.pdf", 1);
            string pfx = MakePfx(dir, "pfx-pass");
            var security = new ObdaLin.Functions.Security.ToolSecurity();
            security.SetSigningCertificate(pfx, "pfx-pass");
            Assert.Equal(ObdaLin.Functions.Security.ToolSecurity.CertificatesStatus.Valid, security.checkCertificate());
            security.SetSigningCertificate(pfx, "wrong");
            Assert.Equal(ObdaLin.Functions.Security.ToolSecurity.CertificatesStatus.Unreadable, security.checkCertificate());

            var pdf = new ToolPDF();
            Assert.True(pdf.Open(file, ""));
            Assert.False(pdf.Sign(pfx, "wrong", "Approval", "Brussels", "Signer"));
            Assert.True(pdf.Sign(pfx, "pfx-pass", "Approval", "Brussels", "Signer"));
            string signed = Path.Combine(dir, "signed.pdf");
            Assert.True(pdf.Save(signed));
            pdf.Close();

            // Code page 28591 (ISO-8859-1) maps each byte to one character, so the binary parts of
            // the file cannot break the text search.
            string text = File.ReadAllText(signed, System.Text.Encoding.GetEncoding(28591));
            Assert.Contains("/ByteRange", text);
            Assert.Contains("/adbe.pkcs7.detached", text);
            Assert.Contains("(Approval)", text);
        }

        [Fact]
        public void ThumbnailOfPngAndPdf()
        {
            string png = Path.Combine(dir, "image.png");
            using (var bmp = new Bitmap(400, 200))
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            string pdf = TestFiles.MakePdf(dir, "thumb.pdf", 1);
            var tool = new ToolImage();

            using (Image thumb = tool.GetThumbnail(png, new Size(100, 100)))
                Assert.Equal(new Size(100, 50), thumb.Size);
            // The page, 595 by 842 points, is bounded by the height: 595 × 150 / 842 ≈ 105.99, and
            // the expected 105 shows the fraction is dropped.
            using (Image thumb = tool.GetThumbnail(pdf, new Size(150, 150)))
                Assert.Equal(new Size(105, 150), thumb.Size);
            tool.Dispose();
        }

        [Fact]
        public void ThumbnailOfPortraitKeepsRatio()
        {
            string png = Path.Combine(dir, "portrait.png");
            using (var bmp = new Bitmap(200, 400))
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            var tool = new ToolImage();
            // 75 by 150 is 200 by 400 scaled by 0.375 = min(100/200, 150/400), a fit in the box
            // taken upright as 100 by 150, not 150 by 100 as passed.
            using (Image thumb = tool.GetThumbnail(png, new Size(150, 100)))
                Assert.Equal(new Size(75, 150), thumb.Size);
            tool.Dispose();
        }
    }
}
