using System.Drawing;
using IMQRCode;
using Xunit;

/// <summary>The AForge stage of detection on its own: finder squares found as blobs, the code cropped, deskewed and read.</summary>
public class ShapeSearchTests
{
    private class Finder : QRFinder
    {
        public Finder(Bitmap bmp) : base(bmp) { }

        public bool ShapeSearch(string text)
        {
            uint index = 0;
            return CheckCodeWithaForge(_bmp, text, 0, false, ref index);
        }
    }

    [Fact]
    public void shape_search_locates_a_skewed_QR_by_its_finder_squares()
    {
        int max = 0;
        // finder rings of 10..40 px, as on a scan brought to 1000 px wide
        var finder = new Finder(Scans.Page(QRFinder.createBarCodeBitmap("SHAPE-5", 130, 150, 0, false, ref max), -12));
        Assert.True(finder.ShapeSearch("SHAPE-5"));
        Assert.StartsWith("3\t", finder._debugImageInformation);   // three finder squares kept
        Assert.False(new Finder(Scans.Page(null)).ShapeSearch("SHAPE-5"));
    }
}
