/*
 * Helpers for the tests in this folder: NewDir gives each caller a fresh, empty temp directory,
 * and MakePdf writes a small generated PDF into a directory such as that one so tests can work on
 * real files.
 */
using System;
using System.IO;
using ObdaLin.Images;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ObdaLin.Functions.Tests
{
    static class TestFiles
    {
        public static string NewDir()
        {
            // The "N" format is the Guid's 32 hex digits with no hyphens, so every call gets its
            // own directory and runs cannot share files. Nothing here deletes the directory
            // afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "obdalinfn-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A PDF of A4 pages, each with the text "Page N" at 24 pt.</summary>
        public static string MakePdf(string dir, string name, int pages)
        {
            // ToolPDF's type initializer gives PDFsharp its font resolver.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ToolPDF).TypeHandle);
            string path = Path.Combine(dir, name);
            using (var document = new PdfDocument())
            {
                var font = new XFont("Arial", 24);
                // Counting from 1 labels the pages "Page 1" to "Page N". With pages at 0 or below
                // the loop adds no page and the document is saved empty.
                for (int i = 1; i <= pages; i++)
                {
                    PdfPage page = document.AddPage();
                    page.Size = PdfSharp.PageSize.A4;
                    // PDFsharp measures in points (1/72 inch), so the text starts one inch from
                    // the left edge. Each XGraphics is disposed before the next page is added and
                    // before Save.
                    using (XGraphics gfx = XGraphics.FromPdfPage(page))
                        gfx.DrawString("Page " + i, font, XBrushes.Black, new XPoint(72, 100));
                }
                document.Save(path);
            }
            return path;
        }
    }
}
