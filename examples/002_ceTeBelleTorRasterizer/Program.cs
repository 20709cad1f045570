// Example for 002 Rasterizer: the caller's part (as 004 does): each page of a PDF to a PNG, then all pages to one
// multi-page TIFF. Usage: Rasterizer.Example.exe file.pdf [output folder] [--mono]   (--mono: monochrome TIFF)
using System;
using System.IO;
using ceTe.BelleTor.Rasterizer;

class Program
{
    static int Main(string[] args)
    {
        // With no arguments, or a first argument that is a flag (such as just "--mono"), the usage
        // is printed and 2 is returned; a failure while rasterizing returns 1, and success returns
        // 0.
        if (args.Length == 0 || args[0].StartsWith("--"))
        {
            Console.WriteLine("usage: Rasterizer.Example.exe file.pdf [output folder] [--mono]");
            return 2;
        }
        // The second argument is used as the output folder only when it is not a flag, so
        // "file.pdf --mono" writes into "rasterizer-example" under the temp folder.
        string dir = args.Length > 1 && !args[1].StartsWith("--") ? args[1] : Path.Combine(Path.GetTempPath(), "rasterizer-example");
        Directory.CreateDirectory(dir);
        try
        {
            using (PdfRasterizer rasterizer = new PdfRasterizer(args[0]))
            {
                Console.WriteLine(args[0] + ": " + rasterizer.Pages.Count + " page(s)");
                for (int i = 0; i < rasterizer.Pages.Count; i++)
                {
                    // File names count pages from 1, so page index 0 is written as page1.png.
                    string png = Path.Combine(dir, "page" + (i + 1) + ".png");
                    File.WriteAllBytes(png, rasterizer.Pages[i].Draw(new PngImageFormat(new PngColorFormat(PngColorType.Rgb)), ImageSize.Dpi96));
                    Console.WriteLine("  page " + (i + 1) + " -> " + png + " (" + new FileInfo(png).Length + " bytes)");
                }
                // The flag is looked up anywhere in the arguments, not at a fixed position.
                bool mono = Array.IndexOf(args, "--mono") >= 0;
                string tiff = Path.Combine(dir, "all.tif");
                rasterizer.DrawToMultiPageTiff(tiff, new TiffImageFormat(mono ? new TiffMonochromeColorFormat() : new TiffColorFormat(TiffColorType.Rgb)), ImageSize.Dpi96);
                // The written TIFF is reopened with System.Drawing so its frame count can be
                // printed beside the page count above.
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(tiff))
                    Console.WriteLine("  all pages -> " + tiff + " (" + image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page) + " page(s), " + (mono ? "monochrome" : "RGB") + ")");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
            return 1;
        }
        return 0;
    }
}
