/*
 * Checks how QRFinder reads QR codes and Code128 barcodes on pages that Scans.Page builds from
 * createBarCodeBitmap images. It also covers the image files createBarCode writes and the label
 * sheets from PrintBarCode and CheckTextLengthInBarCode. In these calls type 0 is a QR code and
 * type 1 a Code128. Each test gets a fresh temporary directory, made in the constructor and
 * deleted with its contents in Dispose, which xUnit calls after every test.
 */
using System;
using System.Drawing;
using System.IO;
using IMQRCode;
using Xunit;

public class QRFinderTests : IDisposable
{
    /// <summary>
    /// The Guid in N form makes the directory name unique for each test instance.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "imqrcode-tests-" + Guid.NewGuid().ToString("N"));

    public QRFinderTests()
    {
        Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    private static Bitmap Code(string text, int type, int height = 240, int width = 300)
    {
        int max = 0;
        // Height comes before width here; max is only needed as a ref and its value is dropped.
        return QRFinder.createBarCodeBitmap(text, height, width, type, false, ref max);
    }

    // detection in scans
    [Fact]
    public void IsCode_finds_the_QR_text_on_a_scanned_page()
    {
        var finder = new QRFinder(Scans.Page(Code("INV-2024-0042", 0)));
        // The match ignores case but must be the whole text: the lowercase form is found, a prefix
        // is not.
        Assert.True(finder.IsCode("inv-2024-0042"));
        Assert.False(new QRFinder(Scans.Page(Code("INV-2024-0042", 0))).IsCode("INV-2024"));
    }

    [Fact]
    public void ContainsCode_finds_a_Code128_and_returns_its_counter()
    {
        var finder = new QRFinder(Scans.Page(Code("DOC000123", 1, 160, 420)));
        uint index = 7;
        // ContainsCode matches the "doc" prefix and puts the number after it into index: DOC000123
        // gives 123, replacing the 7.
        Assert.True(finder.ContainsCode("doc", 1, true, ref index));
        Assert.Equal(123u, index);
    }

    [Fact]
    public void blank_page_holds_no_code()
    {
        uint index = 0;
        Assert.False(new QRFinder(Scans.Page(null)).IsCode("INDEXME"));
        Assert.False(new QRFinder(Scans.Page(null)).ContainsCode("INDEXME", 1, true, ref index));
        Assert.False(new QRFinder().IsCode("INDEXME"));
    }

    [Fact]
    public void a_wide_scan_or_an_indexed_one_can_be_checked()
    {
        // Wider than 1000 pixels: the check runs on a scaled copy, and the scan stays usable.
        var finder = new QRFinder(Scans.Page(Code("DOC000123", 1, 320, 840), 0, 1800, 2400));
        uint index = 0;
        Assert.True(finder.ContainsCode("doc", 1, true, ref index));
        // A second check on the same finder still succeeds, so the scaled copy has not replaced
        // the scan.
        Assert.True(finder.ContainsCode("doc", 1, true, ref index));

        // A grayscale scan: the rotation search draws it on a colour copy.
        Assert.False(new QRFinder(new Bitmap(900, 1200, System.Drawing.Imaging.PixelFormat.Format8bppIndexed)).IsCode("INDEXME"));
    }

    [Fact]
    public void skewed_QR_is_found_through_the_rotation_search()
    {
        var finder = new QRFinder(Scans.Page(Code("SKEWED-77", 0), 7));
        Assert.True(finder.IsCode("SKEWED-77"));
    }

    // creating codes
    [Fact]
    public void createBarCode_writes_readable_QR_and_Code128_images()
    {
        string qr = Path.Combine(dir, "qr.png"), bar = Path.Combine(dir, "bar.png");
        Assert.True(QRFinder.createBarCode(qr, "LABEL-1", 300, 300, 0, true, 1, "Header"));
        Assert.True(QRFinder.createBarCode(bar, "LABEL-2", 200, 500, 1, false));

        Assert.Equal("LABEL-1", Scans.Decode(qr));
        Assert.Equal("LABEL-2", Scans.Decode(bar));
        using (var image = new Bitmap(qr))
            Assert.Equal(new Size(300, 300), image.Size);
    }

    [Fact]
    public void createBarCode_refuses_a_size_too_small_for_the_margins()
    {
        Assert.False(QRFinder.createBarCode(Path.Combine(dir, "x.png"), "LABEL", 20, 40, 0, false));
    }

    [Fact]
    public void createBarCodeBitmap_reports_how_much_of_a_long_caption_fits()
    {
        int max = 0;
        // max stays 0 when the whole caption fits; for 60 wide letters it is how many fit, between
        // 1 and 59.
        using (Bitmap b = QRFinder.createBarCodeBitmap("SHORT", 200, 200, 0, true, ref max))
            Assert.Equal(0, max);
        using (Bitmap b = QRFinder.createBarCodeBitmap(new string('W', 60), 200, 200, 0, true, ref max))
        {
            Assert.InRange(max, 1, 59);
            // The bitmap keeps the requested size even when the caption is cut.
            Assert.Equal(new Size(200, 200), b.Size);
        }
    }

    // label sheets
    [Fact]
    public void PrintBarCode_prints_a_sheet_and_advances_the_counter()
    {
        DateTime since = DateTime.UtcNow.AddSeconds(-1);
        var finder = new QRFinder();
        int increment = 40;
        // Arranges for the print dialog to be confirmed, so PrintBarCode does not wait on a user.
        PrintDialogUser.PressOkWhenShown();
        // A4 in cm, 1 cm margins, 3 labels a row, 8 rows
        Assert.True(finder.PrintBarCode(21.0, 29.7, 1, 1, 1, 1, 3, 8, "LABEL", ref increment, 0, true, 1, 4, "Archive"));
        Assert.Equal("", finder.PrintErrorMsg);
        Assert.Equal(64, increment);

        // since, one second before the start, picks the PDF printed by this test.
        string printed = PrintDialogUser.WaitForPrintedPdf(since);
        Assert.NotNull(printed);
        Assert.StartsWith("%PDF", File.ReadAllText(printed).Substring(0, 4));
    }

    [Fact]
    public void print_and_length_check_refuse_missing_sizes_or_text()
    {
        var finder = new QRFinder();
        int increment = -1;
        Assert.False(finder.PrintBarCode(0, 29.7, 1, 1, 1, 1, 3, 8, "LABEL", ref increment, 0, true, 1));
        Assert.Equal("Invalid parameters", finder.PrintErrorMsg);
        // Empty text gives -1, the error value of the length check.
        Assert.Equal(-1, finder.CheckTextLengthInBarCode(21.0, 29.7, 1, 1, 1, 1, 3, 8, "", ref increment, 0, true));
    }

    [Fact]
    public void CheckTextLengthInBarCode_gives_the_length_that_fits_a_label()
    {
        var finder = new QRFinder();
        int increment = 1;
        // 0 means the text fits whole; for the 80-letter text the result is how many letters fit
        // on one label.
        Assert.Equal(0, finder.CheckTextLengthInBarCode(21.0, 29.7, 1, 1, 1, 1, 3, 8, "LABEL", ref increment, 0, true));
        int fits = finder.CheckTextLengthInBarCode(21.0, 29.7, 1, 1, 1, 1, 3, 8, new string('W', 80), ref increment, 1, true);
        Assert.InRange(fits, 1, 79);
    }
}
