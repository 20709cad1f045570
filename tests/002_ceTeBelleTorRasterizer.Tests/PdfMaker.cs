/*
 * Writes minimal uncompressed PDF files for tests. Write numbers the catalog 1 and the page tree
 * 2, then gives each page a page dictionary, a content stream and, when an image is set, an RGB
 * image object. It writes them in that order, followed by a cross-reference table of byte offsets.
 * DrawImage builds the operators that place that image, for use in a Page's Content string.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>Writes small test PDFs: pages of a given size with drawing operators and an optional image (/Im0).</summary>
internal static class PdfMaker
{
    internal class Page
    {
        public double Width = 612, Height = 792;
        public string Content = "";
        public Bitmap Image;
    }

    internal static void Write(string path, params Page[] pages)
    {
        var objects = new List<byte[]>();
        var pageIds = new List<int>();
        // Numbers 1 and 2 are taken by the catalog and page tree, which go first in objects, so
        // bodies must be appended in the same order as ids are handed out. Example: two pages, the
        // first with an image, get ids 3, 4, 5 and 6, 7.
        int next = 3;
        var bodies = new List<byte[]>();
        foreach (Page page in pages)
        {
            int pageId = next++, contentId = next++, imageId = page.Image != null ? next++ : 0;
            pageIds.Add(pageId);
            string resources = imageId != 0 ? "/Resources << /XObject << /Im0 " + imageId + " 0 R >> >>" : "/Resources << >>";
            bodies.Add(Ascii(string.Format(CultureInfo.InvariantCulture,
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] {2} /Contents {3} 0 R >>", page.Width, page.Height, resources, contentId)));
            bodies.Add(Stream("", Ascii(page.Content)));
            if (imageId != 0)
            {
                Bitmap b = page.Image;
                // Pixels are packed row by row from the top, three bytes each, as DeviceRGB with 8
                // bits per component expects; pixel (x=1, y=2) of a 4-wide bitmap starts at
                // (2*4+1)*3 = 27.
                byte[] rgb = new byte[b.Width * b.Height * 3];
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);
                        int i = (y * b.Width + x) * 3;
                        rgb[i] = c.R; rgb[i + 1] = c.G; rgb[i + 2] = c.B;
                    }
                bodies.Add(Stream("/Type /XObject /Subtype /Image /Width " + b.Width + " /Height " + b.Height + " /ColorSpace /DeviceRGB /BitsPerComponent 8 ", rgb));
            }
        }
        objects.Add(Ascii("<< /Type /Catalog /Pages 2 0 R >>"));
        var kids = new StringBuilder();
        foreach (int id in pageIds)
            kids.Append(id).Append(" 0 R ");
        objects.Add(Ascii("<< /Type /Pages /Kids [" + kids + "] /Count " + pageIds.Count + " >>"));
        objects.AddRange(bodies);

        using (var output = new MemoryStream())
        {
            Put(output, Ascii("%PDF-1.4\n"));
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                // The xref needs byte offsets, so they are taken from the stream position, which
                // stays correct when an object holds binary image data.
                offsets.Add(output.Position);
                Put(output, Ascii((i + 1) + " 0 obj\n"));
                Put(output, objects[i]);
                Put(output, Ascii("\nendobj\n"));
            }
            long xref = output.Position;
            // Entry 0 is the free-list head, so the table and /Size count one more than objects;
            // each offset is padded to the 10 digits the fixed-width entries require.
            var table = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                table.Append(offset.ToString("D10")).Append(" 00000 n \n");
            table.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Put(output, Ascii(table.ToString()));
            File.WriteAllBytes(path, output.ToArray());
        }
    }

    /// <summary>Content operators that paint the page's image over the rectangle (points, origin bottom left).</summary>
    internal static string DrawImage(double x, double y, double width, double height)
    {
        // cm scales the unit square that an image fills to width by height and moves it to (x, y);
        // q and Q keep that transform from affecting later operators. It always names /Im0, the
        // only image name Write gives a page.
        return string.Format(CultureInfo.InvariantCulture, "q {2} 0 0 {3} {0} {1} cm /Im0 Do Q\n", x, y, width, height);
    }

    private static byte[] Stream(string dictionary, byte[] data)
    {
        var s = new MemoryStream();
        // Length is the byte count of data alone, without the newlines written around it.
        Put(s, Ascii("<< " + dictionary + "/Length " + data.Length + " >>\nstream\n"));
        Put(s, data);
        Put(s, Ascii("\nendstream"));
        return s.ToArray();
    }

    private static byte[] Ascii(string s) => Encoding.ASCII.GetBytes(s);

    private static void Put(Stream s, byte[] b) => s.Write(b, 0, b.Length);
}
