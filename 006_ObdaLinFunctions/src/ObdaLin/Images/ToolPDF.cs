/*
 * Edits PDF files and one open document with PDFsharp, and renders and reads pages with PDFium
 * through P/Invoke. The file methods take paths, open and save within the call, and keep no state
 * apart from the merge list. Open or OpenFromMemory loads bytes into m_document for annotations,
 * embedded files, permissions, signature and Save, and keeps the same bytes in m_documentBytes.
 * EnsurePdfium opens a PDFium view of those bytes only when a page method first needs it, so
 * PDFium sees the document as last opened or saved, not unsaved edits. PageSelect fixes the page
 * that the PageText methods and page measures read, and Close releases all of it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ObdaLin.Functions;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Signatures;

namespace ObdaLin.Images
{
    /// <summary>
    /// PDF tools of IToolPDF. Editing (watermark, merge, split, rotate, delete pages, annotations,
    /// permissions, embedded files, signature) goes through PDFsharp; rendering, text and page
    /// measures through PDFium. Page indexes are 0-based, except PageDelete's startPage and
    /// TextExtract's pageNum, which are 1-based.
    /// </summary>
    [ComVisible(true), Guid("8d2f6b3a-1e4c-4a7b-9c05-6f3e2d1a7b94")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ToolPDF : IToolPDF
    {
        #region Attributes
        /// <summary>
        /// Filled by AddToFileList and read by MergeFileList; only ClearFileList empties it, so a
        /// second merge repeats the earlier files unless the list is cleared.
        /// </summary>
        private readonly List<string> m_fileList = new List<string>();
        private PdfDocument m_document;
        /// <summary>
        /// Password the open document was read with, empty for none; EnsurePdfium passes it to
        /// PDFium as well.
        /// </summary>
        private string m_password = "";
        /// <summary>
        /// Set by SetPermission and used by Save to reopen the written file; Close resets it.
        /// </summary>
        private string m_ownerPassword = "";
        private bool m_isProtected;
        /// <summary>
        /// Bytes m_document was read from, kept so PDFium can open the same content later.
        /// </summary>
        private byte[] m_documentBytes;
        private IntPtr m_pdfiumDocument = IntPtr.Zero;
        /// <summary>
        /// Pins m_documentBytes while the PDFium document exists, because PDFium reads from that
        /// buffer until the document is closed.
        /// </summary>
        private GCHandle m_pdfiumBytesHandle;
        private IntPtr m_page = IntPtr.Zero;
        private IntPtr m_textPage = IntPtr.Zero;
        /// <summary>
        /// -1 means no page is selected; AddPopupAnnotation and Sign then use the first page.
        /// </summary>
        private int m_pageIndex = -1;
        /// <summary>
        /// Text object handles of the selected page; they belong to m_page and are cleared whenever
        /// the page closes.
        /// </summary>
        private readonly List<IntPtr> m_pageTexts = new List<IntPtr>();
        #endregion

        #region Init and Delete
        /// <summary>
        /// Runs once before first use: a font resolver already set by the host is kept, and PDFium
        /// is initialized.
        /// </summary>
        static ToolPDF()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new FileFontResolver();
            Pdfium.Init();
        }

        /// <summary>
        /// Only Close runs, so the merge file list survives Dispose.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

        #region Thumbnail (ToolImage)
        /// <summary>
        /// Renders the first page into a bitmap that fits sizeImg, or null when the file cannot be
        /// rendered.
        /// </summary>
        public Image GetThumbnail(string fileName, Size sizeImg)
        {
            // Opens its own PDFium document from the path with no password, independent of any
            // document opened with Open.
            IntPtr doc = IntPtr.Zero;
            IntPtr page = IntPtr.Zero;
            try
            {
                doc = Pdfium.FPDF_LoadDocument(fileName, null);
                if (doc == IntPtr.Zero)
                    return null;
                page = Pdfium.FPDF_LoadPage(doc, 0);
                if (page == IntPtr.Zero)
                    return null;
                // Scales the first page to fit inside sizeImg, keeping its proportions: a 612 x
                // 792 pt page into 200 x 300 gives min(0.327, 0.379) = 0.327, so 200 x 258 pixels.
                double ratio = Math.Min(sizeImg.Width / Pdfium.FPDF_GetPageWidthF(page), sizeImg.Height / Pdfium.FPDF_GetPageHeightF(page));
                // Max(1) keeps a tiny page or a zero-sized request from asking PDFium for an empty
                // bitmap.
                int width = Math.Max(1, (int)(Pdfium.FPDF_GetPageWidthF(page) * ratio));
                int height = Math.Max(1, (int)(Pdfium.FPDF_GetPageHeightF(page) * ratio));
                return RenderPage(page, width, height);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, fileName);
                return null;
            }
            finally
            {
                // The page is closed before its document, as PDFium requires.
                if (page != IntPtr.Zero)
                    Pdfium.FPDF_ClosePage(page);
                if (doc != IntPtr.Zero)
                    Pdfium.FPDF_CloseDocument(doc);
            }
        }
        #endregion

        #region Files
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool WriteWaterMark(string sourceFile, string destFile, string textToWrite)
        {
            try
            {
                // Modify mode is needed to draw on the pages and save the result.
                using (PdfDocument document = PdfReader.Open(sourceFile, PdfDocumentOpenMode.Modify))
                {
                    foreach (PdfPage page in document.Pages)
                    {
                        using (XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                        {
                            double width = page.Width.Point;
                            double height = page.Height.Point;
                            // Font size is the page's shorter side divided by the text length (at
                            // least 4), and never below 12 pt: on a 595 x 842 pt page, a
                            // 12-character text gets 595 / 12 ≈ 49.6 pt and a 2-character text 595
                            // / 4 ≈ 148.8 pt.
                            var font = new XFont("Arial", Math.Max(12, Math.Min(width, height) / Math.Max(4, textToWrite.Length)), XFontStyleEx.Bold);
                            XSize size = gfx.MeasureString(textToWrite, font);
                            // Diagonal from bottom left to top right, centred on the page.
                            gfx.TranslateTransform(width / 2, height / 2);
                            // The angle is that of the page diagonal, atan(height / width), about
                            // 54.8° for 595 x 842; it is negative because XGraphics measures y
                            // downwards, so the text rises to the right.
                            gfx.RotateTransform(-Math.Atan(height / width) * 180 / Math.PI);
                            gfx.TranslateTransform(-width / 2, -height / 2);
                            // Alpha 96 of 255 makes the grey text partly transparent over the page
                            // content.
                            var brush = new XSolidBrush(XColor.FromArgb(96, 128, 128, 128));
                            // X centres the measured text width; Y is half the height plus a
                            // quarter of the text height, which puts the text near the vertical
                            // centre.
                            gfx.DrawString(textToWrite, font, brush, new XPoint((width - size.Width) / 2, (height + size.Height / 2) / 2));
                        }
                    }
                    document.Save(destFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Failures, including a missing or unreadable source, are logged with both file
                // names and the text and end as false.
                Logger.WriteException(ex, sourceFile, inputStrings: new[] { destFile, textToWrite });
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void ClearFileList()
        {
            m_fileList.Clear();
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public int AddToFileList(string fileToAdd)
        {
            // Missing files are skipped silently, and the returned count shows whether the file
            // was taken; duplicates are kept and merged twice.
            if (File.Exists(fileToAdd))
                m_fileList.Add(fileToAdd);
            return m_fileList.Count;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public int MergeFileList(string fileDest)
        {
            // Counts files, not pages.
            int merged = 0;
            try
            {
                using (var output = new PdfDocument())
                {
                    foreach (string file in m_fileList)
                    {
                        // Import mode is the one PDFsharp accepts as a source of pages to add to
                        // another document.
                        using (PdfDocument input = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                        {
                            foreach (PdfPage page in input.Pages)
                                output.AddPage(page);
                        }
                        merged++;
                    }
                    // An empty list writes no file and returns 0; a failure in any file aborts the
                    // whole merge, so nothing is saved and 0 is returned even if earlier files
                    // were read.
                    if (merged > 0)
                        output.Save(fileDest);
                }
                return merged;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, fileDest);
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool PageDelete(string sourceFile, string PWD, int startPage, int pageCount)
        {
            try
            {
                using (PdfDocument document = OpenForEdit(sourceFile, PWD))
                {
                    // startPage is 1-based and the range must lie inside the document: with 5
                    // pages, start 2 and count 3 end at page 4 and pass, while start 4 and count 3
                    // fail.
                    if (startPage < 1 || pageCount < 1 || startPage - 1 + pageCount > document.PageCount)
                        return false;
                    // Removing at the same index each time works because later pages shift down:
                    // start 2, count 3 removes pages 2, 3 and 4.
                    for (int i = 0; i < pageCount; i++)
                        document.Pages.RemoveAt(startPage - 1);
                    // The result overwrites the source file.
                    document.Save(sourceFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, sourceFile);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool Merge(string FirstFileName, string SecondFileName)
        {
            try
            {
                // The first file is opened for modification and overwritten with the second file's
                // pages appended; the second file is only read.
                using (PdfDocument first = PdfReader.Open(FirstFileName, PdfDocumentOpenMode.Modify))
                using (PdfDocument second = PdfReader.Open(SecondFileName, PdfDocumentOpenMode.Import))
                {
                    foreach (PdfPage page in second.Pages)
                        first.AddPage(page);
                    first.Save(FirstFileName);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, FirstFileName, inputStrings: new[] { SecondFileName });
                return false;
            }
        }

        /// <summary>
        /// Writes each page of each file to "name_N.pdf" (N from 1) beside the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool Split(string[] fileList, bool bDeleteOriginal, bool RemovePDFSignInfo, bool bTryToRenderIfPDFProtected, int renderDPI)
        {
            bool ok = true;
            // Each file is handled in its own try, so one failure is logged and the rest still
            // run; the method returns false if any file failed.
            foreach (string file in fileList)
            {
                try
                {
                    // Outputs go beside the input: dir\a.pdf gives dir\a_1.pdf, dir\a_2.pdf and so
                    // on, overwriting files of those names.
                    string baseName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), Path.GetFileNameWithoutExtension(file));
                    PdfDocument input = null;
                    try
                    {
                        input = PdfReader.Open(file, PdfDocumentOpenMode.Import);
                    }
                    catch (PdfReaderException)
                    {
                        // Only a PdfReaderException can switch to rendering, and only when
                        // bTryToRenderIfPDFProtected is set; otherwise it is rethrown and the file
                        // counts as failed.
                        if (!bTryToRenderIfPDFProtected)
                            throw;
                    }
                    if (input != null)
                    {
                        using (input)
                        {
                            for (int i = 0; i < input.PageCount; i++)
                            {
                                using (var output = new PdfDocument())
                                {
                                    // Each page goes into a fresh one-page document, and signature
                                    // widgets are removed from that copy only.
                                    PdfPage page = output.AddPage(input.Pages[i]);
                                    if (RemovePDFSignInfo)
                                        RemoveSignatureFields(page);
                                    output.Save(baseName + "_" + (i + 1) + ".pdf");
                                }
                            }
                        }
                    }
                    else
                    {
                        SplitByRendering(file, baseName, renderDPI);
                    }
                    // The original is deleted only after all its pages were written; an exception
                    // earlier skips the delete but leaves any pages already written.
                    if (bDeleteOriginal)
                        File.Delete(file);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, file);
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>
        /// A protected PDF that cannot be imported is rendered page by page (PDFium opens it) and each
        /// image is written as a one-page PDF.
        /// </summary>
        private void SplitByRendering(string file, string baseName, int renderDPI)
        {
            // PDFium gets no password, so a file that needs one to be opened fails here with an
            // IOException that Split logs.
            IntPtr doc = Pdfium.FPDF_LoadDocument(file, null);
            if (doc == IntPtr.Zero)
                throw new IOException("The PDF cannot be rendered: " + file);
            try
            {
                int count = Pdfium.FPDF_GetPageCount(doc);
                for (int i = 0; i < count; i++)
                {
                    IntPtr page = Pdfium.FPDF_LoadPage(doc, i);
                    try
                    {
                        double widthPt = Pdfium.FPDF_GetPageWidthF(page);
                        double heightPt = Pdfium.FPDF_GetPageHeightF(page);
                        // Pixel size is points × dpi / 72: a 612 pt wide page at 150 dpi renders
                        // 1275 pixels wide.
                        using (Bitmap bmp = RenderPage(page, (int)(widthPt * renderDPI / 72), (int)(heightPt * renderDPI / 72)))
                        using (var png = new MemoryStream())
                        using (var output = new PdfDocument())
                        {
                            bmp.Save(png, ImageFormat.Png);
                            PdfPage outPage = output.AddPage();
                            // The output page keeps the source page size in points and the image
                            // is stretched over all of it, so the page keeps the same size at any
                            // dpi.
                            outPage.Width = XUnit.FromPoint(widthPt);
                            outPage.Height = XUnit.FromPoint(heightPt);
                            using (XGraphics gfx = XGraphics.FromPdfPage(outPage))
                            using (XImage image = XImage.FromStream(png))
                                gfx.DrawImage(image, 0, 0, widthPt, heightPt);
                            output.Save(baseName + "_" + (i + 1) + ".pdf");
                        }
                    }
                    finally
                    {
                        Pdfium.FPDF_ClosePage(page);
                    }
                }
            }
            finally
            {
                Pdfium.FPDF_CloseDocument(doc);
            }
        }

        private static void RemoveSignatureFields(PdfPage page)
        {
            // Walks backwards so removing an annotation does not shift those still to visit.
            for (int i = page.Annotations.Count - 1; i >= 0; i--)
            {
                PdfAnnotation annotation = page.Annotations[i];
                // Matches widget annotations whose own field type is a signature, that is, a
                // signature field merged with its widget.
                if (annotation.Elements.GetName("/Subtype") == "/Widget" && annotation.Elements.GetName("/FT") == "/Sig")
                    page.Annotations.Remove(annotation);
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public long PageCountGet(string fileName)
        {
            try
            {
                // The return is 0 also when the file cannot be read, so 0 does not prove an empty
                // document.
                using (PdfDocument document = PdfReader.Open(fileName, PdfDocumentOpenMode.Import))
                    return document.PageCount;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, fileName);
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool PageRotate(string fileName, string destinationFileName, string PWD, int rotatedAngle, int pageIndex)
        {
            // Negative multiples of 90 pass too, since -90 % 90 is 0.
            if (rotatedAngle % 90 != 0)
                return false;
            try
            {
                using (PdfDocument document = OpenForEdit(fileName, PWD))
                {
                    // pageIndex here is 0-based.
                    if (pageIndex < 0 || pageIndex >= document.PageCount)
                        return false;
                    PdfPage page = document.Pages[pageIndex];
                    // Keeps Rotate within 0-359: 270 + 180 gives 450 % 360 = 90, and 0 - 90 gives
                    // -90 % 360 = -90, plus 360 = 270.
                    page.Rotate = ((page.Rotate + rotatedAngle) % 360 + 360) % 360;
                    document.Save(destinationFileName);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, fileName, inputStrings: new[] { destinationFileName });
                return false;
            }
        }

        private static PdfDocument OpenForEdit(string file, string password)
        {
            // A null or empty password opens without one.
            if (string.IsNullOrEmpty(password))
                return PdfReader.Open(file, PdfDocumentOpenMode.Modify);
            return PdfReader.Open(file, password, PdfDocumentOpenMode.Modify);
        }
        #endregion

        #region Opened document
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool Open(string file, string pwd)
        {
            try
            {
                // The whole file is read into memory, so it is not kept open after the call.
                return OpenBytes(File.ReadAllBytes(file), pwd);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, file);
                return false;
            }
        }

        /// <summary>
        /// PDFString holds the file either byte for byte (it starts with "%PDF") or in base64.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool OpenFromMemory(string PDFString, string PWD)
        {
            try
            {
                // Text not starting with %PDF must be valid base64; otherwise the FormatException
                // is logged and false is returned.
                byte[] bytes = PDFString.StartsWith("%PDF") ? Encoding.GetEncoding(28591).GetBytes(PDFString) : Convert.FromBase64String(PDFString);
                return OpenBytes(bytes, PWD);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                return false;
            }
        }

        private bool OpenBytes(byte[] bytes, string pwd)
        {
            // Close runs first, releasing the previous document, its PDFium view and page, and
            // clearing m_ownerPassword.
            Close();
            m_password = pwd ?? "";
            // A document that cannot be opened with the given password throws here; Open and
            // OpenFromMemory log it and return false with nothing left open.
            m_document = m_password == "" ? PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify)
                                          : PdfReader.Open(new MemoryStream(bytes), m_password, PdfDocumentOpenMode.Modify);
            m_documentBytes = bytes;
            // Protected means that the file needs a password to be opened.
            m_isProtected = false;
            // Without a password there is nothing to test, because the open above would already
            // have failed for a file that needs one; with one, a failed open without it marks the
            // file as protected.
            if (m_password != "")
            {
                try
                {
                    PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import).Dispose();
                }
                catch (PdfReaderException)
                {
                    m_isProtected = true;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool Save(string file)
        {
            if (m_document == null)
                return false;
            try
            {
                // Reopening uses the owner password when SetPermission set one, so the reopened
                // document is read with full rights; OpenBytes then resets the page selection, the
                // protected flag and m_ownerPassword.
                m_document.Save(file);
                // The saved document cannot be saved again: reopen it as it is now.
                return OpenBytes(File.ReadAllBytes(file), m_ownerPassword != "" ? m_ownerPassword : m_password);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, file);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void Close()
        {
            // Order matters: page and text handles close before the PDFium document, and the
            // document closes before its byte buffer is unpinned; every step checks its handle, so
            // a second call does nothing.
            ClosePage();
            if (m_pdfiumDocument != IntPtr.Zero)
            {
                Pdfium.FPDF_CloseDocument(m_pdfiumDocument);
                m_pdfiumDocument = IntPtr.Zero;
            }
            if (m_pdfiumBytesHandle.IsAllocated)
                m_pdfiumBytesHandle.Free();
            if (m_document != null)
            {
                m_document.Dispose();
                m_document = null;
            }
            m_documentBytes = null;
            m_isProtected = false;
            m_ownerPassword = "";
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool IsProtected()
        {
            return m_isProtected;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool AddPopupAnnotation(string title, string content, int left, int top, int right, int bottom, bool visible, int red, int green, int blue)
        {
            // Needs an open document with at least one page; the note goes on the selected page,
            // or on the first when none is selected.
            if (m_document == null || m_document.PageCount == 0)
                return false;
            try
            {
                PdfPage page = m_document.Pages[m_pageIndex < 0 ? 0 : m_pageIndex];
                var annotation = new PdfTextAnnotation(m_document);
                annotation.Title = title;
                annotation.Contents = content;
                annotation.Open = visible;
                annotation.Color = XColor.FromArgb(red, green, blue);
                // Corners are taken as given in PDF page units, with y growing upward, so top is
                // the larger y value.
                annotation.Rectangle = new PdfRectangle(new XPoint(left, bottom), new XPoint(right, top));
                // The annotation lives only in m_document until Save writes it.
                page.Annotations.Add(annotation);
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, title);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool EmbedFile(string title, string fileName)
        {
            if (m_document == null)
                return false;
            try
            {
                // Embeds the file under title in memory; it reaches disk with Save.
                m_document.AddEmbeddedFile(title, fileName);
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, fileName);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool RemoveEmbeddedFile()
        {
            if (m_document == null)
                return false;
            // Drops the whole /EmbeddedFiles name tree, so every embedded file goes at once; false
            // only when there is none or no document.
            PdfDictionary names = m_document.Internals.Catalog.Elements.GetDictionary("/Names");
            if (names == null || !names.Elements.ContainsKey("/EmbeddedFiles"))
                return false;
            names.Elements.Remove("/EmbeddedFiles");
            return true;
        }

        /// <summary>
        /// Permissions take effect with an owner password: the document's own password, or a random one.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool SetPermission(bool CanPrint, bool CanCopy, bool CanChange, bool CanAddNotes, bool CanFillFields, bool CanCopyAccess, bool CanAssemble, bool CanPrintFull)
        {
            if (m_document == null)
                return false;
            var security = m_document.SecuritySettings;
            // A document opened with a password reuses it as owner password; otherwise a random
            // 32-hex-digit value is made, which is kept only in m_ownerPassword until Close.
            m_ownerPassword = m_password != "" ? m_password : Guid.NewGuid().ToString("N");
            security.OwnerPassword = m_ownerPassword;
            security.PermitPrint = CanPrint;
            security.PermitExtractContent = CanCopy;
            security.PermitModifyDocument = CanChange;
            security.PermitAnnotations = CanAddNotes;
            security.PermitFormsFill = CanFillFields;
            // CanCopyAccess (extraction for accessibility) has no setting in PDFsharp; it stays as PDFsharp writes it.
            security.PermitAssembleDocument = CanAssemble;
            security.PermitFullQualityPrint = CanPrintFull;
            return true;
        }

        /// <summary>
        /// The signature is written when the document is saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool Sign(string pfxFilePath, string pfxPwd, string reason, string location, string name)
        {
            if (m_document == null)
                return false;
            try
            {
                // A missing PFX file or a wrong password throws in this constructor and ends as
                // false.
                var certificate = new X509Certificate2(pfxFilePath, pfxPwd, X509KeyStorageFlags.Exportable);
                var options = new DigitalSignatureOptions
                {
                    Reason = reason,
                    Location = location,
                    ContactInfo = name,
                    AppName = "ObdaLin",
                    PageIndex = m_pageIndex < 0 ? 0 : m_pageIndex,
                    Rectangle = new XRect(0, 0, 0, 0)
                };
                // Registers a SHA-256 signer on m_document, placed on the selected page or the
                // first; the zero-size rectangle gives the signature no area on the page.
                DigitalSignatureHandler.ForDocument(m_document, new PdfSharpDefaultSigner(certificate, PdfMessageDigestType.SHA256, null), options);
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, pfxFilePath);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string GetInformation(string infoTag)
        {
            if (m_document == null)
                return "";
            // The tag is accepted with or without a leading slash: Title and /Title both read the
            // /Title entry of the Info dictionary.
            return m_document.Info.Elements.GetString("/" + infoTag.TrimStart('/'));
        }
        #endregion

        #region Pages (PDFium)
        private bool EnsurePdfium()
        {
            // The PDFium document is created on the first page call after an open and reused until
            // Close.
            if (m_pdfiumDocument != IntPtr.Zero)
                return true;
            if (m_documentBytes == null)
                return false;
            // Pinned so the garbage collector cannot move the buffer PDFium keeps reading; Close
            // frees the pin.
            m_pdfiumBytesHandle = GCHandle.Alloc(m_documentBytes, GCHandleType.Pinned);
            // Uses the same password m_document was opened with, or none.
            m_pdfiumDocument = Pdfium.FPDF_LoadMemDocument(m_pdfiumBytesHandle.AddrOfPinnedObject(), m_documentBytes.Length, m_password == "" ? null : m_password);
            return m_pdfiumDocument != IntPtr.Zero;
        }

        private void ClosePage()
        {
            // Cleared first because the text object handles belong to m_page; the text page closes
            // before the page itself.
            m_pageTexts.Clear();
            if (m_textPage != IntPtr.Zero)
            {
                Pdfium.FPDFText_ClosePage(m_textPage);
                m_textPage = IntPtr.Zero;
            }
            if (m_page != IntPtr.Zero)
            {
                Pdfium.FPDF_ClosePage(m_page);
                m_page = IntPtr.Zero;
            }
            m_pageIndex = -1;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool PageSelect(int pageIndex)
        {
            // Fails with the previous selection intact when there is no document or the 0-based
            // index is out of range.
            if (!EnsurePdfium() || pageIndex < 0 || pageIndex >= Pdfium.FPDF_GetPageCount(m_pdfiumDocument))
                return false;
            // From here the old page is closed; if the new one then fails to load, no page stays
            // selected.
            ClosePage();
            m_page = Pdfium.FPDF_LoadPage(m_pdfiumDocument, pageIndex);
            if (m_page == IntPtr.Zero)
                return false;
            m_textPage = Pdfium.FPDFText_LoadPage(m_page);
            m_pageIndex = pageIndex;
            // Only text objects are listed, in page object order, and their list index is the
            // textIndex the PageText methods take.
            int count = Pdfium.FPDFPage_CountObjects(m_page);
            for (int i = 0; i < count; i++)
            {
                IntPtr obj = Pdfium.FPDFPage_GetObject(m_page, i);
                if (Pdfium.FPDFPageObj_GetType(obj) == Pdfium.FPDF_PAGEOBJ_TEXT)
                    m_pageTexts.Add(obj);
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public int PageTextCount()
        {
            return m_pageTexts.Count;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public double PageTextRect(int textIndex, TextPosition pos)
        {
            // An invalid index returns 0, which can't be told apart from a real coordinate of 0;
            // values are in page points with y growing upward.
            if (textIndex < 0 || textIndex >= m_pageTexts.Count)
                return 0;
            float left, bottom, right, top;
            Pdfium.FPDFPageObj_GetBounds(m_pageTexts[textIndex], out left, out bottom, out right, out top);
            switch (pos)
            {
                case TextPosition.left: return left;
                case TextPosition.top: return top;
                case TextPosition.right: return right;
                // Covers bottom and any value not matched above.
                default: return bottom;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public double PageTextFontSize(int textIndex)
        {
            if (textIndex < 0 || textIndex >= m_pageTexts.Count)
                return 0;
            float size;
            // 0 when the index is invalid or PDFium cannot give a size.
            return Pdfium.FPDFTextObj_GetFontSize(m_pageTexts[textIndex], out size) ? size : 0;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string PageTextGet(int textIndex)
        {
            if (textIndex < 0 || textIndex >= m_pageTexts.Count)
                return "";
            IntPtr obj = m_pageTexts[textIndex];
            // The first call, with no buffer, asks for the length in bytes: UTF-16 text plus a
            // 2-byte terminator, so 2 bytes or less means empty text.
            uint length = Pdfium.FPDFTextObj_GetText(obj, m_textPage, null, 0);
            if (length <= 2)
                return "";
            var buffer = new byte[length];
            Pdfium.FPDFTextObj_GetText(obj, m_textPage, buffer, length);
            // The terminator is cut off: Hi is 6 bytes, of which 4 are decoded.
            return Encoding.Unicode.GetString(buffer, 0, (int)length - 2);
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public double PageTextCharWidth(int textIndex, int characterIndex)
        {
            if (textIndex < 0 || textIndex >= m_pageTexts.Count || characterIndex < 0)
                return 0;
            IntPtr obj = m_pageTexts[textIndex];
            // Scans every character of the page and counts only those belonging to this text
            // object, so each call is linear in the page's character count; characterIndex counts
            // within the object, from 0.
            int found = 0;
            int count = Pdfium.FPDFText_CountChars(m_textPage);
            for (int i = 0; i < count; i++)
            {
                if (Pdfium.FPDFText_GetTextObject(m_textPage, i) != obj)
                    continue;
                if (found++ == characterIndex)
                {
                    double left, right, bottom, top;
                    // PDFium's out order here is left, right, bottom, top; the width is right
                    // minus left in page points, and 0 when there is no box.
                    if (Pdfium.FPDFText_GetCharBox(m_textPage, i, out left, out right, out bottom, out top))
                        return right - left;
                    return 0;
                }
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public double PageHeight()
        {
            // Height in points of the selected page, 0 when none is selected.
            return m_page == IntPtr.Zero ? 0 : Pdfium.FPDF_GetPageHeightF(m_page);
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public double PageWidth()
        {
            return m_page == IntPtr.Zero ? 0 : Pdfium.FPDF_GetPageWidthF(m_page);
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string TextExtract(int pageNum)
        {
            // Works on its own page load and leaves the PageSelect selection untouched.
            if (!EnsurePdfium() || pageNum < 1 || pageNum > Pdfium.FPDF_GetPageCount(m_pdfiumDocument))
                return "";
            IntPtr page = Pdfium.FPDF_LoadPage(m_pdfiumDocument, pageNum - 1);
            IntPtr textPage = Pdfium.FPDFText_LoadPage(page);
            try
            {
                int count = Pdfium.FPDFText_CountChars(textPage);
                if (count <= 0)
                    return "";
                // Two bytes per UTF-16 unit plus room for the terminator: 10 characters need 22
                // bytes; written counts the terminator, so 11 gives 10 characters, 20 bytes.
                var buffer = new byte[(count + 1) * 2];
                int written = Pdfium.FPDFText_GetText(textPage, 0, count, buffer);
                return Encoding.Unicode.GetString(buffer, 0, Math.Max(0, written - 1) * 2);
            }
            finally
            {
                Pdfium.FPDFText_ClosePage(textPage);
                Pdfium.FPDF_ClosePage(page);
            }
        }

        /// <summary>
        /// PNG of the page at dpi. With bForceRendIfNotVectorial the page is rendered only when it
        /// holds no vector content (text or paths), else null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public byte[] PageRenderToByte(int pageIndex, int dpi, bool bForceRendIfNotVectorial)
        {
            if (!EnsurePdfium() || pageIndex < 0 || pageIndex >= Pdfium.FPDF_GetPageCount(m_pdfiumDocument))
                return null;
            IntPtr page = Pdfium.FPDF_LoadPage(m_pdfiumDocument, pageIndex);
            try
            {
                // With the flag set, any text or path object stops rendering, so only pages
                // without them, such as scanned images, are rendered.
                if (bForceRendIfNotVectorial)
                {
                    int count = Pdfium.FPDFPage_CountObjects(page);
                    for (int i = 0; i < count; i++)
                    {
                        int type = Pdfium.FPDFPageObj_GetType(Pdfium.FPDFPage_GetObject(page, i));
                        if (type == Pdfium.FPDF_PAGEOBJ_TEXT || type == Pdfium.FPDF_PAGEOBJ_PATH)
                            return null;
                    }
                }
                // Pixel size is points × dpi / 72, truncated: an A4 page of 595 x 842 pt at 150
                // dpi gives 1239 x 1754.
                int width = (int)(Pdfium.FPDF_GetPageWidthF(page) * dpi / 72);
                int height = (int)(Pdfium.FPDF_GetPageHeightF(page) * dpi / 72);
                using (Bitmap bmp = RenderPage(page, width, height))
                using (var png = new MemoryStream())
                {
                    // Writes the dpi into the PNG so viewers know its physical size.
                    bmp.SetResolution(dpi, dpi);
                    bmp.Save(png, ImageFormat.Png);
                    return png.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                return null;
            }
            finally
            {
                // The page is closed here on every path, including the early null return.
                Pdfium.FPDF_ClosePage(page);
            }
        }

        /// <summary>
        /// The PNG of PageRenderToByte in base64.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string PageRenderToString(int pageIndex, int dpi, bool bForceRendIfNotVectorial)
        {
            byte[] png = PageRenderToByte(pageIndex, dpi, bForceRendIfNotVectorial);
            // An empty string stands for no image, in the same cases where PageRenderToByte
            // returns null.
            return png == null ? "" : Convert.ToBase64String(png);
        }

        private static Bitmap RenderPage(IntPtr page, int width, int height)
        {
            // Created without alpha, so it is filled white first to give pages a white background.
            IntPtr pdfBitmap = Pdfium.FPDFBitmap_Create(width, height, 0);
            try
            {
                Pdfium.FPDFBitmap_FillRect(pdfBitmap, 0, 0, width, height, 0xFFFFFFFF);
                // Rotation 0 and the annotation flag, so annotations appear in the image.
                Pdfium.FPDF_RenderPageBitmap(pdfBitmap, page, 0, 0, width, height, 0, Pdfium.FPDF_ANNOT);
                int stride = Pdfium.FPDFBitmap_GetStride(pdfBitmap);
                IntPtr buffer = Pdfium.FPDFBitmap_GetBuffer(pdfBitmap);
                // PDFium's 4-byte-per-pixel layout matches the byte order of GDI+'s 32bppRgb, so
                // rows copy unchanged.
                var bmp = new Bitmap(width, height, PixelFormat.Format32bppRgb);
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                // Copied row by row through a managed buffer because the PDFium and GDI+ strides
                // can differ; each row copies only width × 4 bytes.
                var row = new byte[width * 4];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(buffer + y * stride, row, 0, row.Length);
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
                bmp.UnlockBits(data);
                return bmp;
            }
            finally
            {
                // The Bitmap holds its own pixels, so the PDFium bitmap can be destroyed on
                // return.
                Pdfium.FPDFBitmap_Destroy(pdfBitmap);
            }
        }
        #endregion

        #region Fonts
        /// <summary>
        /// PDFsharp's core build needs font files: every family maps to Arial from the Windows font
        /// folder, or to DejaVu Sans on Linux.
        /// </summary>
        private class FileFontResolver : IFontResolver
        {
            /// <summary>
            /// Checked in this order on each request; the first existing file is used.
            /// </summary>
            static readonly string[] Candidates =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf"),
                "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
                "/usr/share/fonts/TTF/DejaVuSans.ttf"
            };

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                // Every family and style resolves to one face, and the bold and italic flags ask
                // PDFsharp to simulate the style.
                return new FontResolverInfo("default", isBold, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                foreach (string file in Candidates)
                    if (File.Exists(file))
                        return File.ReadAllBytes(file);
                // null when none of the files exists.
                return null;
            }
        }
        #endregion

        #region PDFium
        private static class Pdfium
        {
            /// <summary>
            /// Native library name resolved by the runtime's normal DLL search.
            /// </summary>
            const string Lib = "pdfium";
            public const int FPDF_PAGEOBJ_TEXT = 1;
            public const int FPDF_PAGEOBJ_PATH = 2;
            public const int FPDF_ANNOT = 0x01;

            /// <summary>
            /// Guards FPDF_InitLibrary so Init runs it once.
            /// </summary>
            static bool s_initialized;

            public static void Init()
            {
                if (s_initialized)
                    return;
                FPDF_InitLibrary();
                s_initialized = true;
            }

            [DllImport(Lib)] public static extern void FPDF_InitLibrary();
            /// <summary>
            /// Path and password are marshalled as ANSI strings.
            /// </summary>
            [DllImport(Lib, CharSet = CharSet.Ansi)] public static extern IntPtr FPDF_LoadDocument(string file_path, string password);
            [DllImport(Lib, CharSet = CharSet.Ansi)] public static extern IntPtr FPDF_LoadMemDocument(IntPtr data_buf, int size, string password);
            [DllImport(Lib)] public static extern void FPDF_CloseDocument(IntPtr document);
            [DllImport(Lib)] public static extern int FPDF_GetPageCount(IntPtr document);
            [DllImport(Lib)] public static extern IntPtr FPDF_LoadPage(IntPtr document, int page_index);
            [DllImport(Lib)] public static extern void FPDF_ClosePage(IntPtr page);
            [DllImport(Lib)] public static extern float FPDF_GetPageWidthF(IntPtr page);
            [DllImport(Lib)] public static extern float FPDF_GetPageHeightF(IntPtr page);
            [DllImport(Lib)] public static extern IntPtr FPDFBitmap_Create(int width, int height, int alpha);
            [DllImport(Lib)] public static extern void FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);
            [DllImport(Lib)] public static extern IntPtr FPDFBitmap_GetBuffer(IntPtr bitmap);
            [DllImport(Lib)] public static extern int FPDFBitmap_GetStride(IntPtr bitmap);
            [DllImport(Lib)] public static extern void FPDFBitmap_Destroy(IntPtr bitmap);
            [DllImport(Lib)] public static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int start_x, int start_y, int size_x, int size_y, int rotate, int flags);
            [DllImport(Lib)] public static extern int FPDFPage_CountObjects(IntPtr page);
            [DllImport(Lib)] public static extern IntPtr FPDFPage_GetObject(IntPtr page, int index);
            [DllImport(Lib)] public static extern int FPDFPageObj_GetType(IntPtr page_object);
            /// <summary>
            /// Bounds come back as left, bottom, right, top, an order different from
            /// FPDFText_GetCharBox below.
            /// </summary>
            [DllImport(Lib)] [return: MarshalAs(UnmanagedType.Bool)] public static extern bool FPDFPageObj_GetBounds(IntPtr page_object, out float left, out float bottom, out float right, out float top);
            [DllImport(Lib)] [return: MarshalAs(UnmanagedType.Bool)] public static extern bool FPDFTextObj_GetFontSize(IntPtr text, out float size);
            [DllImport(Lib)] public static extern uint FPDFTextObj_GetText(IntPtr text_object, IntPtr text_page, byte[] buffer, uint length);
            [DllImport(Lib)] public static extern IntPtr FPDFText_LoadPage(IntPtr page);
            [DllImport(Lib)] public static extern void FPDFText_ClosePage(IntPtr text_page);
            [DllImport(Lib)] public static extern int FPDFText_CountChars(IntPtr text_page);
            [DllImport(Lib)] public static extern int FPDFText_GetText(IntPtr text_page, int start_index, int count, byte[] result);
            [DllImport(Lib)] public static extern IntPtr FPDFText_GetTextObject(IntPtr text_page, int index);
            [DllImport(Lib)] [return: MarshalAs(UnmanagedType.Bool)] public static extern bool FPDFText_GetCharBox(IntPtr text_page, int index, out double left, out double right, out double bottom, out double top);
        }
        #endregion
    }
}
