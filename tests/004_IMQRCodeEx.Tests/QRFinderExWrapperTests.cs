/*
 * Drives QRFinderExWrapper the way its host does. Codes are made with createBarCodeBitmap and
 * saved either as PNG pages or as two-page PDFs in a per-instance temporary directory that Dispose
 * deletes. The tests load PNG and PDF scans, including broken and missing files, and search for a
 * full code text or for a prefix plus counter. They also write and print codes, check the
 * parameter checks, and check the file-extension helper.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using IMQRCodeEx;
using IMQRCodeEx.Tools;
using Xunit;

/// <summary>The COM surface as its host drives it (created with new: there is no COM here).</summary>
public class QRFinderExWrapperTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "imqrcodeex-tests-" + Guid.NewGuid().ToString("N"));

    public QRFinderExWrapperTests()
    {
        Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Type 1 is used wherever the tests name Code 128. The ref max filled in by the call is
    /// ignored.
    /// </summary>
    private static Bitmap Code(string text, int type, int height = 240, int width = 300)
    {
        int max = 0;
        return IMQRCode.QRFinder.createBarCodeBitmap(text, height, width, type, false, ref max);
    }

    private string PngScan(string name, Bitmap code)
    {
        string path = Path.Combine(dir, name);
        // The page bitmap is disposed once it has been saved as PNG.
        using (Bitmap page = Scans.Page(code))
            page.Save(path, ImageFormat.Png);
        return path;
    }

    /// <summary>A two-page PDF scan: the code on page 1, an empty page 2.</summary>
    private string PdfScan(string name, Bitmap code)
    {
        string path = Path.Combine(dir, name);
        PdfMaker.Write(path,
            new PdfMaker.Page { Image = code, Content = PdfMaker.DrawImage(150, 450, 200, 160) },
            new PdfMaker.Page());
        return path;
    }

    [Fact]
    public void Load_reads_a_PNG_scan()
    {
        var finder = new QRFinderExWrapper();
        finder.Load(PngScan("scan.png", Code("INV-0815", 0)));
        Assert.True(finder.IsCode("INV-0815"));
        finder.Dispose();
    }

    [Fact]
    public void Load_renders_the_first_page_of_a_PDF_scan()
    {
        string pdf = PdfScan("scan.pdf", Code("INV-4711", 0));
        var finder = new QRFinderExWrapper();
        finder.Load(pdf);
        Assert.True(finder.IsCode("INV-4711"));

        // a virtual-invoice temp file is a PDF whatever its extension says
        string temp = Path.Combine(dir, "doc.VI$.TMP");
        File.Copy(pdf, temp);
        finder.Load(temp);
        Assert.True(finder.IsCode("INV-4711"));
    }

    [Fact]
    public void a_broken_PDF_loads_as_no_image()
    {
        string bad = Path.Combine(dir, "bad.pdf");
        File.WriteAllText(bad, "not a pdf");
        var finder = new QRFinderExWrapper();
        // A file that does not parse as PDF is loaded without an exception, and no code is found
        // afterwards.
        finder.Load(bad);
        Assert.False(finder.IsCode("INV-4711"));

        // A missing image after a good one: the earlier scan is not checked in its place.
        finder.Load(PngScan("scan.png", Code("INV-4711", 0)));
        // Loading a missing path clears the image from the earlier load.
        finder.Load(Path.Combine(dir, "missing.png"));
        Assert.False(finder.IsCode("INV-4711"));
    }

    [Fact]
    public void ContainsCode_finds_a_Code128_and_its_counter_only_while_loaded()
    {
        var finder = new QRFinderExWrapper();
        uint index = 0;
        // With nothing loaded, the search fails and leaves index alone.
        Assert.False(finder.ContainsCode("box", 1, true, ref index));

        finder.Load(PngScan("box.png", Code("BOX-000314", 1, 160, 420)));
        // The lowercase prefix "box" still matches "BOX-000314". The counter comes back as 314,
        // the number that follows the prefix.
        Assert.True(finder.ContainsCode("box", 1, true, ref index));
        Assert.Equal(314u, index);

        // After Unload no image is left, so even the exact text is not found.
        finder.Unload();
        Assert.False(finder.IsCode("BOX-000314"));
    }

    [Fact]
    public void createBarCode_writes_a_readable_code_image()
    {
        var finder = new QRFinderExWrapper();
        string file = Path.Combine(dir, "label.png");
        Assert.True(finder.createBarCode(file, "SHIP-99", 300, 300, 0, true, 2, "Dock 3"));
        // Decoding the written file proves the image holds the given text.
        Assert.Equal("SHIP-99", Scans.Decode(file));
        // A target inside a directory that does not exist returns false rather than throwing.
        Assert.False(finder.createBarCode(Path.Combine(dir, "missing", "label.png"), "SHIP-99", 200, 500, 1, true));
    }

    [Fact]
    public void PrintBarCode_prints_labels_that_read_back_from_the_printed_PDF()
    {
        // Going back one second allows for clock rounding when matching printed PDFs by time.
        DateTime since = DateTime.UtcNow.AddSeconds(-1);
        var finder = new QRFinderExWrapper();
        int increment = 100;
        PrintDialogUser.PressOkWhenShown();
        // A4 in cm, 2 labels a row, 4 rows, Code 128
        Assert.True(finder.PrintBarCode(21.0, 29.7, 1, 1, 1, 1, 2, 4, "PKG", ref increment, 1, true, 1));
        Assert.Equal("", finder.PrintErrorMsg);
        // Two labels a row times four rows gives eight labels, so the counter moves from 100 to
        // 108.
        Assert.Equal(108, increment);

        uint index = 0;
        // Each new PDF is loaded and searched for a PKG code, and the first match ends the wait.
        string printed = PrintDialogUser.WaitForPrintedPdf(since, pdf =>
        {
            finder.Load(pdf);
            return finder.ContainsCode("PKG", 1, true, ref index);
        });
        Assert.NotNull(printed);
        // The label read back carries one of the eight counters printed, 100 to 107.
        Assert.InRange(index, 100u, 107u);
    }

    [Fact]
    public void CheckTextLengthInBarCode_and_print_refuse_a_zero_page()
    {
        var finder = new QRFinderExWrapper();
        int increment = -1;
        // A 0 by 0 page returns -1 and leaves increment unchanged.
        Assert.Equal(-1, finder.CheckTextLengthInBarCode(0, 0, 1, 1, 1, 1, 2, 4, "PKG", ref increment, 1, true));
        // With a zero as the last argument, the print is refused and the reason is set in
        // PrintErrorMsg.
        Assert.False(finder.PrintBarCode(21.0, 29.7, 1, 1, 1, 1, 2, 4, "PKG", ref increment, 1, true, 0));
        Assert.Equal("Invalid parameters", finder.PrintErrorMsg);
    }

    [Theory]
    [InlineData("C:\\scans\\a.b.pdf", "pdf")]
    [InlineData("scan", "scan")]
    [InlineData("x.", "")]
    public void GetExtention_takes_what_follows_the_last_dot(string path, string extension)
    {
        Assert.Equal(extension, FSTools.GetExtention(path));
    }
}
