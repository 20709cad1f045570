/*
 * Builds a small two-page PDF and renders it through PdfRasterizer, then decodes the output with
 * System.Drawing to check it. Page 1 is 612 by 792 pt and has a red square. Page 2 is A5 landscape
 * and has a blue band along its bottom edge. Expected sizes and colours follow from the 96/72
 * scale: 816 by 1056 pixels and 793 by 560 pixels. The first class covers PNG and multi-page TIFF
 * output. The second covers page ranges, appends, errors, monochrome dithering, and grayscale, GIF
 * and ARGB output.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ceTe.BelleTor.Rasterizer;
using Xunit;

public class PdfRasterizerTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own GUID-named folder and
    /// PDF, and Dispose removes it.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "rasterizer-tests-" + Guid.NewGuid().ToString("N"));
    private readonly string pdf;

    public PdfRasterizerTests()
    {
        Directory.CreateDirectory(dir);
        pdf = Path.Combine(dir, "two-pages.pdf");
        // page 1: Letter with a red square at (72,72)-(216,216) from the bottom left; page 2: A5 landscape, blue band
        PdfMaker.Write(pdf,
            new PdfMaker.Page { Content = "1 0 0 rg 72 72 144 144 re f\n" },
            new PdfMaker.Page { Width = 595, Height = 420, Content = "0 0 1 rg 0 0 595 100 re f\n" });
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    [Fact]
    public void page_rendered_to_png_at_96_dpi()
    {
        using (var rasterizer = new PdfRasterizer(pdf))
        {
            Assert.Equal(2, rasterizer.Pages.Count);
            byte[] png = rasterizer.Pages[0].Draw(new PngImageFormat(new PngColorFormat(PngColorType.Rgb)), ImageSize.Dpi96);

            // The first four bytes must open the PNG signature, which shows the bytes really are a
            // PNG before Bitmap decodes them.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { png[0], png[1], png[2], png[3] });
            using (var image = new Bitmap(new MemoryStream(png)))
            {
                Assert.Equal(816, image.Width);   // 612 pt at 96/72
                Assert.Equal(1056, image.Height);
                // PDF y runs up from the bottom while bitmap rows run down, so a point 150 px from
                // the bottom is row 1056 - 150 = 906. 150 px is 112.5 pt, which is inside the 72
                // to 216 pt square on both axes.
                Color inside = image.GetPixel(150, 1056 - 150);
                Assert.True(inside.R > 200 && inside.G < 50 && inside.B < 50, inside.ToString());
                // Column 400 is 300 pt across, right of the square's 216 pt edge, so the pixel
                // must be pure white. Alpha is dropped before comparing.
                Color outside = image.GetPixel(400, 400);
                Assert.Equal(Color.FromArgb(255, 255, 255), Color.FromArgb(outside.R, outside.G, outside.B));
            }
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]   // monochrome goes through another libgdiplus encoder path
    public void all_pages_to_a_multi_page_tiff(bool monochrome)
    {
        string tiff = Path.Combine(dir, "out.tif");
        // The rasterizer is disposed before the TIFF is opened for reading.
        using (var rasterizer = new PdfRasterizer(pdf))
            rasterizer.DrawToMultiPageTiff(tiff, new TiffImageFormat(monochrome ? new TiffMonochromeColorFormat() : new TiffColorFormat(TiffColorType.Rgb)), ImageSize.Dpi96);

        using (var image = Image.FromFile(tiff))
        {
            Assert.Equal(System.Drawing.Imaging.ImageFormat.Tiff.Guid, image.RawFormat.Guid);
            Assert.Equal(2, image.GetFrameCount(FrameDimension.Page));
            // Frames are zero-based, so frame 1 is the A5 page. 595 × 96/72 = 793.3 gives 793 and
            // 420 × 96/72 = 560.
            image.SelectActiveFrame(FrameDimension.Page, 1);
            Assert.Equal(new Size(793, 560), image.Size);   // A5 landscape at 96 dpi
            if (monochrome)
            {
                // the blue band at the bottom turns (dithered) black, the top stays white
                var page = new Bitmap(image);
                int band = 0, top = 0;
                for (int x = 0; x < page.Width; x++)
                {
                    // The band is 100 pt × 96/72 ≈ 133 px high, covering rows 427 to 559, so row
                    // 500 lies inside it and row 100 lies in the white area above.
                    if (page.GetPixel(x, 500).ToArgb() == Color.Black.ToArgb()) band++;
                    if (page.GetPixel(x, 100).ToArgb() != Color.White.ToArgb()) top++;
                }
                // More than half the pixels on the band row must be black, while the upper row
                // must have no non-white pixel at all.
                Assert.True(band > page.Width / 2, band.ToString());
                Assert.Equal(0, top);
            }
        }
    }
}

public class PdfRasterizerRulesTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "rasterizer-rules-" + Guid.NewGuid().ToString("N"));
    private readonly string pdf;

    public PdfRasterizerRulesTests()
    {
        Directory.CreateDirectory(dir);
        pdf = Path.Combine(dir, "two-pages.pdf");
        PdfMaker.Write(pdf,
            new PdfMaker.Page { Content = "1 0 0 rg 72 72 144 144 re f\n" },
            new PdfMaker.Page { Width = 595, Height = 420, Content = "0 0 1 rg 0 0 595 100 re f\n" });
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    private static Bitmap Decode(byte[] data) => new Bitmap(new MemoryStream(data));

    [Fact]
    public void Page_ranges_and_appends_keep_call_order()
    {
        // The rasterizer starts at page 2 with a count of 1, so it holds only the A5 page. The
        // separately opened InputPdf of the same file is appended next.
        using (var input = new InputPdf(pdf))
        using (var rasterizer = new PdfRasterizer(pdf, 2, 1))
        {
            Assert.Equal(1, rasterizer.Pages.Count);
            rasterizer.Append(input);                // both pages of the caller's document
            rasterizer.Append(pdf, 1, 0);            // a count of 0 adds nothing
            Assert.Equal(3, rasterizer.Pages.Count);

            // Draw renders every page in the order added. First comes page 2 of the first range
            // (793 wide), then the appended document's pages 1 and 2 (816 and 793).
            byte[][] images = rasterizer.Draw(ceTe.BelleTor.Rasterizer.ImageFormat.Jpeg, ImageSize.Dpi96);
            // Each JPEG is decoded only to read its width, and the using disposes each bitmap
            // right away.
            int[] widths = Array.ConvertAll(images, b => { using (var i = Decode(b)) return i.Width; });
            Assert.Equal(new[] { 793, 816, 793 }, widths);
        }
    }

    [Fact]
    public void Errors_come_as_PdfRasterizerException_and_no_licence_key_is_taken()
    {
        string broken = Path.Combine(dir, "broken.pdf");
        File.WriteAllText(broken, "%PDF-1.4 nothing");
        // A missing path and a file with a PDF header but no body both fail when the rasterizer is
        // built, before any drawing.
        Assert.Throws<PdfRasterizerException>(() => new PdfRasterizer(Path.Combine(dir, "missing.pdf")));
        Assert.Throws<PdfRasterizerException>(() => new PdfRasterizer(broken));
        // Pages has two entries at indices 0 and 1, so index 2 is one past the end. The message
        // text is checked exactly.
        using (var rasterizer = new PdfRasterizer(pdf))
            Assert.Equal("Page number is out of bounds", Assert.Throws<PdfRasterizerException>(() => rasterizer.Pages[2]).Message);
        // AddLicense reports false for this key rather than throwing.
        Assert.False(PdfRasterizer.AddLicense("ANY-KEY-0000"));
    }

    [Fact]
    public void Monochrome_output_dithers_gray_levels_unless_dithering_is_off()
    {
        var plain = new PngMonochromeColorFormat { DitheringPercent = 0 };
        var dithered = new PngMonochromeColorFormat { DitheringPercent = 100, DitheringAlgorithm = DitheringAlgorithm.FloydSteinberg };
        var bayer = new PngMonochromeColorFormat { DitheringPercent = 100, DitheringAlgorithm = DitheringAlgorithm.Bayer };
        using (var rasterizer = new PdfRasterizer(pdf))
        {
            // the red square is a gray level near 30 %: solid black without dithering, partly white with it
            Assert.Equal(0.0, WhiteShare(rasterizer.Pages[0].Draw(new PngImageFormat(plain), ImageSize.Dpi96)));
            // Both error diffusion and the ordered Bayer pattern must turn roughly 15 to 45
            // percent of the square white. The range is wide enough for either method's pattern.
            Assert.InRange(WhiteShare(rasterizer.Pages[0].Draw(new PngImageFormat(dithered), ImageSize.Dpi96)), 0.15, 0.45);
            Assert.InRange(WhiteShare(rasterizer.Pages[0].Draw(new PngImageFormat(bayer), ImageSize.Dpi96)), 0.15, 0.45);
        }
    }

    /// <summary>
    /// Measures the share of near-white pixels in a 110 by 110 pixel block: rows 846 to 955 and
    /// columns 100 to 209. That block is 75 to 157.5 pt from the left and bottom edges, wholly
    /// inside the red square, so total ends at 12100.
    /// </summary>
    private static double WhiteShare(byte[] png)
    {
        using (Bitmap image = Decode(png))
        {
            // Checks that the monochrome PNG decodes as 1-bit indexed before any pixels are
            // counted.
            Assert.Equal(PixelFormat.Format1bppIndexed, image.PixelFormat);
            int white = 0, total = 0;
            for (int y = 1056 - 210; y < 1056 - 100; y++)
                for (int x = 100; x < 210; x++, total++)
                    if (image.GetPixel(x, y).R > 128)
                        white++;
            return (double)white / total;
        }
    }

    [Fact]
    public void Gray_indexed_and_alpha_outputs_keep_the_page_colours()
    {
        using (var rasterizer = new PdfRasterizer(pdf))
        {
            using (Bitmap gray = Decode(rasterizer.Pages[0].Draw(new PngImageFormat(new PngColorFormat(PngColorType.Grayscale)), ImageSize.Dpi96)))
            {
                // Equal R and B at the square's centre show the pixel is gray, and the value must
                // fall in the dark range 50 to 100.
                Color c = gray.GetPixel(150, 1056 - 150);
                Assert.Equal(c.R, c.B);
                Assert.InRange(c.R, 50, 100);
            }
            using (Bitmap gif = Decode(rasterizer.Pages[1].Draw(new GifImageFormat(), ImageSize.Dpi96)))
            {
                // Row 530 of the 560-row A5 page is inside the blue band, and row 100 is above it.
                // Exact ARGB equality shows the GIF kept pure blue and pure white.
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), gif.GetPixel(100, 530).ToArgb());
                Assert.Equal(Color.White.ToArgb(), gif.GetPixel(100, 100).ToArgb());
            }
            // DrawToBitmap returns a Bitmap rather than encoded bytes, and RgbA must give a 32 bpp
            // ARGB bitmap.
            using (Bitmap argb = rasterizer.Pages[1].DrawToBitmap(BitmapColorFormat.RgbA, ImageSize.Dpi96))
                Assert.Equal(PixelFormat.Format32bppArgb, argb.PixelFormat);
        }
    }
}
